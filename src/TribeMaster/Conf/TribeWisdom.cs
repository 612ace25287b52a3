/*
 * Parses one wisdom level row: level and name, an integer wisdom range, a grow_ratio and an
 * integer awake_talent.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeWisdom {
		
		public int level;
		public string name;
		public int down_wisdom;
		public int up_wisdom;
		public float grow_ratio;
		public int awake_talent;

		public TribeWisdom(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			this.down_wisdom = int.Parse(table["down_wisdom"].ToString());
			this.up_wisdom = int.Parse(table["up_wisdom"].ToString());
			// grow_ratio is the only float field in this row.
			this.grow_ratio = float.Parse(table["grow_ratio"].ToString());
			this.awake_talent = int.Parse(table["awake_talent"].ToString());
		}
	}
}
