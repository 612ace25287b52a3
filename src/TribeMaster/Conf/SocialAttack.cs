/*
 * Parses one social attack row: a down_limit/up_limit range, a repute value and a help_id, all
 * required integers.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialAttack {

		public int down_limit;
		public int up_limit;
		public int repute;
		public int help_id;

		public SocialAttack(Hashtable table) {
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
			this.help_id = int.Parse(table["help_id"].ToString());
		}
	}
}
