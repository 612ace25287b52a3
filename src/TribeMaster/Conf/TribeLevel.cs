/*
 * Parses one tribe level row: level and name, a limit range, a weight, most_find and least_find, a
 * new_down/new_up range and an impact value, all required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeLevel {

		public int level;
		public string name;
		public int up_limit;
		public int down_limit;
		public int weight;
		public int most_find;
		public int least_find;
		public int new_down;
		public int new_up;
		public int impact;

		public TribeLevel(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			// up_limit is read before down_limit. The order does not matter, because each key is
			// looked up by name.
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.most_find = int.Parse(table["most_find"].ToString());
			this.least_find = int.Parse(table["least_find"].ToString());
			this.new_down = int.Parse(table["new_down"].ToString());
			this.new_up = int.Parse(table["new_up"].ToString());
			this.impact = int.Parse(table["impact"].ToString());
		}
	}
}
