/*
 * Parses one food section row in which every field is a float: the section, its lower and upper
 * limits, the matching down_physic/up_physic range and a single physic value.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SectionFood {

		public float section;
		public float down_limit;
		public float up_limit;
		public float down_physic;
		public float up_physic;
		public float physic;

		public SectionFood(Hashtable table) {
			this.section = float.Parse(table["section"].ToString());
			this.down_limit = float.Parse(table["down_limit"].ToString());
			this.up_limit = float.Parse(table["up_limit"].ToString());
			this.down_physic = float.Parse(table["down_physic"].ToString());
			this.up_physic = float.Parse(table["up_physic"].ToString());
			this.physic = float.Parse(table["physic"].ToString());
		}
	}
}
