/*
 * Parses one ending warning row: the year it applies to, plus popup and record strings.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class EndingWarn {

		public int year;
		public string popup;
		public string record;

		public EndingWarn(Hashtable table) {
			this.year = int.Parse(table["year"].ToString());
			this.popup = table["popup"].ToString();
			this.record = table["record"].ToString();
		}
	}
}
