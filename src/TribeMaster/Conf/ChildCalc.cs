/*
 * Holds one serializable row of five integers parsed via ToString from same-named Hashtable
 * entries, so boxed numbers and numeric strings both parse.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf{
	[System.Serializable]
	public class ChildCalc
	{
		//[ "father", "mother", "field", "down_rate", "up_rate", ]
		public int father;//0
		public int mother;//1
		public int field;//2
		public int down_rate;//3
		public int up_rate;//4

		public ChildCalc(Hashtable table){
			// Any missing or non-integer entry throws, so no object is constructed.
			father = int.Parse(table["father"].ToString());
			mother = int.Parse(table["mother"].ToString());
			field = int.Parse(table["field"].ToString());
			down_rate = int.Parse(table["down_rate"].ToString());
			up_rate = int.Parse(table["up_rate"].ToString());
		}
	}
}
