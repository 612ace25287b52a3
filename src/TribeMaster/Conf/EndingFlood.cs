/*
 * Parses one flood-ending row: step, type and limit as integers, plus a talk string. All four keys
 * are required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class EndingFlood {

		public int step;
		public int type;
		public int limit;
		public string talk;

		public EndingFlood(Hashtable table) {
			this.step = int.Parse(table["step"].ToString());
			this.type = int.Parse(table["type"].ToString());
			this.limit = int.Parse(table["limit"].ToString());
			this.talk = table["talk"].ToString();
		}
	}
}
