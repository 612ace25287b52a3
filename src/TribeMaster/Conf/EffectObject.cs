/*
 * Base class for config rows that carry effects. It reads up to seven effect_keyN/effect_numN
 * pairs into an id-to-value map, and GetEffect returns the value for an id, or 0 when the id is
 * absent.
 */
using System.Collections;
using System.Collections.Generic;

namespace TribeMaster.Conf {
	public class EffectObject {

		public Dictionary<int, float> effects;

		public EffectObject(Hashtable table) {
			this.effects = new Dictionary<int, float>();
			string key;
			int id;
			// The scan stops at the first missing effect_keyN, so a gap ends it. Id 0 is skipped
			// without reading its effect_numN, and a repeated id keeps the later value.
			for (int i = 1; i <= 7; i++) {
				key = "effect_key" + i;
				if (!table.ContainsKey(key)) {
					break;
				}
				id = int.Parse(table[key].ToString());
				if (id == 0) {
					continue;
				}
				this.effects[id] = float.Parse(table["effect_num" + i].ToString());
			}
		}

		public float GetEffect(int key) {
			if (this.effects.ContainsKey(key)) {
				return this.effects[key];
			}
			return 0;
		}

	}
}
