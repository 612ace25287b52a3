/*
 * Parses one source row holding an integer id and a name.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SourceItem {

		public int id;
		public string name;

		public SourceItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
		}
	}
}
