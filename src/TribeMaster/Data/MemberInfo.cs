/*
 * Models the ordinary population as groups keyed by birth year, with yearly birth and death
 * tallies and a death limit. Age-range queries sum the groups whose CurrentYear minus Birth falls
 * in an inclusive range. RandReduce and AllRemove shrink groups, then notify the tribe and
 * recompute the death limit. YearHandle recomputes the limit and zeroes the yearly tallies. Only
 * the groups are saved.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
    /// <summary>
    /// 成员信息
    /// </summary>
    public class MemberInfo : CommonInfo
    {
        /// <summary>
        /// Key is the birth year, with one MemberData per year.
        /// </summary>
        private Dictionary<int, MemberData> _member_dict = new Dictionary<int, MemberData>();    // 成员集合
        private int _born_count = 0;                                                             // 出生数量
        private int _death_count = 0;                                                            // 死亡数量
        /// <summary>
        /// TotalCount times DeathRate percent, refreshed by CalcLimit.
        /// </summary>
        private int _death_limit = 0;                                                            // 死亡限度

        public MemberInfo(TribeInfo tribe) : base(tribe)
		{
            
        }

		/// <summary>
		/// 出生总数
		/// </summary>
		public int BornCount
        {
			get { return _born_count; }
			set { _born_count = value; }
        }

		/// <summary>
		/// 出生限度
		/// </summary>
		public int BornLimit
        {
            // Starts from the BornCount effect plus every female in the adult age range, then adds
            // BornCountR percent, truncated. For example, an effect of 2 and 30 adult females give
            // 32, and BornCountR 25 adds (int)8, for a result of 40.
            get
            {
                int age = 0;
                int add_count = (int)_tribe_info.GetEffect((int)EffectType.BornCount);
                int current = _tribe_info.TimeManager.CurrentYear;
                SectionAge conf = ConfManager.Instance.SectionAges[(int)AgeType.Adult];
                foreach(MemberData member in _member_dict.Values)
                {
                    age = current - member.Birth;
                    if(conf.down_limit <= age && conf.up_limit >= age)
                    {
                        add_count += member.FemaleCount;
                    }
                }
                add_count += (int)(add_count * (_tribe_info.GetEffect((int)EffectType.BornCountR) / 100f));
                return add_count;
            }
        }

        /// <summary>
        /// 死亡总数
        /// </summary>
        public int DeathCount
        {
            get { return _death_count; }
            set { _death_count = value; }
        }

		/// <summary>
		/// 死亡限度
		/// </summary>
		public int DeathLimit
        {
            get { return _death_limit; }
        }

		/// <summary>
		/// 总数量
		/// </summary>
		public int TotalCount
        {
            get {
                int count = 0;
                foreach(MemberData member in _member_dict.Values)
                {
                    count += member.TotalCount;
                }
                return count;
            }
        }

        /// <summary>
        /// 成员数量
        /// </summary>
        public int GetCount(SectionAge conf)
        {
            return GetCount(conf.down_limit, conf.up_limit);
        }

        public int GetCount(int down_age, int up_age)
        {
            int age = 0;
            int count = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach (MemberData member in _member_dict.Values)
            {
                age = current - member.Birth;
                if (down_age <= age && up_age >= age)
                {
                    count += member.TotalCount;
                }
            }
            return count;
        }

        /// <summary>
        /// Adds to the caller's male and female counters instead of resetting them.
        /// </summary>
        public int GetCount(SectionAge conf, ref int male, ref int female)
        {
            int age = 0;
            int count = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach (MemberData member in _member_dict.Values)
            {
                age = current - member.Birth;
                if (conf.down_limit <= age && conf.up_limit >= age)
                {
                    count += member.TotalCount;
                    male += member.MaleCount;
                    female += member.FemaleCount;
                }
            }
            return count;
        }

        /// <summary>
        /// 获取成员
        /// </summary>
        public MemberData GetMember(int birth)
        {
            if(!_member_dict.ContainsKey(birth))
            {
                return null;
            }
            return _member_dict[birth];
        }

        /// <summary>
        /// An existing year gets the change through UpdCount, which can refuse it. A new year is
        /// only created when both counts are non-negative. For example, UpdMember(100, 2, 3) on a
        /// missing year creates it with 2 males and 3 females.
        /// </summary>
        public bool UpdMember(int birth, int male_count, int female_count)
        {
            if(_member_dict.ContainsKey(birth))
            {
                return _member_dict[birth].UpdCount(male_count, female_count);
            }
            if(male_count < 0 || female_count < 0)
            {
                return false;
            }
            MemberData member = new MemberData(birth, male_count, female_count);
            _member_dict[birth] = member;
            return true;
        }
        /// <summary>
        /// 随机缩减成员
        /// </summary>
		public void RandReduce(SectionAge conf, int count)
        {
            RandReduce(conf.down_limit, conf.up_limit, count);
        }

        /// <summary>
        /// 随机缩减成员
        /// </summary>
        public void RandReduce(int down_age, int up_age, int count)
        {
            // Removes up to count people one at a time from randomly picked non-empty groups in
            // the range, alternating sexes. male_first only flips when the preferred sex was
            // actually removed. For example, with male_first true and a group of 0 males and 2
            // females, one female goes and the next step still tries a male.
            int age = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            int index = 0;

            List<MemberData> random_list = new List<MemberData>();
            foreach(MemberData member in _member_dict.Values)
            {
                age = current - member.Birth;
                if(down_age <= age && up_age >= age && member.TotalCount > 0)
                {
                    random_list.Add(member);
                }
            }

            bool male_first = true;
            MemberData md = null;
            ConfManager cm = ConfManager.Instance;
            for (int i = 0; i < count; ++i)
			{
				if(random_list.Count > 0)
				{
                    index = cm.Random(0, random_list.Count);
                    md = random_list[index];
                    if (male_first)
                    {
                        if (md.MaleCount == 0)
                        {
                            md.UpdCount(0, -1);
                        }
                        else
                        {
                            md.UpdCount(-1, 0);
                            male_first = !male_first;
                        }
                    }
                    else
                    {
                        if (md.FemaleCount == 0)
                        {
                            md.UpdCount(-1, 0);
                        }
                        else
                        {
                            md.UpdCount(0, -1);
                            male_first = !male_first;
                        }
                    }
                    // Emptied groups leave the candidate list but stay in the dictionary with zero
                    // counts. If every candidate empties, the loop stops early and fewer than
                    // count are removed.
                    if(md.TotalCount == 0)
                    {
                        random_list.RemoveAt(index);
                    }
				}
				else
				{
                    break;
				}
			}
			// The tribe is notified and the limit recomputed even when nothing was removed.
			_tribe_info.DoCountChange();
			CalcLimit();
		}
		/// <summary>
		/// 将指定年龄成员全部删除
		/// </summary>
		public void AllRemove(SectionAge conf)
		{
			AllRemove(conf.down_limit, conf.up_limit);
		}
		/// <summary>
		/// 将指定年龄成员全部删除
		/// </summary>
		public void AllRemove(int down_age, int up_age)
		{
			// Zeroes every group in the range without removing its dictionary entry.
			int age = 0;
			int current = _tribe_info.TimeManager.CurrentYear;
			foreach(MemberData md in _member_dict.Values)
            {
				age = current - md.Birth;
				if(down_age <= age && up_age >= age && md.TotalCount > 0)
                {
					md.UpdCount(-md.MaleCount, -md.FemaleCount);
                }
            }

			_tribe_info.DoCountChange();
			CalcLimit();
        }

        /// <summary>
		/// 每年更新
		/// </summary>
		protected override void YearHandle()
        {
            // Recomputes the limit from the current population, then starts the new year's birth
            // and death tallies at zero.
            CalcLimit();
            _born_count = 0;
            _death_count = 0;
        }

        /// <summary>
        /// 计算死亡限度
        /// </summary>
        protected void CalcLimit()
		{
			// Uses integer division. For example, 250 members at rate 3 give 750/100 = 7.
			int death_rate = ConfManager.Instance.GlobalInfos["DeathRate"];
			_death_limit = TotalCount * death_rate / 100;
        }
        
        /// <summary>
		/// 重置
		/// </summary>
		private void Reset()
        {
            _born_count = 0;
            _death_count = 0;
            _death_limit = 0;
            _member_dict.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            Reset();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(Hashtable table)
        {
            // With no "members" key, the population starts empty.
            Reset();
            if(table == null || !table.ContainsKey("members"))
            {
                Init();
                return;
            }
            MemberData md;
            foreach(object obj in (table["members"] as ArrayList))
            {
                md = new MemberData();
                md.Init(obj as Hashtable);
                // Groups are keyed by their saved Birth, so two entries with the same year keep
                // the later one.
                _member_dict[md.Birth] = md;
            }
            // Birth and death tallies are not saved, so they stay at 0 after a load.
            CalcLimit();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override Hashtable Pack()
        {
            ArrayList al = new ArrayList();
			Hashtable table = new Hashtable();
			foreach (MemberData md in _member_dict.Values)
			{
				al.Add(md.Pack());
			}
			table["members"] = al;
			return table;
        }
    }
}
