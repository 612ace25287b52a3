/*
 * Parses one social calculation row of seven required integers: id, rate, a lower and upper limit,
 * other_limit, resort_limit and repute.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialCalc {

		public int id;
		public int rate;
		public int down_limit;
		public int up_limit;
		public int other_limit;
		public int resort_limit;
		public int repute;

		public SocialCalc(Hashtable table) {
			// int.Parse throws a FormatException when a value is not an integer string, so one bad
			// cell stops the whole row.
			this.id = int.Parse(table["id"].ToString());
			this.rate = int.Parse(table["rate"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.other_limit = int.Parse(table["other_limit"].ToString());
			this.resort_limit = int.Parse(table["resort_limit"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
		}
	}
}
