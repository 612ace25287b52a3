/*
 * Parses one impact level row: level, name and an impact range from down_impact to up_impact.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeImpact {

		public int level;
		public string name;
		public int down_impact;
		public int up_impact;

		public TribeImpact(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			this.down_impact = int.Parse(table["down_impact"].ToString());
			this.up_impact = int.Parse(table["up_impact"].ToString());
		}
	}
}
