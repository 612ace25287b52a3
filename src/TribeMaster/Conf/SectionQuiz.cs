/*
 * Parses one quiz section row in which every field is a float: the section, its lower and upper
 * limits, the matching down_wisdom/up_wisdom range and a single wisdom value.
 */
using System.Collections;

namespace TribeMaster.Conf {
	public class SectionQuiz {

		public float section;
		public float down_limit;
		public float up_limit;
		public float down_wisdom;
		public float up_wisdom;
		public float wisdom;

		public SectionQuiz(Hashtable table) {
			this.section = float.Parse(table["section"].ToString());
			this.down_limit = float.Parse(table["down_limit"].ToString());
			this.up_limit = float.Parse(table["up_limit"].ToString());
			this.down_wisdom = float.Parse(table["down_wisdom"].ToString());
			this.up_wisdom = float.Parse(table["up_wisdom"].ToString());
			this.wisdom = float.Parse(table["wisdom"].ToString());
		}
	}
}
