/*
 * Parses one social outcome row on top of the inherited effect map. It reads the key, handle,
 * weight, repute and relation values, a day range and an effect field, then the optional popup and
 * two record texts.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SocialBack : EffectObject {

		public string key;
		public int handle;
		public int weight;
		public int repute;
		public int relation;
		public int down_days;
		public int up_days;
		public int effect_field;
		public string popup;
		public string record1;
		public string record2;

		public SocialBack(Hashtable table) : base(table) {
			this.key = table["key"].ToString();
			this.handle = int.Parse(table["handle"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.repute = int.Parse(table["repute"].ToString());
			this.relation = int.Parse(table["relation"].ToString());
			this.down_days = int.Parse(table["down_days"].ToString());
			this.up_days = int.Parse(table["up_days"].ToString());
			this.effect_field = int.Parse(table["effect_field"].ToString());
			// Missing popup or record keys become empty strings. Every other key must exist, or
			// the constructor throws.
			this.popup = table.ContainsKey("popup") ? table["popup"].ToString() : string.Empty;
			this.record1 = table.ContainsKey("record1") ? table["record1"].ToString() : string.Empty;
			this.record2 = table.ContainsKey("record2") ? table["record2"].ToString() : string.Empty;
		}
	}
}
