/*
 * Parses one event calculation row keyed by a string. It reads an integer rate, a lower and an
 * upper limit, and other_limit, all required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class EventCalc {

		public string key;
		public int rate;
		public int down_limit;
		public int up_limit;
		public int other_limit;
		
		public EventCalc(Hashtable table) {
			this.key = table["key"].ToString();
			this.rate = int.Parse(table["rate"].ToString());
			this.down_limit = int.Parse(table["down_limit"].ToString());
			this.up_limit = int.Parse(table["up_limit"].ToString());
			this.other_limit = int.Parse(table["other_limit"].ToString());
		}
	}
}
