/*
 * Spends search points to find a new tribe and queues a SearchTribe event with its social id. A
 * level whose guaranteed-find rule is met wins at once; otherwise one level is picked by weight
 * from the levels still allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SearchTribeTrigger : CommonTrigger
	{
		public SearchTribeTrigger(TribeInfo tribe, IEventManager manager) :
		base(tribe, manager)
		{

		}


		protected override void OnWork()
		{
		    if (_tribe_info.GetSearchGrow() == 0)
		        return;

            ConfManager mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            TribeFortune conf = mgr.GetTribeFortune(fortune);
            // Fortune levels with no RandomTribe1s entry never produce a find.
            if (!mgr.RandomTribe1s.ContainsKey(conf.level))
                return;

            SocialInfo info = _tribe_info.SocialInfo;
            float searchtotal = _tribe_info.Search.Value;
            float totalleft = searchtotal - info.UseSearch;
            int cost = conf.goods_search;
            if (totalleft < cost)
                return;

	        int found, total = 0;
	        List<TribeLevel> weights = new List<TribeLevel>();
		    foreach (TribeLevel conf1 in mgr.TribeLevels.Values)
		    {
                found = info.LevelCount(conf1.level);
		        // Guaranteed find: with least_find 10 and 2 tribes already found at this level, a
		        // search total of 30 or more adds a third at once; the first level in TribeLevels
		        // order that passes wins.
		        if ((found + 1) * conf1.least_find <= searchtotal)
		        {
		            SocialData data = info.AddSocial(conf1.level, RandomRepute(conf.level));
                    info.UseSearch += cost;
                    EventInfo eventinfo = _event_manager.AllocEvent();
                    eventinfo._name = "SearchTribe";
                    eventinfo._args["id"] = data.ID;
                    _event_manager.AppendEvent(eventinfo);
                    return;
                }
               
                // A level joins the weighted pool when its found count times most_find is within
                // the search total, so a level with no finds yet qualifies whenever the total is
                // not negative.
                if (found * conf1.most_find <= searchtotal)
                {
                    weights.Add(conf1);
		            total += conf1.weight;
                }
            }
	        if (total == 0)
	            return;

            // Weighted pick: weights 3 and 5 give a total of 8; a roll of 4 skips the first (4 >=
            // 3, leaving 1) and picks the second.
            int count = mgr.Random(0, total);
	        foreach (TribeLevel conf1 in weights)
            {
		        if (count < conf1.weight)
		        {
		            SocialData data = info.AddSocial(conf1.level, RandomRepute(conf.level));
                    info.UseSearch += cost;
                    EventInfo eventinfo = _event_manager.AllocEvent();
		            eventinfo._name = "SearchTribe";
		            eventinfo._args["id"] = data.ID;
                    _event_manager.AppendEvent(eventinfo);
                    return;
		        }

				count -= conf1.weight;
            }
        
        }


		/// <summary>
		/// Returns a repute drawn from the RandomTribe1 config's range, or 0 when GetRandomTribe1
		/// gives no config.
		/// </summary>
		private int RandomRepute(int fortune)
		{
			RandomTribe1 conf = GetRandomTribe1();
			if (conf == null)
				return 0;

            ConfManager mgr = ConfManager.Instance;
			return mgr.Random(conf.down_repute, conf.up_repute + 1);
		}
	}
}
