/*
 * Settles the own tribe's side of a battle with another tribe. SettleSelf chooses the outcome from
 * the tribe's FightPack: losing the whole force ends the stage, and a nonzero gain first shows a
 * notice listing the change and any assets won or lost. HandleAlloc then opens the allocation
 * panel when the net head count changed and closes the event otherwise.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SocialBattleRHandler : SocialEventHandler
	{
        protected NoticeControl _notice_control;
		protected BattleControl _battle_control;
		protected AllocControl _alloc_control;

		public SocialBattleRHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, BattleControl battle_control,
		AllocControl alloc_control) : base(tribe, control, manager)
		{
            _notice_control = notice_control;
			_battle_control = battle_control;
			_alloc_control = alloc_control;
		}


		protected void SettleSelf(FightPack pack)
		{
            // Loss equal to Count means no fighter survives, so the event closes and the stage
            // ends with the Fight ending.
            if (pack.Count == pack.Loss)
            {
                OnClick();
                StageManager.Instance.HandleEnd(EndingType.Fight, -1);
            }
            else if (pack.Gain > 0)
            {
                // The notice's callback and its timed close both lead to HandleAlloc.
                _notice_control.Show(() => HandleAlloc(pack));
                _notice_control.SetContent(HandleGain(pack, true)).SetClose(() => HandleAlloc(pack), 5);
            }
            else if (pack.Gain < 0)
            {
                _notice_control.Show(() => HandleAlloc(pack));
                _notice_control.SetContent(HandleGain(pack, false)).SetClose(() => HandleAlloc(pack), 5);
            }
            else
            {
                HandleAlloc(pack);
            }
        }


		/// <summary>
		/// With contain=false it picks an asset the tribe lacks and adds it (RandomFigure adds
		/// figures itself); with contain=true it picks one the tribe already has and only names it.
		/// Returns the AssetDesc text, or an empty string when nothing fits or the type has no
		/// case.
		/// </summary>
		private string HandleAsset(FightGain conf, bool contain)
		{
			ConfManager mgr = ConfManager.Instance;
			SocialAsset asset = mgr.SocialAssets[conf.type];
			switch ((AssetType)conf.type)
			{
			case AssetType.Goods:
			    GoodsItem item = RandomGoods(contain);
			    if (item == null)
			        return string.Empty;

			    if (!contain)
					_tribe_info.GoodsInfo.AddGoods(item.id, 0);
				return string.Format(mgr.ShowInfos["AssetDesc"], asset.name, item.name);
			case AssetType.Tech:
				FieldTech tech = RandomTech(contain);
				if (tech == null)
					return string.Empty;
				
				if (!contain)
					_tribe_info.TechInfo.AddTech(tech.id, tech.field, SourceType.Snatch);
				return string.Format(mgr.ShowInfos["AssetDesc"], asset.name, tech.name);
			case AssetType.Figure:
				FigureData figure = RandomFigure(contain);
				if (figure == null)
					return string.Empty;
				return string.Format(mgr.ShowInfos["AssetDesc"], asset.name, figure.Name);
			}
			return string.Empty;
		}


		/// <summary>
		/// flag=true is a win: after the gain line, each FightGain of the fortune level whose roll
		/// falls below win_rate adds a newly gained asset. flag=false uses fail_rate and names
		/// assets the tribe already owns. With win_rate 30, a roll below 30 grants the asset.
		/// </summary>
		private string HandleGain(FightPack pack, bool flag)
		{
			StringBuilder builder = new StringBuilder();
			ConfManager mgr = ConfManager.Instance;
			int fortune = _tribe_info.Fortune.Value;
			int level = mgr.GetTribeFortune(fortune).level;
			if (flag)
			{
				builder.Append(string.Format(mgr.ShowInfos["FightGain1"], pack.Gain));
				if (!mgr.FightGains.ContainsKey(level))
					return builder.ToString();
				foreach (FightGain conf in mgr.FightGains[level])
				{
					if (mgr.Random(0, 100) >= conf.win_rate)
						continue;

					builder.Append("\n");
					builder.Append(HandleAsset(conf, !flag));
				}
			}
			else
			{
				builder.Append(string.Format(mgr.ShowInfos["FightGain2"], -pack.Gain));
				if (!mgr.FightGains.ContainsKey(level))
					return builder.ToString();
				foreach (FightGain conf in mgr.FightGains[level])
				{
					if (mgr.Random(0, 100) >= conf.fail_rate)
						continue;

					builder.Append("\n");
					builder.Append(HandleAsset(conf, !flag));
				}
			}
			return builder.ToString();
		}


        private void HandleAlloc(FightPack pack)
        {
            // The net change is Gain minus Loss; with Loss 3 and Gain 3 it is 0, so the event
            // closes without the allocation panel.
            int total = -pack.Loss + pack.Gain;
            if (total != 0)
            {
                _alloc_control.Show(OnClick);
                _alloc_control.HideClose();
            }
            else
            {
                OnClick();
            }
        }

    }
}
