/*
 * Base trigger: start, work and stop do nothing and OnCheck returns true, so a subclass overrides
 * OnWork to allocate, name and append an event. Its protected pickers choose config rows by
 * weight, most of them keyed by the tribe's fortune level. The goods and beast pickers first drop
 * kinds with nothing left to give. GetRandomFigure1, GetRandomFigure2 and GetRandomFigure3 repeat
 * CommonHandler's versions line for line.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class CommonTrigger : EventTrigger
    {
        public CommonTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnWork()
        {
        }

        protected override void OnStop()
        {
        }

        /// <summary>
        /// None of the triggers here override this, so their conditions live in OnWork.
        /// </summary>
        protected override bool OnCheck()
        {
            return true;
        }

        /// <summary>
        /// Picks a goods kind among those for the fortune level that have weight and at least one
        /// goods item the tribe does not hold yet. With social set, that item must also have social
        /// above zero. Returns null when no kind qualifies.
        /// </summary>
        protected RandomGoods GetRandomGoods(bool social)
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if(!conf_mgr.RandomGoodss.ContainsKey(fortune_level))
            {
                return null;
            }
            int weights = 0;
            GoodsInfo goods_info = _tribe_info.GoodsInfo;
            List<RandomGoods> list = new List<RandomGoods>();
            foreach(RandomGoods item in conf_mgr.RandomGoodss[fortune_level])
            {
                if (!conf_mgr.GoodsItem2s.ContainsKey(item.type))
                {
                    continue;
                }
                // Zero-weight rows are skipped before the item scan, so they never enter the list.
                if(item.weight == 0)
                {
                    continue;
                }
                // Only a kind with an unowned item of its own qualifies.
                foreach (GoodsItem goods in conf_mgr.GoodsItem2s[item.type])
                {
                    if(!goods_info.IsExist(goods.id))
                    {
                        // Equivalent to !social || goods.social > 0. The break adds each kind at
                        // most once, however many of its items qualify.
                        if(!social || (social && goods.social > 0))
                        {
                            list.Add(item);
                            weights += item.weight;
                            break;
                        }
                    }
                }
            }
            if(weights == 0)
            {
                return null;
            }
            // E.g. kinds weighted 10 and 30 give a draw under 40; a draw of 25 passes the first
            // (25 ≥ 10, leaving 15) and returns the second.
            int num = conf_mgr.Random(0, weights);
            foreach(RandomGoods item in list)
            {
                if(num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Sums the weights of all rows for the fortune level, without the filtering the goods and
        /// beast pickers apply. It then walks them with one draw below that sum.
        /// </summary>
        protected RandomTribe1 GetRandomTribe1()
        {
            int weights = 0;
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            foreach (RandomTribe1 item in conf_mgr.RandomTribe1s[fortune_level])
            {
                weights += item.weight;
            }
            int num = conf_mgr.Random(0, weights);
            foreach (RandomTribe1 item in conf_mgr.RandomTribe1s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Same as CommonHandler.GetRandomFigure1: one draw below the sum of all rows' weights, and
        /// null on a zero sum.
        /// </summary>
        protected RandomFigure1 GetRandomFigure1()
        {
            int weights = 0;
            ConfManager conf_mgr = ConfManager.Instance;
            foreach (RandomFigure1 item in conf_mgr.RandomFigure1s)
            {
                weights += item.weight;
            }
            if (weights == 0)
            {
                return null;
            }
            int num = conf_mgr.Random(0, weights);
            foreach (RandomFigure1 item in conf_mgr.RandomFigure1s)
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Draws from 0 to 100 rather than up to the weight sum, so rows summing under 100 leave a
        /// chance of null. Also returns null when the fortune level has no rows.
        /// </summary>
        protected RandomFigure2 GetRandomFigure2()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomFigure2s.ContainsKey(fortune_level))
            {
                return null;
            }
            int num = conf_mgr.Random(0, 100);
            foreach (RandomFigure2 item in conf_mgr.RandomFigure2s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Same scheme as GetRandomFigure2, over RandomFigure3s.
        /// </summary>
        protected RandomFigure3 GetRandomFigure3()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomFigure3s.ContainsKey(fortune_level))
            {
                return null;
            }
            int num = conf_mgr.Random(0, 100);
            foreach (RandomFigure3 item in conf_mgr.RandomFigure3s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Same scheme as GetRandomFigure2, over RandomPeople1s.
        /// </summary>
        protected RandomPeople1 GetRandomPeople1()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomPeople1s.ContainsKey(fortune_level))
            {
                return null;
            }
            int num = conf_mgr.Random(0, 100);
            foreach (RandomPeople1 item in conf_mgr.RandomPeople1s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetRandomGoods without the social test: a kind qualifies when it has weight and
        /// one of its BeastItem2s ids has not yet occurred in BeastInfo. BeastComeTrigger relies on
        /// this to find an unseen id in the returned kind.
        /// </summary>
        protected RandomBeast GetRandomBeast()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomBeasts.ContainsKey(fortune_level))
            {
                return null;
            }
            int weights = 0;
            BeastInfo beast_info = _tribe_info.BeastInfo;
            List<RandomBeast> list = new List<RandomBeast>();
            foreach (RandomBeast item in conf_mgr.RandomBeasts[fortune_level])
            {
                if (!conf_mgr.BeastItem2s.ContainsKey(item.kind))
                {
                    continue;
                }
                if (item.weight == 0)
                {
                    continue;
                }
                foreach (BeastItem beast in conf_mgr.BeastItem2s[item.kind])
                {
                    if (!beast_info.IsOccur(beast.id))
                    {
                        list.Add(item);
                        weights += item.weight;
                        // Stops at the first unseen beast, so a kind enters the list only once.
                        break;
                    }
                }
            }
            if (weights == 0)
            {
                return null;
            }
            // Only qualifying kinds share the draw, so a kind whose beasts have all occurred
            // cannot be chosen.
            int num = conf_mgr.Random(0, weights);
            foreach (RandomBeast item in list)
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }
    }
}
