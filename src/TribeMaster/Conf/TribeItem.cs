/*
 * Parses one tribe row: id, name, level, build, and a repute range from down_repute to up_repute;
 * every field except the name is an integer.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeItem {

		public int id;
		public string name;
		public int level;
		public int build;
		public int down_repute;
		public int up_repute;

		public TribeItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.level = int.Parse(table["level"].ToString());
			this.build = int.Parse(table["build"].ToString());
			this.down_repute = int.Parse(table["down_repute"].ToString());
			this.up_repute = int.Parse(table["up_repute"].ToString());
		}
	}
}
