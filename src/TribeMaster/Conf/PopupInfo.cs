/*
 * Parses one popup row. key, title and content are required, while the texts first through fourth,
 * the sound and the record are optional.
 */
using System.Collections;
namespace TribeMaster.Conf {
	public class PopupInfo {

		public string key;
		public string title;
		public string content;
		public string first;
		public string second;
		public string third;
		public string fourth;
		public string sound;
		public string record;

		public PopupInfo(Hashtable table) {
			this.key = table["key"].ToString();
			this.title = table["title"].ToString();
			this.content = table["content"].ToString();
			// Each optional key falls back to string.Empty, so callers test these fields for an
			// empty string rather than for null.
			if (table.ContainsKey("first")) {
				this.first = table["first"].ToString();
			} else {
				this.first = string.Empty;
			}
			if (table.ContainsKey("second")) {
				this.second = table["second"].ToString();
			} else {
				this.second = string.Empty;
			}
			if (table.ContainsKey("third")) {
				this.third = table["third"].ToString();
			} else {
				this.third = string.Empty;
			}
			if (table.ContainsKey("fourth")) {
				this.fourth = table["fourth"].ToString();
			} else {
				this.fourth = string.Empty;
			}
			if (table.ContainsKey("sound")) {
				this.sound = table["sound"].ToString();
			} else {
				this.sound = string.Empty;
			}
			if (table.ContainsKey("record")) {
				this.record = table["record"].ToString();
			} else {
				this.record = string.Empty;
			}
		}
	}
}
