/*
 * Parses one fight calculation row: a section, a float ratio range, a weight, a result code, the
 * down_lossa/up_lossa and down_lossd/up_lossd ranges, and attack, defense and result description
 * strings.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FightCalc {

		public int section;
		public float down_ratio;
		public float up_ratio;
		public int weight;
		public int result;
		public int down_lossa;
		public int up_lossa;
		public int down_lossd;
		public int up_lossd;
		public string attack_desc;
		public string defense_desc;
		public string result_desc;

		public FightCalc(Hashtable table) {
			this.section = int.Parse(table["section"].ToString());
			// The ratios go through float.Parse, which follows the current culture's decimal
			// separator; the integer fields need no separator.
			this.down_ratio = float.Parse(table["down_ratio"].ToString());
			this.up_ratio = float.Parse(table["up_ratio"].ToString());
			this.weight = int.Parse(table["weight"].ToString());
			this.result = int.Parse(table["result"].ToString());
			this.down_lossa = int.Parse(table["down_lossa"].ToString());
			this.up_lossa = int.Parse(table["up_lossa"].ToString());
			this.down_lossd = int.Parse(table["down_lossd"].ToString());
			this.up_lossd = int.Parse(table["up_lossd"].ToString());
			this.attack_desc = table["attack_desc"].ToString();
			this.defense_desc = table["defense_desc"].ToString();
			this.result_desc = table["result_desc"].ToString();
		}
	}
}
