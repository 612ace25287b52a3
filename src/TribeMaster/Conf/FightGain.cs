/*
 * Parses one fight gain row of four required integers: fortune, type, win_rate and fail_rate.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FightGain {

		public int fortune;
		public int type;
		public int win_rate;
		public int fail_rate;

		public FightGain(Hashtable table) {
			this.fortune = int.Parse(table["fortune"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.win_rate = int.Parse(table["win_rate"].ToString());
			this.fail_rate = int.Parse(table["fail_rate"].ToString());
		}
	}
}
