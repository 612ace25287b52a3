/*
 * Parses one fight type row: its type id and name, a down_ratio/up_ratio range, and the integer
 * impact applied on a win, a loss and a draw.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FightType {

		public int type;
		public string name;
		public float down_ratio;
		public float up_ratio;
		public int win_impact;
		public int fail_impact;
		public int draw_impact;

		public FightType(Hashtable table) {
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			// Both ratios are floats parsed with the current culture's number format.
			this.down_ratio = float.Parse(table["down_ratio"].ToString());
			this.up_ratio = float.Parse(table["up_ratio"].ToString());
			this.win_impact = int.Parse(table["win_impact"].ToString());
			this.fail_impact = int.Parse(table["fail_impact"].ToString());
			this.draw_impact = int.Parse(table["draw_impact"].ToString());
		}
	}
}
