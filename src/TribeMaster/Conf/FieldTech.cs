/*
 * Parses one research project row for a field. The inherited effect map is filled first, then the
 * field, id, name, description, cost, social reward and impact.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FieldTech : EffectObject {

		public int field;              // 关联的部族领域
		public int id;                 // 研究项目ID
		public string name;            // 研究项目名称
		public string desc;            // 研究项目文字描述
		public int expend;             // 研究项目每分钟花费
		public int social;             // 研究成功贡献的社交资源
		public int impact;             // 研究成功提升的个人影响力(有些项目是降低，所以可能是负数)

		public FieldTech(Hashtable table) : base(table) {
			this.field = int.Parse(table["field"].ToString());
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.expend = int.Parse(table["expend"].ToString());
			this.social = int.Parse(table["social"].ToString());
			// int.Parse accepts a leading minus sign, so a negative impact loads as written.
			this.impact = int.Parse(table["impact"].ToString());
		}
	}
}
