/*
 * Parses one weighted goods row: fortune, goods type and weight, each a required integer.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomGoods {

		public int fortune;
		public int type;
		public int weight;

		public RandomGoods(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
