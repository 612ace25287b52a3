/*
 * Keeps the set of other tribes this tribe deals with, each a SocialData stored under an ID drawn
 * from a running counter. Every AddSocial overload ends in the name/count/repute form, which
 * issues the next ID and records the name so later random picks avoid it. Each day, every social's
 * relation moves by an amount set by the owner tribe's repute. Each year, every social is reset
 * and its population shifts by a percentage set by its own repute. Init builds the starting list
 * from configuration, Init(Hashtable) restores it, and Pack writes the same keys back.
 */
using System.Collections;
using System.Collections.Generic;

using TribeMaster.Conf;

namespace TribeMaster.Data
{
	public class SocialInfo : CommonInfo
	{
		/// <summary>
		/// Last ID handed out. IDs start at 1 because AddSocial increments before use, and the
		/// counter is saved so IDs issued after a load continue past the restored ones.
		/// </summary>
		private int _social_index;
		private int _fight_count;
		private float _use_search;
		/// <summary>
		/// Names already in use, including the owning tribe's own name, which both Init overloads
		/// add first.
		/// </summary>
		private HashSet<string> _name_set;
		private Dictionary<int, SocialData> _social_dict;

		public SocialInfo(TribeInfo tribe) : base(tribe)
		{
			_social_index = 0;
			_use_search = 0.0f;
			_name_set = new HashSet<string>();
			_social_dict = new Dictionary<int, SocialData>();
		}

		public int FightCount { get { return _fight_count; } }

		public float UseSearch { get { return _use_search; } set { _use_search = value; } }
		public Dictionary<int, SocialData> SocialDict { get { return _social_dict; } }

		/// <summary>
		/// Counts socials whose population maps to the given tribe level, using the same
		/// population-to-level table that CalcImpact uses for the owner.
		/// </summary>
		public int LevelCount(int level)
		{
			int count = 0;
			ConfManager conf_manager = ConfManager.Instance;
			foreach(SocialData social_data in _social_dict.Values)
			{
				if(conf_manager.GetTribeLevel(social_data.Count).level == level)
					count++;
			}
			return count;
		}

		public void AddFight()
		{ _fight_count++; }

		public SocialData GetSocial(int id)
		{
			if(!_social_dict.ContainsKey(id))
				return null;

			return _social_dict[id];
		}

		public SocialData AddSocial(TribeItem conf)
		{
			return AddSocial(conf.name, ConfManager.Instance.RandTribeCount(conf.level),
						ConfManager.Instance.Random(conf.down_repute, conf.up_repute + 1));
		}

		public SocialData AddSocial(int level, int repute)
		{
			List<string> name_list = new List<string>();
			foreach(string name in ConfManager.Instance.TribeNames)
			{
				if(!_name_set.Contains(name))
					name_list.Add(name);
			}
			// Once every configured name is taken, the full list is used again, so names can
			// repeat.
			if(name_list.Count == 0)
				name_list = ConfManager.Instance.TribeNames;

			int count = ConfManager.Instance.RandTribeCount(level);
			return AddSocial(name_list[ConfManager.Instance.Random(0, name_list.Count)], count, repute);
		}

		public SocialData AddSocial(string name, int count, int repute)
		{
			_social_index++;
			SocialData social = new SocialData(_social_index, name, count, repute);
			_social_dict[social.ID] = social;
			_name_set.Add(social.Name);
			return social;
		}

		protected override void Dayhandle()
		{
			// One relation change, chosen by the owner's repute, is applied to every social alike.
			TribeRepute repute_conf = ConfManager.Instance.GetTribeRepute(_tribe_info.Repute.Intv);
			foreach(SocialData social_data in _social_dict.Values)
			{
				social_data.ChangeRelation(repute_conf.relation);
			}
		}

		protected override void YearHandle()
		{
			_fight_count = 0; // 每年重置使用次数

			ConfManager conf_manager = ConfManager.Instance;
			TribeRepute repute_conf;
			int value;
			foreach(SocialData social_data in _social_dict.Values)
			{
				social_data.ResetAction();

				repute_conf = conf_manager.GetTribeRepute(social_data.Repute);
				// The change is a percentage of the population, truncated toward zero. For
				// example, a roll of 5 with a count of 300 gives 5*300/100 = 15, but a count of 10
				// gives 0.5, which truncates to 0. The +1 makes up_change reachable, as in
				// AddSocial.
				value = (int)(conf_manager.Random(repute_conf.down_change, repute_conf.up_change + 1)
							* social_data.Count / 100.0f);
				social_data.Count += value;
			}
		}

		private void Reset()
		{
			_social_index = 0;
			_fight_count = 0;
			_use_search = 0.0f;
			_name_set.Clear();
			_social_dict.Clear();
		}

		public override void Init()
		{
			Reset();
			_name_set.Add(_tribe_info.Name.Value);

			// Items with build 0 are skipped; every other configured item becomes one starting
			// social.
			foreach(TribeItem conf in ConfManager.Instance.TribeItems.Values)
			{
				if(conf.build == 0)
					continue;
				AddSocial(conf);
			}
		}

		public override void Init(Hashtable table)
		{
			Reset();
			_name_set.Add(_tribe_info.Name.Value);

			// A missing table or a missing socials key falls back to generating a fresh list.
			if(table == null || !table.ContainsKey("socials"))
			{
				Init();
				return;
			}

			foreach(Hashtable item_table in table["socials"] as ArrayList)
			{
				SocialData social_data = new SocialData();
				social_data.Init(item_table);
				_social_dict[social_data.ID] = social_data;
				_name_set.Add(social_data.Name);
			}
			_social_index = !table.ContainsKey("index") ? _social_index : int.Parse(table["index"].ToString());
			_fight_count = !table.ContainsKey("fight") ? _fight_count : int.Parse(table["fight"].ToString());
			_use_search = !table.ContainsKey("search") ? _use_search : float.Parse(table["search"].ToString());
		}

		public override Hashtable Pack()
		{
			ArrayList items = new ArrayList();
			Hashtable table = new Hashtable();
			foreach(SocialData social_data in _social_dict.Values)
			{
				items.Add(social_data.Pack());
			}
			table["socials"] = items;
			table["index"] = _social_index;
			table["fight"] = _fight_count;
			table["search"] = _use_search;

			return table;
		}
	}
}
