using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SocialFightHandler : SocialEventHandler
	{
        public SocialFightHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
        base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SocialFight"];
        }


		protected override void OnHandle(EventInfo info)
		{
            base.OnHandle(info);
            int attack_id = int.Parse(info._args["attack_id"].ToString());
            int defense_id = int.Parse(info._args["defense_id"].ToString());

            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(attack_id);
            SocialData defense_data = _tribe_info.SocialInfo.GetSocial(defense_id);
            string attack_level = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
            string defense_level = ConfManager.Instance.GetTribeLevel(defense_data.Count).name;
            _popup_control.SetContent(string.Format(_popup_info.content, attack_level, attack_data.Name,
                defense_level, defense_data.Name))
                .AddButton(_popup_info.first, () => OnClick(1, attack_data, defense_data)).SetClose(() => OnClick(1, attack_data, defense_data), 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, attack_level, attack_data.Name,
                defense_level, defense_data.Name), true);
        }


        private void OnClick(int handle, SocialData attack_data, SocialData defense_data)
        {
            // With no reaction config the fight is skipped and the event just closes.
            SocialBack conf = RandomBack(handle);
            if (conf == null)
            {
                base.OnClick();
                return;
            }

            HandleBack(conf);

            // Both sides use the player's fighter ratio, not ratios of their own.
            float ratio = FightRatio();
            FightPack pack1 = PackData(attack_data, ratio);
            FightPack pack2 = PackData(defense_data, ratio);
            List<FightPack> packs1 = new List<FightPack>();
            List<FightPack> packs2 = new List<FightPack>();
            packs1.Add(pack1);
            packs2.Add(pack2);
            FightCalc calc = _tribe_info.FightInfo.CalcFight(packs1, packs2);

            // Only the two other tribes' counts change; the player's own people stay the same.
            string desc1 = SettleData(attack_data, pack1, calc.attack_desc);
            string desc2 = SettleData(defense_data, pack2, calc.defense_desc);
            _tribe_info.AppendRecord(string.Format(conf.record1, calc.result_desc, attack_data.Name, desc1,
                defense_data.Name, desc2), false);

            base.OnClick();
		}



    }
}
