/*
 * Parses one fortune level row: level and name, a fortune range from down_fortune to up_fortune,
 * and three per-level integers: offer_count, goods_search and tribe_search.
 */
using System.Collections;
namespace TribeMaster.Conf {
	public class TribeFortune {

		public int level;
		public string name;
		public int down_fortune;
		public int up_fortune;
		public int offer_count;
		public int goods_search;
		public int tribe_search;

		public TribeFortune(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			this.down_fortune = int.Parse(table["down_fortune"].ToString());
			this.up_fortune = int.Parse(table["up_fortune"].ToString());
			this.offer_count = int.Parse(table["offer_count"].ToString());
			this.goods_search = int.Parse(table["goods_search"].ToString());
			this.tribe_search = int.Parse(table["tribe_search"].ToString());
		}
	}
}
