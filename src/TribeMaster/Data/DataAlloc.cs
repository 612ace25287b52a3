////////////////////////////////////////////////////////////
// File: DataAlloc.cs
// Date: 2019/03/07
//
// Brief: 数据-分配信息
////////////////////////////////////////////////////////////
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;


namespace TribeMaster.Data
{
    //////////////
    // 分配数据 //
    /////////////
    public class AllocData : BasicInfo
    {
        /// <summary>
        /// _field is the field id and also the key in AllocInfo's dictionary. _count is the number
        /// of workers assigned, and _point is the progress that builds up each day toward a new
        /// figure.
        /// </summary>
        private int _field;
        private int _open;
        private int _count;
        private float _point;

        //////////
        // 构造 //
        /////////
        public AllocData()
        {
            _field = 0;
            _open = 0;
            _count = 0;
            _point = 0.0f;
        }

        //////////
        // 构造 //
        /////////
        public AllocData(int field, int open)
        {
            _field = field;
            _open = open;
            _count = 0;
            _point = 0.0f;
        }

        //////////////
        // 获取项目 //
        /////////////
        public int Field
        {
            get { return _field; }
        }

        //////////////
        // 获取开启 //
        /////////////
        public int Open
        {
            get { return _open; }
            set { _open = value; }
        }

        //////////////
        // 获取数量 //
        /////////////
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        //////////////
        // 获取点数 //
        /////////////
        public float Point
        {
            get { return _point; }
            set { _point = value; }
        }

        //////////
        // 重置 //
        /////////
        public void Reset()
        {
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
            Reset();

            if (table == null)
            {
                return;
            }

            // Each key is optional, and a missing key keeps the value already held. Values are
            // parsed through ToString, so both numbers and numeric strings load.
            _field = table.ContainsKey("field") ? int.Parse(table["field"].ToString()) : _field;
            _open = table.ContainsKey("open") ? int.Parse(table["open"].ToString()) : _open;
            _count = table.ContainsKey("count") ? int.Parse(table["count"].ToString()): _count;
            _point = table.ContainsKey("point") ? float.Parse(table["point"].ToString()) : _point;
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            var ret = new Hashtable();
            // The keys written here match the ones Init(table) reads.
            ret.Add("field", _field);
            ret.Add("open", _open);
            ret.Add("count", _count);
            ret.Add("point", _point);
            return ret;
        }
    }

    //////////////
    // 分配信息 //
    /////////////
    public class AllocInfo : CommonInfo
    {
        /// <summary>
        /// Holds one AllocData per field id.
        /// </summary>
        private Dictionary<int, AllocData> _alloc_dict;
        /// <summary>
        /// Raised with the new figure's id when a field's points produce a figure.
        /// </summary>
        public NotifyEvent<int> OnFigureBreak;

        //////////
        // 构造 //
        /////////
        public AllocInfo(TribeInfo tribe) : base(tribe)
        {
            _alloc_dict = new Dictionary<int, AllocData>();
        }

        //////////////////
        // 获取分配字典 //
        /////////////////
        public Dictionary<int, AllocData> AllocDict
        {
            get { return _alloc_dict; }
        }

        //////////////
        // 获取总数 //
        /////////////
        public int TotalCount
        {
            get
            {
                int total = 0;
                foreach (var alloc in _alloc_dict.Values)
                {
                    total += alloc.Count;
                }
                return total;
            }
        }

        //////////
        // 重置 //
        /////////
        public void ResetAlloc()
        {
            // Rescales the current counts so they share out the adult head count in proportion.
            // Each field is capped by its work limit, and the sum is never allowed to exceed that
            // head count.
            float total = 0.0f;
            int left = 0, per = 0, limit = 0;

            // Uses the head count in the adult age section as the pool of workers to share out.
            int max = _tribe_info.GetCount(ConfManager.Instance.SectionAges[(int)AgeType.Adult]);
            
            foreach (var alloc in _alloc_dict.Values)
            {
                total += alloc.Count;
            }

            // When nothing is allocated the counts are left as they are, which also avoids
            // dividing by zero.
            if (total <= 0.0f)
            {
                return;
            }

            foreach (var alloc in _alloc_dict.Values)
            {
                // Truncation can leave workers unassigned. For example, with max 10 and counts 3
                // and 1 (total 4), 3/4 × 10 = 7.5 becomes 7 and 1/4 × 10 = 2.5 becomes 2, so 9
                // workers are placed and 1 is left over.
                per = (int)((alloc.Count / total) * max);
                limit = _tribe_info.GetWlimit(alloc.Field);
                if (per > limit)
                {
                    per = limit;
                }

                // Once the remaining pool is smaller than per, the field gets only what is left.
                // Dictionary iteration order therefore decides which field is trimmed.
                if (max - left < per)
                {
                    alloc.Count = (max - left);
                    left = max;
                }
                else
                {
                    alloc.Count = per;
                    left += per;
                }
            }
        }

