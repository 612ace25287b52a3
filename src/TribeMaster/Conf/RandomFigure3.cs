/*
 * Parses one weighted row: a fortune value, a talent range from down_talent to up_talent, and its
 * weight.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomFigure3 {

		public int fortune;
		public int down_talent;
		public int up_talent;
		public int weight;

		public RandomFigure3(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_talent = int.Parse(table["down_talent"].ToString());
			this.up_talent = int.Parse(table["up_talent"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
