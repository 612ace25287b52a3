/*
 * Holds one tribe's state: numeric stats, flags and name, plus sub-info objects that each receive
 * this tribe at construction and call back into it. GetEffect sums effects from the tech, goods,
 * policy, temp and beast sources. Most growth getters add the flat effects first, then scale the
 * sum by the percent key at type + ValueToRate. Power, impact and food are recomputed whenever
 * counts or effects change, and the results are reported through the events. The time manager
 * drives daily stat growth and the yearly godf check. A tribe is filled either from a BornData
 * through Init(BornData) or from a saved table through Init(Hashtable), which reads the keys Pack
 * writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TribeMaster.Base;
using TribeMaster.Conf;

namespace TribeMaster.Data
{
	public class TribeInfo : BasicInfo
	{
		private int _ident;
		private IntInfo _fortune;		// 财富
		private IntInfo _timpact;		// 影响力-总
		private FloatInfo _cimpact;		// 影响力-自增
		private FloatInfo _repute;		// 声望
		private FloatInfo _physic;		// 体魄
		private FloatInfo _wisdom;		// 智慧
		private FloatInfo _search;		// 探索
		private FloatInfo _train;		// 训练
		private FloatInfo _power;		// 战斗力
		private ValueInfo<bool> _godf;	// 神荫
		private ValueInfo<string> _name;
		private MemberInfo _member_info;
		private FigureInfo _figure_info;
		private SocialInfo _social_info;
		private TechInfo _tech_info;
		private GoodsInfo _goods_info;
		private AllocInfo _alloc_info;
		private BeastInfo _beast_info;
		private FightInfo _fight_info;
		private PolicyInfo _policy_info;
		private TempInfo _temp_info;
		private RecordInfo _record_info;
		/// <summary>
		/// Its day, month and year events are subscribed in the constructor. CreateFigure and
		/// member generation read its current year to turn ages into birth years.
		/// </summary>
		private ITimeManager _time_manager;

		public RecordEvent OnRecordAppend;
		/// <summary>
		/// These receive the new total population, and the obtained and used food truncated to int,
		/// from DoCountChange and DoFoodChange.
		/// </summary>
		public NotifyEvent<int> OnCountChange;
		public NotifyEvent<int> OnObtfoodChange;
		public NotifyEvent<int> OnUsefoodChange;

		public TribeInfo(ITimeManager manager)
		{
			// 取值不依赖于配表的字段将在构造函数中初始化
			// 其余字段必须在init函数中初始化，忧心初始化失败造成崩溃
			_ident = -1;
			_time_manager = manager;
			_fortune = new IntInfo(0, 0, 100);
			_timpact = new IntInfo(0, 0, int.MaxValue);
			_cimpact = new FloatInfo(0.0f, 0.0f, 100.0f);
			_repute = new FloatInfo(0.0f, -100.0f, 100.0f);
			_physic = new FloatInfo(0.0f, 0.0f, 100.0f);
			_wisdom = new FloatInfo(0.0f, 0.0f, 100.0f);
			_search = new FloatInfo(0.0f, 0.0f, float.MaxValue);
			_train = new FloatInfo(0.0f, 0.0f, float.MaxValue);
			_power = new FloatInfo(0.0f, 0.0f, float.MaxValue);
			_godf = new ValueInfo<bool>(false);
			_name = new ValueInfo<string>(string.Empty);
			_member_info = new MemberInfo(this);
			_figure_info = new FigureInfo(this);
			_social_info = new SocialInfo(this);
			_tech_info = new TechInfo(this);
			_goods_info = new GoodsInfo(this);
			_alloc_info = new AllocInfo(this);
			_beast_info = new BeastInfo(this);
			_fight_info = new FightInfo(this);
			_policy_info = new PolicyInfo(this);
			_temp_info = new TempInfo(this);
			_record_info = new RecordInfo(this);

			manager.OnDayChange += OnDayChange;
			manager.OnMonthChange += OnMonthChange;
			manager.OnYearChange += OnYearChange;
		}

		public int Ident { get { return _ident; } }
		public IntInfo Fortune { get { return _fortune; } }
		public IntInfo Timpact { get { return _timpact; } }
		public FloatInfo Cimpact { get { return _cimpact; } }
		public FloatInfo Repute { get { return _repute; } }
		public FloatInfo Physic { get { return _physic; } }
		public FloatInfo Wisdom { get { return _wisdom; } }
		public FloatInfo Search { get { return _search; } }
		public FloatInfo Train { get { return _train; } }
		public FloatInfo Power { get { return _power; } }
		public ValueInfo<bool> Godf { get { return _godf; } }
		public ValueInfo<string> Name { get { return _name; } }
		public MemberInfo MemberInfo { get { return _member_info; } }
		public FigureInfo FigureInfo { get { return _figure_info; } }
		public SocialInfo SocialInfo { get { return _social_info; } }
		public TechInfo TechInfo { get { return _tech_info; } }
		public GoodsInfo GoodsInfo { get { return _goods_info; } }
		public AllocInfo AllocInfo { get { return _alloc_info; } }
		public BeastInfo BeastInfo { get { return _beast_info; } }
		public FightInfo FightInfo { get { return _fight_info; } }
		public PolicyInfo PolicyInfo { get { return _policy_info; } }
		public TempInfo TempInfo { get { return _temp_info; } }
		public RecordInfo RecordInfo { get { return _record_info; } }
		public ITimeManager TimeManager { get { return _time_manager; } }
		public int TotalCount { get { return _member_info.TotalCount + _figure_info.TotalCount; } }
		/// <summary>
		/// Only the adult age section counts as fighters, and only ordinary members, not figures.
		/// CalcPower uses the same rule.
		/// </summary>
		public int FightCount { get { return _member_info.GetCount(ConfManager.Instance.SectionAges[(int)AgeType.Adult]); } }

		public int GetCount(SectionAge conf)
		{
			return _member_info.GetCount(conf) + _figure_info.GetCount(conf);
		}

		public int GetCount(SectionAge conf, ref int male, ref int female)
		{
			return _member_info.GetCount(conf, ref male, ref female)
				   + _figure_info.GetCount(conf, ref male, ref female);
		}

		/// <summary>
		/// Picks a random member and promotes it into a figure of the given field. Each
		/// RandomFigure1 row whose age cohort still has members joins a weighted draw. For weights
		/// 30 and 70, a roll of 45 skips the first row (45 is not below 30), drops to 15 and lands
		/// on the second. Returns null when no row qualifies.
		/// </summary>
		public FigureData CreateFigure(int field)
		{
			int total_weight = 0;
			MemberData member = null;
			ConfManager conf_manager = ConfManager.Instance;
			int current_year = _time_manager.CurrentYear;

			List<RandomFigure1> fig1_list = new List<RandomFigure1>();
			foreach(RandomFigure1 conf in conf_manager.RandomFigure1s)
			{
				member = _member_info.GetMember(current_year - conf.age);
				if(member == null || member.TotalCount == 0)
					continue;
				total_weight += conf.weight;
				fig1_list.Add(conf);
			}

			if(total_weight == 0)
				return null;

			RandomFigure1 fig1_conf = null;
			// The upper bound of Random is exclusive, so the roll stays below the total and the
			// loop below always assigns a row.
			int rand = conf_manager.Random(0, total_weight);
			foreach(RandomFigure1 conf in fig1_list)
			{
				if(rand < conf.weight)
				{
					fig1_conf = conf;
					break;
				}
				rand -= conf.weight;
			}

			int birth = current_year - fig1_conf.age;
			member = _member_info.GetMember(birth);

			int talent = conf_manager.GetTribeWisdom(_wisdom.Intv).awake_talent;
			FigureData figure = null;
			// A male is taken when the cohort has one, otherwise a female. The member count drops
			// by one in the same branch that adds the figure, and the sex passed is 0 or 1 to
			// match.
			if(member.MaleCount > 0)
			{
				member.UpdCount(-1, 0);
				figure = _figure_info.AddFigure(birth, 0, (int)FigureKind.People, field, talent);
			}
			else
			{
				member.UpdCount(0, -1);
				figure = _figure_info.AddFigure(birth, 1, (int)FigureKind.People, field, talent);
			}
			// Power is recomputed because the adult member count that CalcPower reads may have
			// dropped.
			CalcPower();

			return figure;
		}

		/// <summary>
		/// Called after population changes. It recomputes power, impact and food because all three
		/// read the current counts.
		/// </summary>
		public void DoCountChange()
		{
			if(OnCountChange != null)
				OnCountChange(TotalCount);

			CalcPower();
			CalcImpact();
			DoFoodChange();
		}

		public void DoFoodChange()
		{
			if(OnObtfoodChange != null)
				OnObtfoodChange((int)GetObtFood());

			if(OnUsefoodChange != null)
				OnUsefoodChange((int)GetUseFood());
		}

		public void AppendRecord(string data, bool flag = true)
		{
			if(OnRecordAppend != null)
				OnRecordAppend(data, flag);
		}

		public float GetObtFood()
		{
			// The flat effect is added first, then the percent key (type + ValueToRate) scales the sum.
			// For example, a base of 80 plus 20 flat with +10% gives 110. The other growth getters
			// follow the same pattern.
			float o_food = CalcTvalue((int)EffectType.FoodA, true) + GetEffect((int)EffectType.Obtfood);
			o_food += o_food * (GetEffect((int)EffectType.Obtfood + EffectConst.ValueToRate) / 100.0f);

			return o_food;
		}

		/// <summary>
		/// Consumption for each age section is its head count times that section's food rate, and
		/// then the flat and percent effects apply. For example, 10 members at rate 2 and 5 at rate
		/// 1 give 25; a flat 5 makes 30, and +20% makes 36.
		/// </summary>
		public float GetUseFood()
		{
			float u_food = 0.0f;
			foreach(SectionAge age in ConfManager.Instance.SectionAges.Values)
			{
				u_food += GetCount(age) * age.food;
			}
			u_food += GetEffect((int)EffectType.Usefood);
			u_food += u_food * (GetEffect((int)EffectType.Usefood + EffectConst.ValueToRate) / 100.0f);

			return u_food;
		}

		public float GetCimpactGrow()
		{
			float grow = GetEffect((int)EffectType.Cimpact);
			grow += grow * (GetEffect((int)EffectType.Cimpact + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetReputeGrow()
		{
			float grow = GetEffect((int)EffectType.Repute);
			grow += grow * (GetEffect((int)EffectType.Repute + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		/// <summary>
		/// The ratio of obtained to used food, together with current physic, picks a SectionFood
		/// row, and that row's physic value is the base growth. When use is zero, the float
		/// division gives infinity (or NaN if obtained food is also zero), and that value is passed
		/// to the lookup.
		/// </summary>
		public float GetPhysicGrow()
		{
			float grow = GetObtFood();
			float use = GetUseFood();

			SectionFood food_conf = ConfManager.Instance.GetSectionFood(grow / use, (int)_physic.Value);
			grow = food_conf.physic + GetEffect((int)EffectType.Physic);

			grow += grow * (GetEffect((int)EffectType.Physic + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetWisdomGrow()
		{
			// Quiz output is summed without the work limit and then divided by TotalCount, so the
			// SectionQuiz row is picked by output per head and by current wisdom.
			float grow = CalcTvalue((int)EffectType.QuizA, false);

			SectionQuiz quiz_conf = ConfManager.Instance.GetSectionQuiz(grow / TotalCount, (int)_wisdom.Value);
			grow = quiz_conf.wisdom + GetEffect((int)EffectType.Wisdom);

			grow += grow * (GetEffect((int)EffectType.Wisdom + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetSearchGrow()
		{
			// Search output is taken with the work limit and divided by 100 before the flat effect
			// is added. For example, an output of 250 gives 2.5.
			float grow = CalcTvalue((int)EffectType.SearchA, true) / 100 + GetEffect((int)EffectType.Search);
			grow += grow * (GetEffect((int)EffectType.Search + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetTrainGrow()
		{
			float grow = GetEffect((int)EffectType.Train);
			grow += grow * (GetEffect((int)EffectType.Train + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetTalentGrow()
		{
			float grow = GetEffect((int)EffectType.Talent);
			grow += grow * (GetEffect((int)EffectType.Talent + EffectConst.ValueToRate) / 100.0f);
			return grow;
		}

		public float GetEffect(int key)
		{
			float result = _tech_info.GetEffect(key) + _goods_info.GetEffect(key)
							+ _policy_info.GetEffect(key) + _temp_info.GetEffect(key)
							+ _beast_info.GetEffect(key);
			return result;
		}

		/// <summary>
		/// Tech, goods and temp effects are filtered by field, but policy and beast effects are
		/// added whatever the field.
		/// </summary>
		public float GetEffect(int field, int key)
		{
			float result = _tech_info.GetEffect(field, key) + _goods_info.GetEffect(field, key)
							+ _policy_info.GetEffect(key) + _temp_info.GetEffect(field, key)
							+ _beast_info.GetEffect(key);
			return result;
		}

		/// <summary>
		/// Flat effects raise the configured limit, and then the percent effect scales the result,
		/// which is truncated. For example, 10 + 2 gives 12, and +25% adds 3 for 15; +30% would add
		/// 3.6, truncated to 3.
		/// </summary>
		public int GetWlimit(int field)
		{
			FieldItem conf = ConfManager.Instance.FieldItems[field];
			int wlimit = conf.work_limit + (int)GetEffect(conf.id, (int)EffectType.WorkLimit);
			wlimit += (int)(wlimit * (GetEffect(conf.id, (int)EffectType.WorkLimit + EffectConst.ValueToRate) / 100.0f));
			return wlimit;
		}

		/// <summary>
		/// A field with no base speed returns 0 at once. Otherwise only the field's percent effect
		/// applies; there is no flat term.
		/// </summary>
		public float GetFspeed(int field)
		{
			FieldItem conf = ConfManager.Instance.FieldItems[field];
			int etype = (int)EffectType.Bspeed;

			float speed = conf.GetEffect(etype);
			if(speed == 0.0f)
				return speed;

			int ptype = etype + EffectConst.ValueToRate;
			float speed_increase = (1.0f + GetEffect(field, ptype) / 100);
			return speed * speed_increase;
		}

		/// <summary>
		/// Power of a single fighter: the physic row's power per head, scaled by the same rate
		/// CalcPower uses but without the flat Power effect.
		/// </summary>
		public float GetSpower()
		{
			ConfManager conf_manager = ConfManager.Instance;
			TribePhysic physic_conf = conf_manager.GetTribePhysic(_physic.Intv);
			TribeTrain train_conf = conf_manager.GetTribeTrain(_train.Intv);

			float spower = physic_conf.single_power;
			float rate = GetEffect((int)EffectType.Power + EffectConst.ValueToRate) + train_conf.power_ratio;
			spower += spower * (rate / 100.0f);

			return spower;
		}

		public float GetMedical()
		{
			// 医疗
			float medical = GetEffect((int)EffectType.Medical);
			medical += medical * (GetEffect((int)EffectType.Medical + EffectConst.ValueToRate) / 100.0f);

			return medical;
		}

		/// <summary>
		/// Base impact comes from the level row chosen by total population, and the impacts of the
		/// sub-infos are added on top.
		/// </summary>
		public void CalcImpact()
		{
			int impact = ConfManager.Instance.GetTribeLevel(TotalCount).impact;
			impact += _tech_info.GetImpact() + _goods_info.GetImpact()
							+ _beast_info.GetImpact() + _fight_info.GetImpact();

			_timpact.Update(impact);
		}

		/// <summary>
		/// For example, 50 adults at a single power of 2 give 100. A flat +20 makes 120, and a rate
		/// of 10 plus a train ratio of 15 adds 25%, for 150.
		/// </summary>
		public void CalcPower()
		{
			ConfManager conf_manager = ConfManager.Instance;
			TribePhysic physic_conf = conf_manager.GetTribePhysic(_physic.Intv);
			TribeTrain train_conf = conf_manager.GetTribeTrain(_train.Intv);

			// 基础战斗力
			float power = _member_info.GetCount(conf_manager.SectionAges[(int)AgeType.Adult]) * physic_conf.single_power;
			// 直接增加战斗力部分
			power += GetEffect((int)EffectType.Power);
			// 比例增加战斗力部分
			float rate = GetEffect((int)EffectType.Power + EffectConst.ValueToRate) + train_conf.power_ratio;
			power += power * (rate / 100.0f);

			// 更新战斗力
			_power.Update(power);
		}

		/// <summary>
		/// Applies a one-off amount to a stat; effect types not listed here are ignored.
		/// </summary>
		public void HandleEffect(int type, float value)
		{
			switch((EffectType)type)
			{
			// 增加声望
			case EffectType.Repute:
				_repute.Change(value);
				break;
			// 增加体魄
			case EffectType.Physic:
				_physic.Change(value);
				break;
			// 增加智慧
			case EffectType.Wisdom:
				_wisdom.Change(value);
				break;
			// 增加探索
			case EffectType.Search:
				_search.Change(value);
				break;
			// 增加训练
			case EffectType.Train:
				_train.Change(value);
				break;
			// 增加成员天赋
			case EffectType.Talent:
				_figure_info.AddTalent(value);
				break;
			}
		}

		public void HandleEffect(Dictionary<int, float> effects)
		{
			foreach(KeyValuePair<int, float> effect in effects)
			{
				HandleEffect(effect.Key, effect.Value);
			}
		}

		/// <summary>
		/// Each day, every stat that grows gains its current growth. Fortune, power and impact are
		/// not touched here.
		/// </summary>
		private void OnDayChange()
		{
			_cimpact.Change(GetCimpactGrow());
			_repute.Change(GetReputeGrow());
			_physic.Change(GetPhysicGrow());
			_wisdom.Change(GetWisdomGrow());
			_search.Change(GetSearchGrow());
			_train.Change(GetTrainGrow());
		}

		private void OnMonthChange()
		{
		}

		private void OnYearChange()
		{
			// Godf is switched on in each year divisible by GodfYear; with a value of 10, that is
			// years 10, 20 and so on. Nothing here switches it off; only Reset or a load does.
			int godf_year = ConfManager.Instance.GlobalInfos["GodfYear"];
			if(_time_manager.CurrentYear % godf_year == 0)
				_godf.Update(true);
		}

		/// <summary>
		/// Total output for an effect key across all fields. Each field with a base amount adds
		/// base × (1 + field percent / 100) × allocated count, and the count is capped at the work
		/// limit when limit is set. For example, base 2 with 8 allocated, a limit of 5 and +50%
		/// gives 2 × 1.5 × 5 = 15.
		/// </summary>
		private float CalcTvalue(int key, bool limit)
		{
			int area, wlimit;
			float value = 0.0f, e_value, ke_value;
			int rate_key;
			foreach(FieldItem fconf in ConfManager.Instance.FieldItems.Values)
			{
				e_value = fconf.GetEffect(key);
				if(e_value == 0.0f)
					continue;

				area = _alloc_info.GetAlloc(fconf.id).Count;

				rate_key = key + EffectConst.ValueToRate;
				ke_value = 1.0f + GetEffect(fconf.id, rate_key) / 100.0f;

				if(limit)
				{
					wlimit = GetWlimit(fconf.id);
					if(wlimit < area)
						area = wlimit;
				}

				value += e_value * ke_value * area;
			}
			return value;
		}

		/// <summary>
		/// Clears only this object's own stats; the sub-infos are reset by their own Init calls.
		/// </summary>
		private void Reset()
		{
			_ident = -1;
			_godf.Value = false;
			_name.Value = string.Empty;

			_fortune.Value = 0;
			_timpact.Value = 0;
			_cimpact.Value = 0.0f;
			_repute.Value = 0.0f;
			_physic.Value = 0.0f;
			_wisdom.Value = 0.0f;
			_search.Value = 0.0f;
			_train.Value = 0.0f;
			_power.Value = 0.0f;
		}

		public override void Init()
		{
			// 初始化所有信息类
			_member_info.Init();
			_figure_info.Init();
			_social_info.Init();
			_tech_info.Init();
			_goods_info.Init();
			_alloc_info.Init();
			_beast_info.Init();
			_fight_info.Init();
			_policy_info.Init();
			_temp_info.Init();
			_record_info.Init();
		}

		// 初始化成员信息
		private void Init(int born_id, int member_count)
		{
			// Adds member_count members one at a time from the weighted BornRands rows for
			// born_id. A roll of 0 to 99 walks the rows, subtracting weights until a row's weight
			// exceeds what is left. If the roll passes every row, nobody is added and the loop
			// rolls again. A zero or negative count adds nobody.
			ConfManager conf_manager = ConfManager.Instance;
			int current_year = _time_manager.CurrentYear;

			int age, rand1, sex_male, sex_female;
			List<BornRand> conf_list = conf_manager.BornRands[born_id];
			int count = 0;
			while(count < member_count)
			{
				rand1 = conf_manager.Random(0, 100);
				foreach(BornRand conf in conf_list)
				{
					if(rand1 >= conf.weight)
					{
						rand1 -= conf.weight;
						continue;
					}

					// 确定性别
					if(conf_manager.Random(0, 100) < conf.male)
					{
						// This branch is taken when a second roll of 0 to 99 falls below
						// conf.male, so male works as a percentage chance.
						sex_male = 1;
						sex_female = 0;
					}
					else
					{
						sex_male = 0;
						sex_female = 1;
					}

					// 确定年龄
					age = conf_manager.Random(conf.down_age, conf.up_age + 1);

					// 添加成员
					_member_info.UpdMember(current_year - age, sex_male, sex_female);
					count++;
					break;
				}
			}
		}

		// 初始化部落信息
		public virtual void Init(BornData data)
		{
			// Order matters here. The sub-infos are initialized before members are generated, so
			// the figures they hold can be subtracted from the rolled headcount. Power and impact
			// are computed last, over the finished population.
			Reset();

			_ident = data.Conf.id;
			_name.Value = data.Name;

			AchievManager manager = GameControl.Instance.AchievManager;
			// Each starting stat is the configured base plus the matching achievement bonus.
			_cimpact.Value = data.Conf.impact + manager.GetEffect((int)EffectType.CimpactAll);
			_repute.Value = data.Conf.repute + manager.GetEffect((int)EffectType.ReputeAll);
			_physic.Value = data.Conf.physic + manager.GetEffect((int)EffectType.PhysicAll);
			_wisdom.Value = data.Conf.wisdom + manager.GetEffect((int)EffectType.WisdomAll);

			Init();

			// The count range is inclusive. For example, a roll of 20 with 3 figures already
			// present yields 17 generated members.
			int count = ConfManager.Instance.Random(data.Conf.count[0], data.Conf.count[1] + 1);
			count = count - _figure_info.TotalCount; // 需要减去武将数量
			Init(data.Conf.id, count);

			CalcPower();  // 计算战斗力
			CalcImpact(); // 计算影响力
		}

		public override void Init(Hashtable table)
		{
			Reset();
			if(table == null)
				return;

			_ident = !table.ContainsKey("ident") ? _ident : int.Parse(table["ident"].ToString());
			_godf.Value = !table.ContainsKey("godf") ? _godf.Value : bool.Parse(table["godf"].ToString());
			_name.Value = !table.ContainsKey("name") ? _name.Value : table["name"].ToString();

			_fortune.Value = !table.ContainsKey("fortune") ? _fortune.Value : int.Parse(table["fortune"].ToString());
			_timpact.Value = !table.ContainsKey("timpact") ? _timpact.Value : int.Parse(table["timpact"].ToString());
			_cimpact.Value = !table.ContainsKey("cimpact") ? _cimpact.Value : float.Parse(table["cimpact"].ToString());
			_repute.Value = !table.ContainsKey("repute") ? _repute.Value : float.Parse(table["repute"].ToString());
			_physic.Value = !table.ContainsKey("physic") ? _physic.Value : float.Parse(table["physic"].ToString());
			_wisdom.Value = !table.ContainsKey("wisdom") ? _wisdom.Value : float.Parse(table["wisdom"].ToString());
			_search.Value = !table.ContainsKey("search") ? _search.Value : float.Parse(table["search"].ToString());
			_train.Value = !table.ContainsKey("train") ? _train.Value : float.Parse(table["train"].ToString());
			_power.Value = !table.ContainsKey("power") ? _power.Value : float.Parse(table["power"].ToString());

			// A missing key yields null from the Hashtable indexer, so that sub-info receives null
			// and applies its own fallback.
			_member_info.Init(table["member"] as Hashtable);
			_figure_info.Init(table["figure"] as Hashtable);
			_social_info.Init(table["social"] as Hashtable);
			_tech_info.Init(table["tech"] as Hashtable);
			_goods_info.Init(table["goods"] as Hashtable);
			_alloc_info.Init(table["alloc"] as Hashtable);
			_beast_info.Init(table["beast"] as Hashtable);
			_fight_info.Init(table["fight"] as Hashtable);
			_policy_info.Init(table["policy"] as Hashtable);
			_temp_info.Init(table["temp"] as Hashtable);
			_record_info.Init(table["record"] as Hashtable);

			// Power and impact are recomputed after loading so they reflect the restored members,
			// techs and other parts. This replaces the saved power and timpact values.
			CalcPower();  // 计算战斗力
			CalcImpact(); // 计算影响力
		}

		/// <summary>
		/// Writes the same keys that Init(Hashtable) reads, with each sub-info's packed table
		/// nested under its own key.
		/// </summary>
		public override Hashtable Pack()
		{
			return new Hashtable()
			{
				{ "ident", _ident }, { "godf", _godf.Value }, { "name", _name.Value },
				{ "fortune", _fortune.Value }, { "timpact", _timpact.Value }, { "cimpact", _cimpact.Value },
				{ "repute", _repute.Value }, { "physic", _physic.Value }, { "wisdom", _wisdom.Value },
				{ "search", _search.Value }, { "train", _train.Value }, { "power", _power.Value },
				{ "member", _member_info.Pack() }, { "figure", _figure_info.Pack() }, { "social", _social_info.Pack() },
				{ "tech", _tech_info.Pack() }, { "goods", _goods_info.Pack() }, { "alloc", _alloc_info.Pack() },
				{ "beast", _beast_info.Pack() }, { "fight", _fight_info.Pack() }, { "policy", _policy_info.Pack() },
				{ "temp", _temp_info.Pack() }, { "record", _record_info.Pack() }
			};
		}
	}
}
