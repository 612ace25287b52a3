////////////////////////////////////////////////////////////
// File: BeastInfo.cs
// Date: 2019/03/07
//
// Brief: 数据-野兽信息
////////////////////////////////////////////////////////////
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;


namespace TribeMaster.Data
{
    ////////////////////
    // 野兽信息 //
    ////////////////////
    public class BeastInfo : CommonInfo
    {
        //////////
        // 数据 //
        /////////
        private int _come_beast;
        /// <summary>
        /// _stay_days counts the remaining days of the current visiting beast, and _come_beast
        /// holds that beast's id. Both are -1 when there is no visitor.
        /// </summary>
        private int _stay_days;
        /// <summary>
        /// Ids are kept in sets, so adding the same beast twice does not count it twice in
        /// GetImpact.
        /// </summary>
        private HashSet<int> _occur_set;
        private HashSet<int> _death_set;
        private HashSet<int> _expel_set;
        /// <summary>
        /// Raised with the visitor's id on the day its stay runs out.
        /// </summary>
        public NotifyEvent<int> OnBeastLeave;

        //////////
        // 构造 //
        /////////
        public BeastInfo(TribeInfo tribe) : base(tribe)
        {
            _stay_days = -1;
            _come_beast = -1;
            _occur_set = new HashSet<int>();
            _death_set = new HashSet<int>();
            _expel_set = new HashSet<int>();
        }

        //////////////////
        // 野兽发现集合 //
        /////////////////
        public HashSet<int> OccurSet
        {
            get { return _occur_set; }
        }

        //////////////////
        // 野兽击毙集合 //
        /////////////////
        public HashSet<int> DeathSet
        {
            get { return _death_set; }
        }

        //////////////////
        // 野兽驱逐集合 //
        /////////////////
        public HashSet<int> ExpelSet
        {
            get { return _expel_set; }
        }
       
        //////////////
        // 是否发现 //
        /////////////
        public bool IsOccur(int id)
        {
            return _occur_set.Contains(id);
        }

        //////////////
        // 是否击毙 //
        /////////////
        public bool IsDeath(int id)
        {
            return _death_set.Contains(id);
        }

        //////////////
        // 是否驱逐 //
        /////////////
        public bool IsExpel(int id)
        {
            return _expel_set.Contains(id);
        }

        //////////////
        // 添加发现 //
        /////////////
        public void AddOccur(int id)
        {
            _occur_set.Add(id);
        }

        //////////////
        // 添加击毙 //
        /////////////
        public void AddDeath(int id)
        {
            _death_set.Add(id);
            // Impact is recalculated right away because GetImpact sums over the death and expel
            // sets.
            _tribe_info.CalcImpact();
        }

        //////////////
        // 添加驱逐 //
        /////////////
        public void AddExpel(int id)
        {
            _expel_set.Add(id);
            _tribe_info.CalcImpact();
        }

        //////////////
        // 添加来访 //
        /////////////
        public void AddCome(int id, int days)
        {
            // Only one visitor is held at a time. A new AddCome replaces the previous one without
            // raising OnBeastLeave for it.
            _come_beast = id;
            _stay_days = days;
            // The visitor changes what GetEffect returns, and the tribe's power and food are
            // recomputed right after the change.
            _tribe_info.CalcPower();
            _tribe_info.DoFoodChange();
        }

        //////////////
        // 获取效果 //
        /////////////
        public float GetEffect(int key)
        {
            ConfManager manager = ConfManager.Instance;

            // With no visitor (-1) or an id missing from the config, every effect key returns 0.
            if (!manager.BeastItem1s.ContainsKey(_come_beast))
            {
                return 0.0f;
            }

            return manager.BeastItem1s[_come_beast].GetEffect(key);
        }

        //////////////
        // 获取影响 //
        /////////////
        public int GetImpact()
        {
            int impact = 0;
            ConfManager manager = ConfManager.Instance;
            foreach (var id in _death_set)
            {
                // Each killed beast adds its kind's die_impact and each expelled beast adds its
                // kind's out_impact. For example, one death worth 5 and one expulsion worth -3
                // give an impact of 2.
                impact += manager.BeastKinds[manager.BeastItem1s[id].kind].die_impact;
            }

            foreach (var id in _expel_set)
            {
                impact += manager.BeastKinds[manager.BeastItem1s[id].kind].out_impact;
            }
            return impact;
        }

        //////////
        // 日处理 //
        /////////
        protected override void Dayhandle()
        {
            // Called on every day change through CommonInfo. Any id of 0 or less counts as no
            // visitor.
            if (_come_beast <= 0)
            {
                return;
            }

            // For example, AddCome(id, 3) counts down 3→2→1→0 and the beast leaves on the third
            // day change. A stay of 0 or 1 ends on the first day change.
            _stay_days--;
            if (_stay_days <= 0)
            {
                // Handlers run before the fields are cleared and receive the leaving beast's id.
                DoNotifyEvent(OnBeastLeave, _come_beast);
                _stay_days = -1;
                _come_beast = -1;

                _tribe_info.CalcPower();
                _tribe_info.DoFoodChange();
            }
        }

        //////////
        // 重置 //
        /////////
        private void Reset()
        {
            _stay_days = -1;
            _come_beast = -1;
            _occur_set.Clear();
            _death_set.Clear();
            _expel_set.Clear();
        }

        //////////
        // 初始 //
        /////////
        public override void Init()
        {
            Reset();
        }

        //////////
        // 初始 //
        /////////
        public override void Init(Hashtable table)
        {
            // Reset runs before the null check, so a null table gives the same empty state as
            // Init().
            Reset();

            if (table == null)
            {
                Init();
                return;
            }

            // Each key is optional, and a missing key leaves that set empty. The visitor fields
            // are not read from the table, so a loaded object starts with no visitor.
            if (table.ContainsKey("occurs"))
            {
                HashCodeTool.Decode(table["occurs"] as ArrayList, _occur_set);
            }

            if (table.ContainsKey("deaths"))
            {
                HashCodeTool.Decode(table["deaths"] as ArrayList, _death_set);
            }

            if (table.ContainsKey("expels"))
            {
                HashCodeTool.Decode(table["expels"] as ArrayList, _expel_set);
            }
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            // The keys written here are the same ones Init(table) reads.
            var ret = new Hashtable();
            ret.Add("occurs", HashCodeTool.Encode(_occur_set));
            ret.Add("deaths", HashCodeTool.Encode(_death_set));
            ret.Add("expels", HashCodeTool.Encode(_expel_set));
            return ret;
        }
    }
}
