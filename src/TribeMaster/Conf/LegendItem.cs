/*
 * Parses one legend row: id, grade, name, description and count_limit, plus a list of required
 * tech fields.
 */
using System.Collections;
using System.Collections.Generic;

namespace TribeMaster.Conf {
	public class LegendItem {
		public int id;
		public int grade;
		public string name;
		public string desc;
		public int count_limit;
		public List<int> tech_limit;

		public LegendItem(Hashtable table) {
			this.id = int.Parse(table["id"].ToString());
			this.grade = int.Parse(table["grade"].ToString());
			this.name = table["name"].ToString();
			this.desc = table["desc"].ToString();
			this.count_limit = int.Parse(table["count_limit"].ToString());
			// 获得这个传奇所需要的科技领域，用List来存放
			this.tech_limit = new List<int>();
			// tech_limit must hold an ArrayList. Each element is turned into text and parsed in
			// order, so [3, 7] becomes the list 3, 7, and an empty array gives an empty list.
			ArrayList arr = table["tech_limit"] as ArrayList;
			for (int i = 0; i < arr.Count; i++) {
				this.tech_limit.Add(int.Parse(arr[i].ToString()));
			}
		}
	}
}
