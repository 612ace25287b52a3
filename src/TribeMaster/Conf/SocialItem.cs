/*
 * Parses one social item row: an integer id, a string key and a name.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialItem {

		public int id;
		public string key;
		public string name;

		public SocialItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.key = table["key"].ToString();
			this.name = table["name"].ToString();
		}
	}
}
