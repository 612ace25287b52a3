/*
 * Parses one offer row on top of the inherited effect map: id, grade, name and figure_field.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class OfferItem : EffectObject {

		public int id;				// 建议ID
		public int grade;			// NPC品阶，数值越大品阶越高
		public string name;			// 建议的名称
		public int figure_field;    // 每时辰额外产出的劳作点的系数,类似劳作点领域的劳作系数，计算规则：NPC数量 * figure_field * 劳作点领域劳作系数 = 额外产出劳作点

		public OfferItem(Hashtable table) : base(table) {
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			// For example, 4 NPCs with figure_field 2 and a field work coefficient of 3 give 4 × 2
			// × 3 = 24 extra work points.
			this.figure_field = int.Parse(table["figure_field"].ToString());
		}
	}
}
