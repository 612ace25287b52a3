/*
 * Parses one training band row: an integer range from down_train to up_train and its float
 * power_ratio.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class TribeTrain {

		public int down_train;
		public int up_train;
		public float power_ratio;

		public TribeTrain(Hashtable table) {
			this.down_train = int.Parse(table["down_train"].ToString());
			this.up_train = int.Parse(table["up_train"].ToString());
			this.power_ratio = float.Parse(table["power_ratio"].ToString());
		}
	}
}
