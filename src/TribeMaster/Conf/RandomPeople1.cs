/*
 * Parses one weighted row: fortune, a count range from down_count to up_count, and its weight, all
 * integers.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomPeople1 {

		public int fortune;
		public int down_count;
		public int up_count;
		public int weight;

		public RandomPeople1(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_count = int.Parse(table["down_count"].ToString());
			this.up_count = int.Parse(table["up_count"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
