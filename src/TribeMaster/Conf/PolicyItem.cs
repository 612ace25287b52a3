/*
 * Parses one policy row: an integer id and grade, a name, and the integer default_opt, all
 * required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class PolicyItem {

		public int id;
		public int grade;
		public string name;
		public int default_opt;

		public PolicyItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			this.default_opt = int.Parse(table["default_opt"].ToString());
		}
	}
}
