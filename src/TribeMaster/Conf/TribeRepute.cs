/*
 * Parses one repute level row: level and name, an integer repute range, and three floats named
 * relation, down_change and up_change.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeRepute {
		
		public int level;
		public string name;
		public int down_repute;
		public int up_repute;
		public float relation;
		public float down_change;
		public float up_change;

		public TribeRepute(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			this.down_repute = int.Parse(table["down_repute"].ToString());
			this.up_repute = int.Parse(table["up_repute"].ToString());
			// These three use float.Parse, so fractional values load, unlike the int.Parse fields
			// above.
			this.relation = float.Parse(table["relation"].ToString());
			this.down_change = float.Parse(table["down_change"].ToString());
			this.up_change = float.Parse(table["up_change"].ToString());
		}
	}
}
