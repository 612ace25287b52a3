/*
 * Parses one event outcome row on top of the inherited effect map. It reads the key, handle,
 * weight, fortune, repute and impact values, a day range and an effect field, then optional popup
 * and record texts.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class EventBack : EffectObject {

		public string key;
		public int handle;
		public int weight;
		public int fortune;
		public int tribe_repute;
		public int chief_impact;
		public int down_days;
		public int up_days;
		public int effect_field;
		public string popup1;
		public string popup2;
		public string record1;
		public string record2;

		/// <summary>
		/// base(table) runs first, so the effect_keyN/effect_numN pairs are parsed before any of
		/// these fields.
		/// </summary>
		public EventBack(Hashtable table) : base(table) {
			this.key = table["key"].ToString();
			this.handle = int.Parse(table["handle"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.fortune = int.Parse(table["fortune"].ToString());
			this.tribe_repute = int.Parse(table["tribe_repute"].ToString());
			this.chief_impact = int.Parse(table["chief_impact"].ToString());
			this.down_days = int.Parse(table["down_days"].ToString());
			this.up_days = int.Parse(table["up_days"].ToString());
			this.effect_field = int.Parse(table["effect_field"].ToString());
			// The four text keys are optional and fall back to an empty string. Every other key
			// must exist, because a missing key returns null and ToString then throws.
			this.popup1 = table.ContainsKey("popup1") ? table["popup1"].ToString() : string.Empty;
			this.popup2 = table.ContainsKey("popup2") ? table["popup2"].ToString() : string.Empty;
			this.record1 = table.ContainsKey("record1") ? table["record1"].ToString() : string.Empty;
			this.record2 = table.ContainsKey("record2") ? table["record2"].ToString() : string.Empty;
		}
	}
}
