/*
 * Parses one weighted row of fortune, field and weight integers; all three keys are required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomFigure2 {

		public int fortune;
		public int field;
		public int weight;

		public RandomFigure2(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.field = int.Parse(table["field"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
