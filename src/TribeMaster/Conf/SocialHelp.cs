/*
 * Parses one social help row of seven required integers: id, rate, lower and upper limits,
 * other_limit, repute and relation.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialHelp {

		public int id;
		public int rate;
		public int down_limit;
		public int up_limit;
		public int other_limit;
		public int repute;
		public int relation;

		public SocialHelp(Hashtable table) {
			// The fields match SocialCalc's except that relation takes the place of resort_limit.
			this.id = int.Parse(table["id"].ToString());
			this.rate = int.Parse(table["rate"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.other_limit = int.Parse(table["other_limit"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
			this.relation = int.Parse(table["relation"].ToString());
		}
	}
}
