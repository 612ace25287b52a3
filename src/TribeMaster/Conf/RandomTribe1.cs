/*
 * Parses one weighted row: fortune, a repute range from down_repute to up_repute, and its weight,
 * all integers.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomTribe1 {

		public int fortune;
		public int down_repute;
		public int up_repute;
		public int weight;

		public RandomTribe1(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_repute = int.Parse(table["down_repute"].ToString());
			this.up_repute = int.Parse(table["up_repute"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
