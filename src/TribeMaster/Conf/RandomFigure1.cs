/*
 * Parses one weighted row that pairs an integer age with its weight.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomFigure1 {

		public int age;
		public int weight;

		public RandomFigure1(Hashtable table) {
			this.age = int.Parse(table["age"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
