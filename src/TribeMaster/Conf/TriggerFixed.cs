/*
 * Parses one fixed trigger row: the event key and the year, month and day numbers, all required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TriggerFixed {
		public string key;
		public int year;
		public int month;
		public int day;

		public TriggerFixed(Hashtable table) {
			this.key = table["key"].ToString();
			this.year = int.Parse(table["year"].ToString());
			this.month = int.Parse(table["month"].ToString());
			this.day = int.Parse(table["day"].ToString());
		}
	}
}
