/*
 * Holds the tribe's technologies keyed by tech ID and sums their configured effects and impact for
 * TribeInfo. Adding a tech immediately recomputes the tribe's power, impact and food figures,
 * since those read these sums. Only the techs list is saved, and a missing list loads as empty.
 */
using System.Collections;
using System.Collections.Generic;

using TribeMaster.Conf;

namespace TribeMaster.Data
{
	public class TechInfo : CommonInfo
	{
		private Dictionary<int, TechData> _tech_dict;

		public TechInfo(TribeInfo tribe) : base(tribe)
		{
			_tech_dict = new Dictionary<int, TechData>();
		}

		public Dictionary<int, TechData> TechDict { get { return _tech_dict; } }

		public bool IsExist(int id)
		{ return _tech_dict.ContainsKey(id); }

		public TechData GetTech(int id)
		{
			if(!_tech_dict.ContainsKey(id))
				return null;

			return _tech_dict[id];
		}

		/// <summary>
		/// The dictionary is keyed by ID, so adding an ID that is already present replaces the
		/// earlier entry instead of stacking it.
		/// </summary>
		public TechData AddTech(int id, int field, SourceType source)
		{
			TechData tech = new TechData(id, field, (int)source);
			_tech_dict[tech.ID] = tech;

			_tribe_info.CalcPower();
			_tribe_info.CalcImpact();
			_tribe_info.DoFoodChange();

			return tech;
		}

		public int GetImpact()
		{
			int impact = 0;
			ConfManager conf_manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values)
			{
				// Impact and effects are looked up in configuration by tech ID on every call; the
				// stored record keeps no copy of them.
				impact += conf_manager.FieldTech1s[data.ID].impact;
			}
			return impact;
		}

		public float GetEffect(int key)
		{
			float value = 0.0f;
			ConfManager conf_manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values)
			{
				value += conf_manager.FieldTech1s[data.ID].GetEffect(key);
			}
			return value;
		}

		public float GetEffect(int field, int key)
		{
			float value = 0.0f;
			ConfManager conf_manager = ConfManager.Instance;
			foreach(TechData data in _tech_dict.Values)
			{
				// Only techs in the requested field count here, unlike GetEffect(key), which sums
				// all of them.
				if(data.Field == field)
					value += conf_manager.FieldTech1s[data.ID].GetEffect(key);
			}
			return value;
		}

		private void Reset()
		{
			_tech_dict.Clear();
		}

		public override void Init()
		{
			Reset();
		}

		public override void Init(Hashtable table)
		{
			Reset();
			if(table == null || !table.ContainsKey("techs"))
			{
				Init();
				return;
			}

			foreach(Hashtable item_table in table["techs"] as ArrayList)
			{
				TechData data = new TechData();
				data.Init(item_table);
				_tech_dict[data.ID] = data;
			}
		}

		public override Hashtable Pack()
		{
			ArrayList items = new ArrayList();
			Hashtable table = new Hashtable();
			foreach(TechData data in _tech_dict.Values)
			{
				items.Add(data.Pack());
			}
			table["techs"] = items;

			return table;
		}
	}
}
