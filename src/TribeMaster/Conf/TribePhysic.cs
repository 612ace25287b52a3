using System.Collections;

namespace TribeMaster.Conf {
	/// <summary>
	/// Parses one physic level row: level and name, an integer physic range, single_power, and
	/// integer death and birth rates.
	/// </summary>
	public class TribePhysic {

		public int level;
		public string name;
		public int down_physic;
		public int up_physic;
		public float single_power;
		public int death_rate;
		public int born_rate;

		public TribePhysic(Hashtable table) {
			this.level = int.Parse(table["level"].ToString());
			this.name = table["name"].ToString();
			this.down_physic = int.Parse(table["down_physic"].ToString());
			this.up_physic = int.Parse(table["up_physic"].ToString());
			// single_power is the only float and is parsed with the current culture's number
			// format.
			this.single_power = float.Parse(table["single_power"].ToString());
			this.death_rate = int.Parse(table["death_rate"].ToString());
			this.born_rate = int.Parse(table["born_rate"].ToString());
		}
	}
}
