/*
 * Parses one random trigger row: a key, then the random_month array and a new list are passed to
 * HashCodeTool.Decode.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
namespace TribeMaster.Conf {
	public class TriggerRand1 {

		public string key;
		public List<int> random_month;

		public TriggerRand1(Hashtable table) {
			this.key = table["key"].ToString();
			this.random_month = new List<int>();
			ArrayList data = table["random_month"] as ArrayList;
			HashCodeTool.Decode(data, this.random_month);
		}
	}
}
