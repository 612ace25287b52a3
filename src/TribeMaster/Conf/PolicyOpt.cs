/*
 * Parses one policy option row on top of the inherited effect map: id, opt number, name and
 * description.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class PolicyOpt : EffectObject {

		public int id;
		public int opt;
		public string name;
		public string desc;

		public PolicyOpt(Hashtable table) : base(table) {
			this.id = int.Parse(table["id"].ToString());
			this.opt = int.Parse(table["opt"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
		}
	}
}
