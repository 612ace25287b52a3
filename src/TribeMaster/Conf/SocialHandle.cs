/*
 * Parses one social action row: the key and name, integer limit, fortune and relation values, then
 * optional verify and record texts.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialHandle {

		public string key;
		public string name;
		public int limit;
		public int fortune;
		public int relation;
		public string verify;
		public string record1;
		public string record2;

		public SocialHandle(Hashtable table) {
			this.key = table["key"].ToString();
			this.name = table["name"].ToString();
			this.limit = int.Parse(table["limit"].ToString());
			this.fortune = int.Parse(table["fortune"].ToString());
			this.relation = int.Parse(table["relation"].ToString());
			// verify and both record texts are optional and default to empty strings.
			this.verify = table.ContainsKey("verify") ? table["verify"].ToString() : string.Empty;
			this.record1 = table.ContainsKey("record1") ? table["record1"].ToString() : string.Empty;
			this.record2 = table.ContainsKey("record2") ? table["record2"].ToString() : string.Empty;
		}
	}
}
