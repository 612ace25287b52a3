/*
 * Reads a weight array from a config row and keeps both the individual weights and their
 * precomputed sum for weighted random picks.
 */
using System.Collections;
using System.Collections.Generic;

namespace TribeMaster.Conf {
	public class WeightObject {
		/// <summary>
		/// 各种设计中可能涉及到概率事件所需要的权重数组（因为有些配置表中的条目是复合型数据，顾需要抽取出来）
		/// </summary>
		public List<int> weights;
		/// <summary>
		/// 计算好的总权重
		/// </summary>
		public int total_weight;

		/// <summary>
		/// 权重求值
		/// </summary>
		/// <param name="table"></param>
		public WeightObject(Hashtable table) {
			this.total_weight = 0;
			this.weights = new List<int>();
			int weight;
			ArrayList arr = table["weight"] as ArrayList;
			// For weights [10, 30, 60], the list keeps that order and total_weight ends at 100. An
			// empty array leaves an empty list and a total of 0.
			for (int i = 0; i < arr.Count; i++) {
				weight = int.Parse(arr[i].ToString());
				this.total_weight += weight;
				this.weights.Add(weight);
			}
		}

	}
}
