/*
 * Parses one goods row. base(table) first builds the effect map, then the id, type, name,
 * description, social amount, impact and related field are read; all keys are required.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class GoodsItem : EffectObject {

		public int id;                  // 实际商品ID
		public int type;                // 商品类型 1.领域商品 2.宝物 3.通用商品
		public string name;             // 商品名称
		public string desc;             // 商品文字描述
		public int social;              // 跟随该商品交流的社交资源数量
		public int impact;              // 该商品赠与交流时带出的个人影响力
		public int field;               // 该商品内相关联的部族领域

		public GoodsItem(Hashtable table) : base(table) {
			this.id = int.Parse(table["id"].ToString());
			// type is stored as read; nothing here limits it to the three listed kinds.
			this.type = int.Parse(table["type"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.social = int.Parse(table["social"].ToString());
			this.impact = int.Parse(table["impact"].ToString());
			this.field = int.Parse(table["field"].ToString());
		}
	}
}
