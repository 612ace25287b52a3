/*
 * Parses one age band row: id and name, the band's lower and upper limits, a food value and a
 * male_rate. Only food uses float.Parse; the rest use int.Parse.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SectionAge {

		public int id;
		public string name;
		public int down_limit;
		public int up_limit;
		public float food;
		public int male_rate;

		public SectionAge(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.food = float.Parse(table["food"].ToString());
			this.male_rate = int.Parse(table["male_rate"].ToString());
		}
	}
}
