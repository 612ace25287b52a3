/*
 * Spends search points to find one goods item the tribe does not yet own and queues a SearchGoods
 * event with its id. The cost comes from the tribe's fortune config, the item type from
 * GetRandomGoods, and the item is drawn at random from the unowned items of that type.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class SearchGoodsTrigger : CommonTrigger
	{
		public SearchGoodsTrigger(TribeInfo tribe, IEventManager manager) : 
		base (tribe, manager)
		{

		}


		protected override void OnWork()
		{
		    if (_tribe_info.GetSearchGrow() == 0)
		        return;

			ConfManager mgr = ConfManager.Instance;
			int fortune = _tribe_info.Fortune.Value;
			TribeFortune conf = mgr.GetTribeFortune(fortune);
			GoodsInfo goods = _tribe_info.GoodsInfo;
            int cost = conf.goods_search;
            // Only search not yet used has to cover the cost: with Search 30, UseSearch 20 and
            // cost 15, just 10 remains, so nothing is found.
            float total = _tribe_info.Search.Value - goods.UseSearch;
            if (total < cost)
                return;

	        RandomGoods random_goods = GetRandomGoods(false);
	        if (random_goods == null)
	            return;

            List<GoodsItem> confs = new List<GoodsItem>();
			foreach(GoodsItem item in mgr.GoodsItem2s[random_goods.type])
            {
				if (!goods.IsExist(item.id))
					confs.Add(item);
            }
            // If every item of the chosen type is already owned, nothing is added and no event is
            // queued.
            if (confs.Count == 0)
                return;

            GoodsItem goods_conf = confs[mgr.Random(0, confs.Count)];
            goods.AddGoods(goods_conf.id, cost);

            EventInfo info = _event_manager.AllocEvent();
            info._name = "SearchGoods";
            info._args["id"] = goods_conf.id;
            _event_manager.AppendEvent(info);

			// Types 1 and 2 count toward the Goods1 and Goods2 achievement stats; any other
			// type adds no stat.
			switch (goods_conf.type)
			{
			case 1:
				GameControl.Instance.AchievManager.AddStat((int)AchievStat.Goods1, 1);
				break;
			case 2:
				GameControl.Instance.AchievManager.AddStat((int)AchievStat.Goods2, 1);
				break;
			}
        }



	}
}
