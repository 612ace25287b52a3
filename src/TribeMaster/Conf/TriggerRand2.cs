/*
 * Parses one random trigger row: a key, then the except_month array and a new HashSet are passed
 * to HashCodeTool.Decode. Repeated months can occupy only one entry in the set.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;

namespace TribeMaster.Conf {
	public class TriggerRand2 {

		public string key;
		public HashSet<int> except_month;

		public TriggerRand2(Hashtable table) {
			this.key = table["key"].ToString();
			this.except_month = new HashSet<int>();
			ArrayList data = table["except_month"] as ArrayList;
			HashCodeTool.Decode(data, this.except_month);
		}
	}
}
