/*
 * Handles a fight between two other tribes. The popup names both sides with their level names.
 * Confirming or letting it close runs handle 1: it draws a reaction, applies its repute and
 * effects, sizes both armies with the own tribe's fight ratio, lets FightInfo calculate the battle
 * and writes each side's result back into its social data.
 */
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
            // With no reaction config for this handle, the event just closes and no fight takes
            // place.
            SocialBack conf = RandomBack(handle);
            if (conf == null)
            {
                base.OnClick();
                return;
            }

            // The reaction has no single target tribe here, so the overload without a relation
            // change is used.
            HandleBack(conf);

            // Both sides use the own tribe's fight ratio, not a ratio of their own.
            float ratio = FightRatio();
            FightPack attack_pack = PackData(attack_data, ratio);
            FightPack defense_pack = PackData(defense_data, ratio);
            List<FightPack> attack_packs = new List<FightPack>();
            List<FightPack> defense_packs = new List<FightPack>();
            attack_packs.Add(attack_pack);
            defense_packs.Add(defense_pack);
            FightCalc calc = _tribe_info.FightInfo.CalcFight(attack_packs, defense_packs);

            // Each side's count drops by its loss and rises by its gain; the record is written
            // before the event closes through base.OnClick.
            string attack_desc = SettleData(attack_data, attack_pack, calc.attack_desc);
            string defense_desc = SettleData(defense_data, defense_pack, calc.defense_desc);
            _tribe_info.AppendRecord(string.Format(conf.record1, calc.result_desc, attack_data.Name, attack_desc,
                defense_data.Name, defense_desc), false);

            base.OnClick();
		}



    }
}
