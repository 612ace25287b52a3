/*
 * Parses one weighted beast row: a fortune value, a beast kind and its integer weight.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomBeast {

		public int fortune;
		public int kind;
		public int weight;

		public RandomBeast(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.kind = int.Parse(table["kind"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
