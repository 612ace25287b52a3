/*
 * Parses one social asset row: the asset type and name, plus three integer weights named
 * exsort_weight, give_weight and swap_weight.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialAsset {

		public int type;
		public string name;
		public int exsort_weight;
		public int give_weight;
		public int swap_weight;

		public SocialAsset(Hashtable table) {
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			this.exsort_weight = int.Parse(table["exsort_weight"].ToString());
			this.give_weight = int.Parse(table["give_weight"].ToString());
			this.swap_weight = int.Parse(table["swap_weight"].ToString());
		}
	}
}
