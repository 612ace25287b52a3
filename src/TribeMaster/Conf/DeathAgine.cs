/*
 * Builds one configuration row from a Hashtable by parsing four required integer keys:
 * down_medical, up_medical, death_rate and age_limit.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class DeathAgine {

		public int down_medical;
		public int up_medical;
		public int death_rate;
		public int age_limit;

		public DeathAgine(Hashtable table) {
			this.down_medical = int.Parse(table["down_medical"].ToString());
			this.up_medical = int.Parse(table["up_medical"].ToString());
			this.death_rate = int.Parse(table["death_rate"].ToString());
			this.age_limit = int.Parse(table["age_limit"].ToString());
		}
	}
}