        /////////////
        // 获取组 //
        ////////////
        public AllocData GetAlloc(int id)
        {
            if (!_alloc_dict.ContainsKey(id))
            {
                return null;
            }
            return _alloc_dict[id];
        }

        //////////
        // 新组 //
        /////////
        protected AllocData AddAlloc(FieldItem conf)
        {
            var alloc = new AllocData(conf.id, conf.open);
            // The indexer replaces any existing entry with the same field id instead of throwing.
            _alloc_dict[alloc.Field] = alloc;
            return alloc;
        }

        //////////
        // 日处理 //
        /////////
        protected override void Dayhandle()
        {
            int idx, power;
            float value;
            FieldItem item;
            FigureData figure;

            ConfManager manager = ConfManager.Instance;
            // fc is a growth multiplier of 1 plus the grow_ratio for the tribe's wisdom level.
            float fc = 1.0f + manager.GetTribeWisdom(_tribe_info.Wisdom.Intv).grow_ratio;
            foreach (var alloc in _alloc_dict.Values)
            {
                item = manager.FieldItems[alloc.Field];
                // The effect key for a field is its id offset by FieldToFigure.
                idx = alloc.Field + EffectConst.FieldToFigure;
                // Workers beyond study_limit add nothing to the day's progress.
                power = alloc.Count > item.study_limit ? item.study_limit : alloc.Count;
                // For example, an effect of 50, fc 1.2 and 5 effective workers give 50 × 1.2 × 5 /
                // 100 = 3 points for the day.
                value = item.GetEffect(idx) * fc * power / 100.0f;
                alloc.Point += value;
                // Points are subtracted only when CreateFigure returns a figure, so a refused
                // creation keeps the points and is tried again the next day. At most one figure
                // per field is created each day, even when the points cover several thresholds.
                if (alloc.Point >= item.figure)
                {
                    figure = _tribe_info.CreateFigure(alloc.Field);
                    if (figure != null)
                    {
                        DoNotifyEvent(OnFigureBreak, figure.ID);
                        alloc.Point -= item.figure;
                    }
                }
            }
        }
        
        //////////
        // 重置 //
        /////////
        private void Reset()
        {
            _alloc_dict.Clear();
        }

        //////////
        // 初始 //
        /////////
        public override void Init()
        {
            Reset();
            foreach (var item in ConfManager.Instance.FieldItems.Values)
            {
                // Fields whose work value is 0 get no allocation.
                if (item.work == 0)
                {
                    continue;
                }
                AddAlloc(item);
            }
        }

        //////////
        // 初始 //
        /////////
        public override void Init(Hashtable table)
        {
            Reset();

            // If a save has no "allocs" entry, a fresh allocation is built from the config.
            if (table == null || !table.ContainsKey("allocs"))
            {
                Init();
                return;
            }

            AllocData alloc;
            var list = table["allocs"] as ArrayList;
            foreach (var node in list)
            {
                // Only the fields present in the save are rebuilt, even if the config lists more.
                alloc = new AllocData();
                alloc.Init(node as Hashtable);
                _alloc_dict[alloc.Field] = alloc;
            }
        }

        //////////
        // 打包 //
        /////////
        public override Hashtable Pack()
        {
            var list = new ArrayList();
            var ret = new Hashtable();

            foreach (var alloc in _alloc_dict.Values)
            {
                list.Add(alloc.Pack());
            }

            ret["allocs"] = list;
            return ret;
        }
    }
}
