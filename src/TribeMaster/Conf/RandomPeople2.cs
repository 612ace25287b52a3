/*
 * Parses one weighted row: fortune, an age range from down_age to up_age, a male_rate and a
 * weight, each a required integer.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class RandomPeople2 {

		public int fortune;
		public int down_age;
		public int up_age;
		public int male_rate;
		public int weight;

		public RandomPeople2(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.down_age = int.Parse(table["down_age"].ToString());
			this.up_age = int.Parse(table["up_age"].ToString());
			this.male_rate = int.Parse(table["male_rate"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
