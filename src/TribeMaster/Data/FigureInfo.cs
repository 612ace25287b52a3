/*
 * Keeps a tribe's notable figures keyed by a rising ID, the set of names in use, and per-field
 * study points that turn into new techs. Every AddFigure overload ends in the six-argument one,
 * which gives the next ID, records the name and, for a figure already of study age, opens that
 * field's allocation. Dayhandle grows every figure's talent, adds study points from figures at or
 * above StudyAgeLimit scaled by the field's study effect, then spends points on at most one
 * affordable unknown tech per field. YearHandle re-checks closed allocations, and Init,
 * Init(table) and Pack rebuild or save figures, index and points.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TribeMaster.Conf;
using TribeMaster.Base;

namespace TribeMaster.Data
{    
    /// <summary>
    /// 图腾职位信息
    /// </summary>
    public class FigureInfo : CommonInfo
    {
        /// <summary>
        /// Last ID handed out. AddFigure pre-increments it, so IDs start at 1 after Reset. It is
        /// saved under "index" so that new IDs continue from the saved counter after a load.
        /// </summary>
        private int _figure_index = 0;
        /// <summary>
        /// Names of current figures. The random-name AddFigure avoids these, and DelFigure frees a
        /// name again.
        /// </summary>
        private HashSet<string> _name_set = new HashSet<string>();
        /// <summary>
        /// Unspent study points per field key. Dayhandle adds to them each day and subtracts the
        /// cost of each tech invented.
        /// </summary>
        private Dictionary<int, float> _point_dict = new Dictionary<int, float>();
        private Dictionary<int, FigureData> _figure_dict = new Dictionary<int, FigureData>();
        // 科技研究事件
        public NotifyEvent<int> OnTechInvent;
        // 解锁分配事件
        public NotifyEvent<int> OnAllocOpen;

        public FigureInfo(TribeInfo tribe) : base(tribe)
		{
            
        }
        
		public Dictionary<int, FigureData> FigureDict
        {
            get { return _figure_dict; }
        }

        public int TotalCount
        {
            get { return _figure_dict.Count; }
        }

        /// <summary>
        /// Age is CurrentYear minus Birth, tested against an inclusive range. For example, current
        /// 120 and birth 100 give age 20, which is counted for a range of 18..40.
        /// </summary>
        public int GetCount(SectionAge conf)
        {
            int age = 0;
            int count = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData item in _figure_dict.Values)
            {
                age = current - item.Birth;
                if (conf.down_limit <= age && conf.up_limit >= age)
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Adds to the caller's male and female counters rather than resetting them, so several
        /// ranges can be summed into one total. Sex.Male counts as male and any other value as female.
        /// </summary>
        public int GetCount(SectionAge conf, ref int male, ref int female)
        {
            int age = 0;
            int count = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach(FigureData item in _figure_dict.Values)
            {
                age = current - item.Birth;
                if (conf.down_limit <= age && conf.up_limit >= age)
                {
                    ++count;
                    if (item.Sex == Sex.Male)
                    {
                        ++male;
                    }
                    else
                    {
                        ++female;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Counts figures born exactly in CurrentYear minus age. Unlike the ref overload, this one
        /// sets male and female to zero first.
        /// </summary>
        public int GetCount(int age, out int male, out int female)
        {
            int count = 0;
            male = 0;
            female = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach(FigureData item in _figure_dict.Values)
            {
                if (current - age == item.Birth)
                {
                    ++count;
                    if (item.Sex == Sex.Male)
                    {
                        ++male;
                    }
                    else
                    {
                        ++female;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the figure with ID 1, which is the first one added after Reset. The Dictionary
        /// indexer throws KeyNotFoundException if that figure was deleted or never loaded.
        /// </summary>
        public FigureData GetChief()
        {
            return _figure_dict[1];
        }

        /// <summary>
        /// Applies the same talent change through ChangeField to every figure, whatever its age.
        /// </summary>
        public void AddTalent(float value)
        {
            foreach(FigureData item in _figure_dict.Values)
            {
                item.ChangeField(value);
            }
        }

		/// <summary>
		/// 检查牧族领袖方向
		/// </summary>
		public bool ExistFigure(int field)
		{
			foreach(FigureData item in _figure_dict.Values)
			{
				if (item.Fieldt == field)
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Returns a new list, which is empty when no figure has the type.
        /// </summary>
        public List<FigureData> GetFigures(int type)
        {
            List<FigureData> figures = new List<FigureData>();
            foreach(FigureData item in _figure_dict.Values)
            {
                if (item.Type == type)
                {
                    figures.Add(item);
                }
            }
            return figures;
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public FigureData GetFigure(int id)
        {
            if(!_figure_dict.ContainsKey(id))
			{
				return null;
			}
			return _figure_dict[id];
        }

        /// <summary>
        /// Does nothing for an unknown ID. Removing the name lets random naming pick it again, and
        /// _figure_index is left unchanged, so IDs are not handed out again.
        /// </summary>
        public void DelFigure(int id)
        {
            if(!_figure_dict.ContainsKey(id))
            {
                return;
            }
            FigureData d = _figure_dict[id];
            _name_set.Remove(d.Name);
            _figure_dict.Remove(id);
        }

        /// <summary>
        /// Starts the figure at field value 0. If the config has a BornItem for this tribe's Ident,
        /// it then adds a random talent. Random's upper bound is used as exclusive here and in the
        /// index picks below, so the +1 lets talent[1] itself be drawn.
        /// </summary>
        public FigureData AddFigure(FigureItem item)
        {
            FigureData d = AddFigure(item.birth, item.sex, item.name, item.type, item.field, 0);
            ConfManager cm = ConfManager.Instance;
            if(cm.BornItems.ContainsKey(_tribe_info.Ident))
            {
				BornItem born = cm.BornItems[_tribe_info.Ident];
				d.ChangeField(cm.Random(born.talent[0], born.talent[1] + 1));
            }
            return d;
        }

        /// <summary>
        /// Uses fieldv as given, with no born-talent roll.
        /// </summary>
        public FigureData AddFigure(FigureItem item, float fieldv)
        {
            return AddFigure(item.birth, item.sex, item.name, item.type, item.field, fieldv);
        }

        /// <summary>
        /// Picks at random among configured names not yet used. When every name is taken, it falls
        /// back to the full list, so duplicate names are possible.
        /// </summary>
        public FigureData AddFigure(int birth, int sex, int type, int fieldt, float fieldv)
        {
            List<string> name_list = new List<string>();
            foreach (string name in ConfManager.Instance.FigureNames)
            {
                if (!_name_set.Contains(name))
                {
                    name_list.Add(name);
                }
            }
            if (name_list.Count == 0)
            {
                name_list = ConfManager.Instance.FigureNames;
            }
            return AddFigure(birth, sex, name_list[ConfManager.Instance.Random(0, name_list.Count)], type, fieldt, fieldv);
        }

        /// <summary>
        /// Registers the figure before the allocation check, so OnAllocOpen listeners can already
        /// find it by the ID they receive.
        /// </summary>
        public FigureData AddFigure(int birth, int sex, string name, int type, int fieldt, float fieldv)
		{
            ++_figure_index;
            FigureData fd = new FigureData(_figure_index, sex, birth, name, type, fieldt, fieldv);
            _figure_dict[fd.ID] = fd;
            _name_set.Add(fd.Name);
            ConfManager cm = ConfManager.Instance;
            int limit = cm.GlobalInfos["StudyAgeLimit"];
            // The figure qualifies when its age is at least StudyAgeLimit and fieldt is a
            // configured field. For example, limit 16, current 120 and birth 100 give age 20,
            // which qualifies.
            if (limit <= _tribe_info.TimeManager.CurrentYear - birth && cm.FieldItems.ContainsKey(fieldt))
			{
				
				// GetAlloc can return null, and an allocation that is already open raises no
				// event.
				AllocData ad = _tribe_info.AllocInfo.GetAlloc(fieldt);
				if(ad != null && ad.Open == 0)
				{
					ad.Open = 1;
					DoNotifyEvent(OnAllocOpen, fd.ID);
				}
			}
            return fd;
		}

        /// <summary>
        /// 获取研究点
        /// </summary>
		public float GetStudyPoint(int field)
		{
            // A field with no accumulated points reads as 0.
            if (!_point_dict.ContainsKey(field))
            {
                return 0;
            }
            return _point_dict[field];
		}

        /// <summary>
        /// Gives the same per-day gain that Dayhandle adds for the current Fieldv values: the sum
        /// of Fieldv/100 over study-age figures in the field, times 1 + effect/100. For example,
        /// Fieldv 50 and 30 sum to 0.8, and an effect of 25 gives 0.8 * 1.25 = 1.0.
        /// </summary>
        public float GetStudySpeed(int field)
        {
            float sp = 0;
            ConfManager cm = ConfManager.Instance;
            int limit = cm.GlobalInfos["StudyAgeLimit"];
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach (FigureData f in _figure_dict.Values)
            {
                if (limit > current - f.Birth)
                {
                    continue;
                }
                if (f.Fieldt != field)
                {
                    continue;
                }
                sp += f.Fieldv / 100;
            }

            // Study effect keys are the field key offset by FieldToStudyDR.
            int type = field + EffectConst.FieldToStudyDR;
            float sv = _tribe_info.GetEffect(type);
            sp *= 1 + sv / 100;
            return sp;
        }

        /// <summary>
        /// Returns the first tech in config order for the field that is not yet known, ignoring its
        /// cost, or null when there is none.
        /// </summary>
        public FieldTech GetStudyTech(int field)
		{
            ConfManager cm = ConfManager.Instance;
            TechInfo ti = _tribe_info.TechInfo;
            if(cm.FieldTech2s.ContainsKey(field))
			{
                foreach(FieldTech ft2 in cm.FieldTech2s[field])
				{
                    if (!ti.IsExist(ft2.id))
                        return ft2;
				}
			}
            return null;
        }

        /// <summary>
        /// 每天更新
        /// </summary>
        protected override void Dayhandle()
        {
            ConfManager cm = ConfManager.Instance;
            int limit = cm.GlobalInfos["StudyAgeLimit"];
            int type = 0;
            int current = _tribe_info.TimeManager.CurrentYear;
            float grow = _tribe_info.GetTalentGrow();
            float sv = 0;
            foreach (FigureData f in _figure_dict.Values)
            {
                // Talent grows for every figure, under-age ones included. It happens before the
                // points step, so today's growth already counts toward today's points.
                f.ChangeField(grow);
                if (limit > current - f.Birth)
                {
                    continue;
                }
                type = f.Fieldt + EffectConst.FieldToStudyDR;
                sv = _tribe_info.GetEffect(type);
                if(_point_dict.ContainsKey(f.Fieldt))
                {
                    // For example, Fieldv 40 with a study effect of 50 adds 0.4 * 1.5 = 0.6
                    // points.
                    _point_dict[f.Fieldt] += f.Fieldv / 100 * (1f + sv / 100);
                }
                else
                {
                    _point_dict[f.Fieldt] = f.Fieldv / 100 * (1f + sv / 100);
                }
            }
            
            // 检测是否发展出新科技
            FieldTech ft;
            TechInfo ti = _tribe_info.TechInfo;
            // Deductions are collected here and applied after the loop, so _point_dict is not
            // written while it is being enumerated.
            Dictionary<int, float> delpoints = new Dictionary<int, float>();
            List<FieldTech> fts = new List<FieldTech>();
            // At most one tech per field per day. It is picked at random from the unknown techs
            // this pool can afford, not necessarily the one GetStudyTech would return.
            foreach (KeyValuePair<int, float> item in _point_dict)
            {
                fts.Clear();
                if(cm.FieldTech2s.ContainsKey(item.Key))
                {
                    foreach(FieldTech ft2 in cm.FieldTech2s[item.Key])
                    {
                        if (ft2.expend <= item.Value && !ti.IsExist(ft2.id))
                        {
                            fts.Add(ft2);
                        }
                    }
                }
                if(fts.Count == 0)
                {
                    continue;
                }
                // The pick is random among affordable unknown techs. A pool of 12 points with
                // unknown techs costing 5 and 10 can invent either one.
                ft = fts[ConfManager.Instance.Random(0, fts.Count)];
                _tribe_info.TechInfo.AddTech(ft.id, ft.field, SourceType.Study);
                DoNotifyEvent(OnTechInvent, ft.id);
                // Only the chosen tech's cost is taken, and any remainder carries over to later
                // days.
                delpoints[item.Key] = ft.expend;
            }
            foreach(KeyValuePair<int, float> item in delpoints)
            {
                _point_dict[item.Key] -= item.Value;
            }
        }

        /// <summary>
        /// 每年更新
        /// </summary>
        protected override void YearHandle()
        {
            // Opens allocations for figures that reach StudyAgeLimit after creation, since
            // AddFigure only checks age at the moment of adding.
            ConfManager cm = ConfManager.Instance;
            int limit = cm.GlobalInfos["StudyAgeLimit"];
            int current = _tribe_info.TimeManager.CurrentYear;
            foreach(AllocData ad in _tribe_info.AllocInfo.AllocDict.Values)
            {
                if(ad.Open == 0)
                {
                    foreach(FigureData fd in _figure_dict.Values)
                    {
                        if(fd.Fieldt == ad.Field && limit <= current - fd.Birth)
                        {
                            // The first qualifying figure opens the allocation and raises
                            // OnAllocOpen once.
                            ad.Open = 1;
                            DoNotifyEvent(OnAllocOpen, fd.ID);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
		/// 重置
		/// </summary>
		private void Reset()
        {
			// Zeroing the counter makes IDs restart at 1.
			_figure_index = 0;
			_name_set.Clear();
            _point_dict.Clear();
            _figure_dict.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // New games seed figures from config entries whose build is nonzero. Going through
            // AddFigure(item) means each seeded figure gets the born-talent roll and may open an
            // allocation.
            Reset();
            ConfManager cm = ConfManager.Instance;
            foreach (FigureItem item in cm.FigureItems.Values)
            {
                if (item.build != 0)
                {
                    AddFigure(item);
                }
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(Hashtable table)
        {
            Reset();
            // A missing table or "figures" key falls back to the new-game defaults.
            if(table == null || !table.ContainsKey("figures"))
			{
				Init();
				return;
			}
			FigureData fd;
			foreach(object obj in (table["figures"] as ArrayList))
			{
				// Loaded figures bypass AddFigure, so they get no talent roll, no allocation check
				// and no event.
				fd = new FigureData();
				fd.Init(obj as Hashtable);
				_figure_dict[fd.ID] = fd;
				_name_set.Add(fd.Name);
            }
            if(table.ContainsKey("points"))
            {
                HashCodeTool.Decode(table["points"] as Hashtable, _point_dict);
            }
            // Without a saved "index", the counter stays at 0 after Reset.
            _figure_index = table.ContainsKey("index") ? int.Parse(table["index"].ToString()) : _figure_index;
        }
        /// <summary>
        /// 打包
        /// </summary>
        public override Hashtable Pack()
        {
            // Writes the same "figures", "index" and "points" keys that Init(table) reads. The
            // points go through HashCodeTool.Encode to match the Decode on load.
            ArrayList al = new ArrayList();
            Hashtable table = new Hashtable();
            foreach (FigureData item in _figure_dict.Values)
            {
                al.Add(item.Pack());
            }
            table["figures"] = al;
            table["index"] = _figure_index;
            table["points"] = HashCodeTool.Encode(_point_dict);
            return table;
        }
    }
}
