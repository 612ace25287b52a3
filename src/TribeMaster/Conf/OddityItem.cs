/*
 * Parses one weighted oddity row: an integer id, a name and an integer weight.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class OddityItem {

		public int id;
		public string name;
		public int weight;

		public OddityItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.weight = int.Parse(table["weight"].ToString());
		}
	}
}
