/*
 * Holds one serializable row of five integers, each parsed from the text of the Hashtable entry
 * with the same name.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf{
	[System.Serializable]
	public class BornRand
	{
		//[ "id", "down_age", "up_age", "weight", "male", ]
		public int id;//0
		public int down_age;//1
		public int up_age;//2
		public int weight;//3
		public int male;//4

		public BornRand(Hashtable table){
			// A missing key throws on ToString, and non-integer text throws FormatException.
			id = int.Parse(table["id"].ToString());
			down_age = int.Parse(table["down_age"].ToString());
			up_age = int.Parse(table["up_age"].ToString());
			weight = int.Parse(table["weight"].ToString());
			male = int.Parse(table["male"].ToString());
		}
	}
}
