/*
 * Parses one figure type row: a required integer type and its name.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FigureType {

		public int type;
		public string name;

		public FigureType(Hashtable table) {
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
		}
	}
}
