/*
 * Shared helpers for events that involve other tribes. They draw outcomes from config (reactions,
 * help, goods, tech, figures), apply a reaction's repute, relation and timed effects, and build
 * and settle FightPack values for the own tribe and for other tribes. The fight handler calls
 * RandomBack, HandleBack, PackData, FightInfo.CalcFight and SettleData in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SocialEventHandler : CommonHandler
    {

        public SocialEventHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
			base(tribe, control, manager)
		{

		}


        /// <summary>
        /// Picks a reaction from SocialBacks, keyed by this popup's key and the handle, by
        /// cumulative weight against Random(0, 100): with weights 20, 30 and 50, a roll of 45 skips
        /// the first (45 - 20 = 25) and picks the second. Returns null when a key is missing or
        /// when the roll passes every weight, as can happen if the weights add up to less than 100.
        /// </summary>
        protected SocialBack RandomBack(int handle)
        {
            ConfManager mgr = ConfManager.Instance;
            if (!mgr.SocialBacks.ContainsKey(_popup_info.key))
                return null;

            if (!mgr.SocialBacks[_popup_info.key].ContainsKey(handle))
                return null;

            List<SocialBack> confs = mgr.SocialBacks[_popup_info.key][handle];
            int rand = mgr.Random(0, 100);
            foreach (SocialBack conf in confs)
            {
                if (rand < conf.weight)
                    return conf;
                rand -= conf.weight;
            }

            return null;
        }


        /// <summary>
        /// Only the first help entry whose limits contain value gets a roll against its rate; the
        /// loop stops after it, so later matching entries are never tried. Returns null when id is
        /// absent, no entry matches or the roll fails.
        /// </summary>
        protected SocialHelp RandomHelp(int id, int value)
        {
            ConfManager mgr = ConfManager.Instance;
            if (!mgr.SocialHelps.ContainsKey(id))
                return null;

            List<SocialHelp> confs = mgr.SocialHelps[id];
            foreach (SocialHelp conf in confs)
            {
                if (value < conf.down_limit || value > conf.up_limit)
                    continue;

                if (mgr.Random(0, 100) < conf.rate)
                    return conf;
                break;
            }

            return null;
        }


        /// <summary>
        /// contain=true picks among owned GoodsItem1s entries whose social value is above zero;
        /// contain=false picks among such entries the tribe does not own yet. Returns null when
        /// there is no candidate.
        /// </summary>
        protected GoodsItem RandomGoods(bool contain)
        {
            ConfManager mgr = ConfManager.Instance;
            Dictionary<int, GoodsItem> confs = mgr.GoodsItem1s;
            if (contain)
            {
                List<int> ids = new List<int>();
                foreach (int id in _tribe_info.GoodsInfo.GoodsSet)
                {
                    if (confs.ContainsKey(id))
                    {
                        if (confs[id].social > 0)
						    ids.Add(id);
                    }
                }
                if (ids.Count > 0)
                    return confs[ids[mgr.Random(0, ids.Count)]];
                return null;
            }

            List<int> ids1 = new List<int>();
            GoodsInfo goods = _tribe_info.GoodsInfo;
            foreach (GoodsItem conf in mgr.GoodsItem1s.Values)
            {
                if (conf.social <= 0)
                    continue;

                if (!goods.IsExist(conf.id))
                    ids1.Add(conf.id);
            }
            if (ids1.Count > 0)
                return confs[ids1[mgr.Random(0, ids1.Count)]];
            return null;
        }


        /// <summary>
        /// Same selection as RandomGoods, over FieldTech1s and the tribe's TechDict.
        /// </summary>
        protected FieldTech RandomTech(bool contain)
        {
            ConfManager mgr = ConfManager.Instance;
            Dictionary<int, FieldTech> confs = mgr.FieldTech1s;
            if (contain)
            {
                List<int> ids = new List<int>();
                foreach (int id in _tribe_info.TechInfo.TechDict.Keys)
                {
                    if (confs.ContainsKey(id) && confs[id].social > 0)
                        ids.Add(id);
                }
                if (ids.Count > 0)
                    return confs[ids[mgr.Random(0, ids.Count)]];
                return null;
            }

            List<int> ids1 = new List<int>();
            TechInfo tech = _tribe_info.TechInfo;
            foreach (FieldTech conf in mgr.FieldTech1s.Values)
            {
                if (conf.social <= 0)
                    continue;

                if (!tech.IsExist(conf.id))
                    ids1.Add(conf.id);
            }
            if (ids1.Count > 0)
                return confs[ids1[mgr.Random(0, ids1.Count)]];
            return null;
        }


        /// <summary>
        /// contain=true picks an existing figure of the people kind whose field has a social value; false
        /// creates and adds a new figure from the three random configs.
        /// </summary>
        protected FigureData RandomFigure(bool contain)
        {
            ConfManager mgr = ConfManager.Instance;
            if (contain)
            {
                List<FigureData> figures = new List<FigureData>();
                foreach (FigureData data in _tribe_info.FigureInfo.GetFigures((int)FigureKind.People))
                {
                    if (mgr.FieldItems[data.Fieldt].social > 0)
                        figures.Add(data);
                }

                if (figures.Count > 0)
                    return figures[mgr.Random(0, figures.Count)];
                return null;
            }

            RandomFigure1 conf1 = GetRandomFigure1();
            RandomFigure2 conf2 = GetRandomFigure2();
            RandomFigure3 conf3 = GetRandomFigure3();
            if (conf1 == null || conf2 == null || conf3 == null)
                return null;

            // The birth year is the current year minus the config age, so year 120 with age 25
            // gives 95; the sex is drawn for the adult band and the talent from conf3's range.
            FigureData figure = _tribe_info.FigureInfo.AddFigure(_tribe_info.TimeManager.CurrentYear - conf1.age,
                mgr.RandPeopleSex((int)AgeType.Adult), (int)FigureKind.People, conf2.field, mgr.Random(conf3.down_talent, conf3.up_talent + 1));
            return figure;
        }


		/// <summary>
		/// Changes repute, draws one duration from the config's day range and adds every effect as
		/// a temp entry of that length on effect_field. Returns the days, or 0 for a null config.
		/// </summary>
		protected int HandleBack(SocialBack conf)
        {
			if (conf == null)
				return 0;

            _tribe_info.Repute.Change(conf.repute);
			int day = ConfManager.Instance.Random(conf.down_days, conf.up_days + 1);
			foreach (KeyValuePair<int, float> pair in conf.effects)
				_tribe_info.TempInfo.AddTemp(conf.effect_field, day, pair.Key, pair.Value);
			return day;
        }


		/// <summary>
		/// Same as the overload above, but it also changes the other tribe's relation.
		/// </summary>
		protected int HandleBack(SocialBack conf, SocialData data)
        {
			if (conf == null)
				return 0;
            
            _tribe_info.Repute.Change(conf.repute);
            data.ChangeRelation(conf.relation);
			int day = ConfManager.Instance.Random(conf.down_days, conf.up_days + 1);
			foreach (KeyValuePair<int, float> pair in conf.effects)
				_tribe_info.TempInfo.AddTemp(conf.effect_field, day, pair.Key, pair.Value);
			return day;
        }


		/// <summary>
		/// The share of the tribe that fights, computed as a float: 20 fighters out of 80 give
		/// 0.25.
		/// </summary>
		protected float FightRatio()
		{
			float temp = _tribe_info.FightCount;
			return temp / _tribe_info.TotalCount;
		}


		/// <summary>
		/// Applies the own tribe's net change only if some fighters survive. With Loss 5 and Gain 2
		/// the net is -3, so RandReduce is asked to remove three members, with 0 and the AgeLimit
		/// global as its range arguments, and allocation is reset. A positive net goes to
		/// HandlePeople. The text gets Loss as {0} and Gain as {1}.
		/// </summary>
		protected string SettleData(FightPack pack, string desc)
		{
		    if (pack.Count > pack.Loss)
		    {
		        int total = -pack.Loss + pack.Gain;
		        if (total > 0)
		            HandlePeople(total);
				else if (total < 0)
				{
					int limit = ConfManager.Instance.GlobalInfos["AgeLimit"];
					_tribe_info.MemberInfo.RandReduce(0, limit, -total);
					_tribe_info.AllocInfo.ResetAlloc();
				}

		    }
			return string.Format(desc, pack.Loss, pack.Gain);
		}


		/// <summary>
		/// Another tribe's count is changed directly by its loss and gain, with no survival check.
		/// </summary>
		protected string SettleData(SocialData data, FightPack pack, string desc)
		{
		    data.Count -= pack.Loss;
		    data.Count += pack.Gain;
			return string.Format(desc, pack.Loss, pack.Gain);
		}


		/// <summary>
		/// The own tribe's pack uses id 0, then the non-fighting count, the fighting count and the
		/// tribe's power value.
		/// </summary>
		protected FightPack PackData()
		{
			int fight_count = _tribe_info.FightCount;
			int total_count = _tribe_info.TotalCount;
			FightPack pack = new FightPack(0, total_count - fight_count, fight_count, _tribe_info.Power.Intv);
			return pack;
		}


		protected FightPack PackData(SocialData data)
		{
			return PackData (data, FightRatio ());
		}


		/// <summary>
		/// The fighting share is truncated: Count 50 at ratio 0.25 gives 12, so the pack gets 38
		/// and then 12 in both of its last two arguments.
		/// </summary>
		protected FightPack PackData(SocialData data, float ratio)
		{
		    int count = (int)(data.Count * ratio);
		    FightPack pack = new FightPack(data.ID, data.Count - count, count, count);
			return pack;
		}



    }
}
