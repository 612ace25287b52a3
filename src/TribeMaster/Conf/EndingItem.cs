/*
 * Parses one ending row: an integer type and its description text.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class EndingItem {

		public int type;
		public string desc;

		public EndingItem(Hashtable table) {
			this.type = int.Parse(table["type"].ToString());
			this.desc = table["desc"].ToString();
		}
	}
}
