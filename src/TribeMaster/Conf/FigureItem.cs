/*
 * Parses one figure row: ten required values (id, type, tribe, birth, sex, name, field, build,
 * need_impact and add_relation) and an optional image string.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FigureItem {

		public int id;
		public int type;
		public int tribe;
		public int birth;
		public int sex;
		public string name;
		public int field;
		public int build;
		public int need_impact;
		public int add_relation;
		public string image;

		public FigureItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.tribe = int.Parse(table["tribe"].ToString());
			this.birth = int.Parse(table["birth"].ToString());
			this.sex = int.Parse(table["sex"].ToString());
			this.name = table["name"].ToString();
			this.field = int.Parse(table["field"].ToString());
			this.build = int.Parse(table["build"].ToString());
			this.need_impact = int.Parse(table["need_impact"].ToString());
			this.add_relation = int.Parse(table["add_relation"].ToString());
			// image is the only optional key in this row. Without it the field holds an empty
			// string, never null.
			if (table.ContainsKey("image")) {
				this.image = table["image"].ToString();
			} else {
				this.image = string.Empty;
			}
		}
	}
}
