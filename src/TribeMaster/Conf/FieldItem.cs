/*
 * Parses one tribe field row. base(table) first fills the effect map; then the id and name,
 * opening stage, work role, figure coefficient, study and work caps, and social resource kind are
 * read as required values.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class FieldItem : EffectObject {

		public int id;                  // 部族领域ID
		public string name;             // 部族领域名称
		public int open;                // 开启时绑定时间旅程阶段
		public int work;                // 该领域从事劳作定位
		public int figure;              // 该领域从事劳作人数系数
		public int study_limit;         // 该领域学习研究上限
		public int work_limit;          // 该领域劳作上限
		public int social;              // 该领域贡献社交资源种类

		public FieldItem(Hashtable table) : base(table) {
			this.id = int.Parse(table["id"].ToString());
			this.name = table["name"].ToString();
			this.open = int.Parse(table["open"].ToString());
			this.work = int.Parse(table["work"].ToString());
			this.figure = int.Parse(table["figure"].ToString());
			this.study_limit = int.Parse(table["study_limit"].ToString());
			this.work_limit = int.Parse(table["work_limit"].ToString());
			this.social = int.Parse(table["social"].ToString());
		}
	}
}
