/*
 * Supplies the shared rules for the social event triggers: which tribes may take part, rolls
 * against banded rate tables, and random picks of goods, techs, beasts and hit outcomes. CalcEvent
 * and CalcHelp find the first configured band containing a value and roll once against its rate,
 * and HandleData applies the chosen row to a tribe. The goods, tech and beast pickers build a
 * candidate list, draw one entry from it and return -1 when it is empty. RandomBehit and
 * RandomLoss instead walk weighted rows and return null when the roll passes every weight.
 */
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialEventTrigger : CommonTrigger
    {
        int _limit_year;

        public SocialEventTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
            // Until the current year passes this global "MarryAge" value, named tribes from
            // TribeItems are excluded when offen is true.
            _limit_year = ConfManager.Instance.GlobalInfos["MarryAge"];
        }

        /// <summary>
        /// Status 0 rules a tribe out entirely. With active true the tribe must also pass
        /// CanAction, so callers checking a target rather than an actor pass false.
        /// </summary>
        protected bool CanSocial(SocialData data, bool active = true, bool offen = true)
        {
            if (data.Status == 0)
            {
                return false;
            }
            if (active && !data.CanAction())
            {
                return false;
            }
            if (offen)
            {
                int year = _tribe_info.TimeManager.CurrentYear;
                // The year test is inclusive. For example, with a limit of 16, year 16 still
                // excludes the tribe and year 17 admits it.
                if (year <= _limit_year && ConfManager.Instance.TribeItems.ContainsKey(data.Name))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null in three cases: the event's SocialItem has no rate rows, no band contains
        /// value, or the roll fails.
        /// </summary>
        protected SocialCalc CalcEvent(string name, int value)
        {
            ConfManager conf_manager = ConfManager.Instance;
            SocialItem social_conf = conf_manager.SocialItems[name];
            if (!conf_manager.SocialCalcs.ContainsKey(social_conf.id))
            {
                return null;
            }
            foreach (var rate_conf in conf_manager.SocialCalcs[social_conf.id])
            {
                // Bands are tested in table order with both limits inclusive, and only the first
                // band that matches is rolled.
                if (value >= rate_conf.down_limit && value <= rate_conf.up_limit)
                {
                    // If Random returns 0 to 99 here, a rate of 30 succeeds on 30 of 100 rolls,
                    // and a rate of 100 or more always succeeds.
                    if (conf_manager.Random(0, 100) < rate_conf.rate)
                    {
                        return rate_conf;
                    }
                    else
                    {
                        // A failed roll ends the search instead of trying later bands, so
                        // overlapping bands never give a second chance.
                        break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same band search and single roll as CalcEvent, but against the SocialHelps rows
        /// keyed directly by id.
        /// </summary>
        protected SocialHelp CalcHelp(int id, int value)
        {
            ConfManager conf_manager = ConfManager.Instance;
            if (!conf_manager.SocialHelps.ContainsKey(id))
            {
                return null;
            }
            foreach (var help_conf in conf_manager.SocialHelps[id])
            {
                if (value >= help_conf.down_limit && value <= help_conf.up_limit)
                {
                    if (conf_manager.Random(0, 100) < help_conf.rate)
                    {
                        return help_conf;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return null;
        }

        protected void HandleData(SocialData data, SocialCalc conf)
        {
            // Only event rows consume an action through AddAction. Help rows in the overload below
            // change repute and relation but leave actions alone.
            data.AddAction();
            data.Repute += conf.repute;
        }

        protected void HandleData(SocialData data, SocialHelp conf)
        {
            data.Repute += conf.repute;
            data.ChangeRelation(conf.relation);
        }

        /// <summary>
        /// With export, the pick is from goods the tribe owns. Without it, the pick is from social
        /// goods it lacks. Returns -1 when there are none.
        /// </summary>
        protected int RandomGoods(bool export)
        {
            ConfManager conf_manager = ConfManager.Instance;
            List<int> goods_set = new List<int>();
            GoodsInfo goods_info = _tribe_info.GoodsInfo;
            if (export)
            {
                // Only owned goods whose config has social above zero are candidates. Owned IDs
                // missing from GoodsItem1s are skipped.
                var items = conf_manager.GoodsItem1s;
                foreach (var goods_id in goods_info.GoodsSet)
                {
                    if (items.ContainsKey(goods_id) && (items[goods_id].social > 0))
                    {
                        goods_set.Add(goods_id);
                    }
                }
                if(goods_set.Count > 0)
                {
                    return goods_set[conf_manager.Random(0, goods_set.Count)];
                }
                return -1;
            }
            // Without export, every configured good with social above zero that the tribe does not
            // own is a candidate, of any type.
            foreach (var goods_item in conf_manager.GoodsItem1s.Values)
            {
                if (goods_item.social > 0 && !goods_info.IsExist(goods_item.id))
                {
                    goods_set.Add(goods_item.id);
                }
            }
            if (goods_set.Count > 0)
            {
                return goods_set[conf_manager.Random(0, goods_set.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Works like RandomGoods(bool), with candidates further limited to goods whose config type
        /// equals type.
        /// </summary>
        protected int RandomGoods(int type, bool export)
        {
            ConfManager conf_manager = ConfManager.Instance;
            List<int> goods_set = new List<int>();
            GoodsInfo goods_info = _tribe_info.GoodsInfo;
            if (export)
            {
                var items = conf_manager.GoodsItem1s;
                foreach (var goods_id in goods_info.GoodsSet)
                {
                    if (items.ContainsKey(goods_id) && (items[goods_id].social > 0) && (items[goods_id].type == type))
                    {
                        goods_set.Add(goods_id);
                    }
                }
                if (goods_set.Count > 0)
                {
                    return goods_set[conf_manager.Random(0, goods_set.Count)];
                }
                return -1;
            }
            foreach (var goods_item in conf_manager.GoodsItem1s.Values)
            {
                if (goods_item.social > 0 && goods_item.type == type && !goods_info.IsExist(goods_item.id))
                {
                    goods_set.Add(goods_item.id);
                }
            }
            if (goods_set.Count > 0)
            {
                return goods_set[conf_manager.Random(0, goods_set.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Picks a social tech the tribe has when export is true, or lacks otherwise. Returns -1
        /// when the set is empty.
        /// </summary>
        protected int RandomTech(bool export)
        {
            ConfManager conf_manager = ConfManager.Instance;
            List<int> tech_set = new List<int>();
            TechInfo tech_info = _tribe_info.TechInfo;
            if (export)
            {
                var items = conf_manager.FieldTech1s;
                // Owned techs come from TechDict's keys. Those absent from FieldTech1s, or with
                // social zero or below, are skipped.
                foreach (var tech_id in tech_info.TechDict.Keys)
                {
                    if (items.ContainsKey(tech_id) && (items[tech_id].social > 0))
                    {
                        tech_set.Add(tech_id);
                    }
                }
                if (tech_set.Count > 0)
                {
                    return tech_set[conf_manager.Random(0, tech_set.Count)];
                }
                return -1;
            }
            foreach (var tech_item in conf_manager.FieldTech1s.Values)
            {
                if (tech_item.social > 0 && !tech_info.IsExist(tech_item.id))
                {
                    tech_set.Add(tech_item.id);
                }
            }
            if (tech_set.Count > 0)
            {
                return tech_set[conf_manager.Random(0, tech_set.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Works like RandomTech(bool), but only techs whose field equals field are candidates.
        /// </summary>
        protected int RandomTech(int field, bool export)
        {
            ConfManager conf_manager = ConfManager.Instance;
            List<int> tech_set = new List<int>();
            TechInfo tech_info = _tribe_info.TechInfo;
            if (export)
            {
                var items = conf_manager.FieldTech1s;
                foreach (var tech_id in tech_info.TechDict.Keys)
                {
                    if (items.ContainsKey(tech_id) && (items[tech_id].social > 0) && items[tech_id].field == field)
                    {
                        tech_set.Add(tech_id);
                    }
                }
                if (tech_set.Count > 0)
                {
                    return tech_set[conf_manager.Random(0, tech_set.Count)];
                }
                return -1;
            }
            foreach (var tech_item in conf_manager.FieldTech1s.Values)
            {
                if (tech_item.social > 0 && tech_item.field == field
                    && !tech_info.IsExist(tech_item.id))
                {
                    tech_set.Add(tech_item.id);
                }
            }
            if (tech_set.Count > 0)
            {
                return tech_set[conf_manager.Random(0, tech_set.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Picks a beast of the given type from BeastItem2s that IsOccur reports as not yet
        /// occurred. Returns -1 when every beast of that type has occurred.
        /// </summary>
        protected int RandomBeast(int type)
        {
            ConfManager conf_manager = ConfManager.Instance;
            List<int> beast_set = new List<int>();
            BeastInfo beast_info = _tribe_info.BeastInfo;
            foreach (var beast_item in conf_manager.BeastItem2s[type])
            {
                if (!beast_info.IsOccur(beast_item.id))
                {
                    beast_set.Add(beast_item.id);
                }
            }
            if (beast_set.Count > 0)
            {
                return beast_set[conf_manager.Random(0, beast_set.Count)];
            }
            return -1;
        }

        /// <summary>
        /// Makes a weighted pick over BehitItems in enumeration order, subtracting each item's
        /// other_weight from the roll in turn. For example, with weights 50, 30 and 20 and a roll
        /// of 65, the first test fails, 65 - 50 = 15 is below 30, and the second item is returned.
        /// If the weights add up to less than the roll, the result is null.
        /// </summary>
        public BehitItem RandomBehit()
        {
            ConfManager conf_manager = ConfManager.Instance;
            int weight = conf_manager.Random(0, 100);
            foreach (var item in conf_manager.BehitItems.Values)
            {
                if (weight < item.other_weight)
                {
                    return item;
                }
                weight -= item.other_weight;
            }
            return null;
        }

        /// <summary>
        /// Runs the same weighted walk as RandomBehit over the loss rows for the level matching
        /// count. Returns null when that level has no rows or when the roll passes their total
        /// weight.
        /// </summary>
        protected BehitLoss RandomLoss(int count)
        {
            ConfManager conf_manager = ConfManager.Instance;
            int level = conf_manager.GetTribeLevel(count).level;
            if (!conf_manager.BehitLosss.ContainsKey(level))
            {
                return null;
            }
            int weight = conf_manager.Random(0, 100);
            foreach (var item in conf_manager.BehitLosss[level])
            {
                if (weight < item.other_weight)
                {
                    return item;
                }
                weight -= item.other_weight;
            }
            return null;
        }
    }
}
