/*
 * One learned technology as stored by TechInfo: its ID, the field it belongs to, and a source
 * value that TechInfo casts from SourceType. Init(Hashtable) reads back the keys Pack writes, and
 * each missing key keeps the current value.
 */
using System.Collections;

namespace TribeMaster.Data
{
	public class TechData : BasicInfo
	{
		private int _id;
		private int _field;
		private int _source;

		public TechData()
		{
			_id = 0;
			_field = 0;
			_source = 0;
		}

		public TechData(int id, int field, int source)
		{
			_id = id;
			_field = field;
			_source = source;
		}

		public int ID { get { return _id; } }
		public int Field { get { return _field; } }
		public int Source { get { return _source; } }

		public void Reset()
		{
		}

		public override void Init()
		{
			Reset();
		}

		public override void Init(Hashtable table)
		{
			Reset();
			if(table == null)
				return;

			// Values are read back through ToString and int.Parse, so any stored type whose text
			// is an integer is accepted.
			_id = !table.ContainsKey("id") ? _id : int.Parse(table["id"].ToString());
			_field = !table.ContainsKey("field") ? _field : int.Parse(table["field"].ToString());
			_source = !table.ContainsKey("source") ? _source : int.Parse(table["source"].ToString());
		}

		public override Hashtable Pack()
		{
			Hashtable table = new Hashtable();
			table["id"] = _id;
			table["field"] = _field;
			table["source"] = _source;

			return table;
		}
	}
}
