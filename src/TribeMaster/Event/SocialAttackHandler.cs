/*
 * Handles a raid by another tribe. A popup offers to fight alone (handle 1) or to call for help
 * (handle 2). Either choice rolls an outcome with RandomBack and builds fight packs for the
 * attacker and for this tribe. When calling for help, a tribe found by RandomHelper may join the
 * defending side. FightInfo.CalcFight settles the result before the battle view opens, and the
 * view plays it through StartFight. The view's callback then runs the matching OnSettleClick
 * overload, which writes the record and applies this tribe's pack through SettleSelf.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialAttackHandler : SocialBattleRHandler
    {
        public SocialAttackHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control,
            BattleControl battle_control, AllocControl alloc_control)
            : base(tribe, control, manager, notice_control, battle_control, alloc_control)
        {
            _popup_info = ConfManager.Instance.PopupInfos["SocialAttack"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The attacking tribe's ID arrives under "attack_id", the same key the fight trigger
            // writes.
            int id = int.Parse(info._args["attack_id"].ToString());
            SocialData attack_data = _tribe_info.SocialInfo.GetSocial(id);
            string level_name = ConfManager.Instance.GetTribeLevel(attack_data.Count).name;
            _popup_control.SetContent(string.Format(_popup_info.content, level_name, attack_data.Name, attack_data.Count))
                .AddButton(_popup_info.first, delegate
                {
                    OnSelfClick(1, attack_data);
                })
                .AddButton(_popup_info.second, delegate
                {
                    OnCallClick(2, attack_data);
                })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, level_name, attack_data.Name, _tribe_info.Name.Value), true);
        }

        void OnSelfClick(int handle, SocialData attack_data)
        {
            SocialBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf, attack_data);
            // One value from FightRatio scales the attacker's pack. In OnCallClick the same value
            // also scales the helper's pack.
            float ratio = FightRatio();
            FightPack attack_pack = PackData(attack_data, ratio);
            FightPack defense_pack = PackData();
            List<FightPack> attacks = new List<FightPack>();
            List<FightPack> defenses = new List<FightPack>();
            attacks.Add(attack_pack);
            defenses.Add(defense_pack);

            // The outcome is computed here, before anything is shown, so the battle view only
            // plays out calc_conf.
            FightCalc calc_conf = _tribe_info.FightInfo.CalcFight(attacks, defenses);

            _battle_control.Show(delegate
            {
                OnSettleClick(back_conf, calc_conf, attack_data, attack_pack, defense_pack);
            });
            _battle_control.SetAttacks(attacks).SetDefenses(defenses).StartFight(calc_conf);
        }

        void OnCallClick(int handle, SocialData attack_data)
        {
            SocialBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf, attack_data);
            // RandomHelper may already have raised the helper's repute and changed its relation
            // before the fight is computed. A null result means this tribe defends alone.
            SocialData help_data = RandomHelper(attack_data);
            List<FightPack> attacks = new List<FightPack>();
            List<FightPack> defenses = new List<FightPack>();
            float ratio = FightRatio();
            FightPack attack_pack = PackData(attack_data, ratio);
            FightPack defense_pack = PackData();
            attacks.Add(attack_pack);
            defenses.Add(defense_pack);
            FightPack help_pack = null;
            if (help_data != null)
            {
                help_pack = PackData(help_data, ratio);
                // The helper is added after this tribe's own pack, so the home pack stays first in
                // defenses.
                defenses.Add(help_pack);
            }
            FightCalc calc_conf = _tribe_info.FightInfo.CalcFight(attacks, defenses);

            _battle_control.Show(delegate
            {
                OnSettleClick(back_conf, calc_conf, attack_data, help_data, attack_pack, defense_pack, help_pack);
            });
            // SetHelper receives help_data even when it is null, which is the no-helper case.
            _battle_control.SetHelper(help_data).SetAttacks(attacks).SetDefenses(defenses).StartFight(calc_conf);

        }

        void OnSettleClick(SocialBack back_conf, FightCalc calc_conf, SocialData attack_data, FightPack attack_pack, FightPack defense_pack)
        {
            // The attacker's line takes Loss and Gain straight from its pack, while the defending
            // line is built by SettleData.
            string attack_settle = string.Format(calc_conf.attack_desc, attack_pack.Loss, attack_pack.Gain);
            string defense_settle = SettleData(defense_pack, calc_conf.defense_desc);
            _tribe_info.AppendRecord(string.Format(back_conf.record1, calc_conf.result_desc,
                attack_data.Name, attack_settle, _tribe_info.Name.Value, defense_settle), false);
            // defense_pack is applied to this tribe only when the battle view's callback fires,
            // and only after the record is written.
            SettleSelf(defense_pack);
        }

        void OnSettleClick(SocialBack back_conf, FightCalc calc_conf, SocialData attack_data, SocialData help_data, FightPack attack_pack, FightPack defense_pack, FightPack help_pack)
        {
            string attack_settle = string.Format(calc_conf.attack_desc, attack_pack.Loss, attack_pack.Gain);
            string defense_settle = SettleData(defense_pack, calc_conf.defense_desc);
            string name = _tribe_info.Name.Value;
            // With a helper, record2 is filled with nine arguments that name the helper and its
            // settlement. Without one, record1 gets six arguments starting with this tribe's name.
            // The solo overload's record1 starts with result_desc instead, so each handle's
            // outcome strings must follow their own argument order.
            if (help_data != null)
            {
                string help_settle = SettleData(help_data, help_pack, calc_conf.defense_desc);
                _tribe_info.AppendRecord(string.Format(back_conf.record2, name, help_data.Name,
                    calc_conf.result_desc, attack_data.Name, attack_settle, name, defense_settle, help_data.Name, help_settle), false);
            }
            else
            {
                _tribe_info.AppendRecord(string.Format(back_conf.record1, name,
                    calc_conf.result_desc, attack_data.Name, attack_settle, name, defense_settle), false);
            }
            SettleSelf(defense_pack);
        }

        /// <summary>
        /// Scans tribes in dictionary order and returns the first one that qualifies. It must not
        /// be the attacker, must have nonzero Status, must get a help row from RandomHelp for its
        /// Relation, and must be at least other_limit levels above the attacker. That tribe's
        /// repute and relation are changed right away. The help table's ID comes from the
        /// SocialItems entry keyed by this popup's key.
        /// </summary>
        SocialData RandomHelper(SocialData attack_data)
        {
            ConfManager conf_manager = ConfManager.Instance;
            int help_id = conf_manager.SocialItems[_popup_info.key].id;
            if (!conf_manager.SocialHelps.ContainsKey(help_id))
            {
                return null;
            }
            int attack_level = conf_manager.GetTribeLevel(attack_data.Count).level;
            SocialHelp help_conf;
            foreach (var social_item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (social_item == attack_data || social_item.Status == 0)
                {
                    continue;
                }
                help_conf = RandomHelp(help_id, social_item.Relation);
                if (help_conf == null)
                {
                    continue;
                }
                // For example, an attacker at level 3 with other_limit 1 needs a helper at level 4
                // or higher, while a negative other_limit admits weaker tribes.
                if (conf_manager.GetTribeLevel(social_item.Count).level - attack_level < help_conf.other_limit)
                {
                    continue;
                }
                social_item.Repute += help_conf.repute;
                social_item.ChangeRelation(help_conf.relation);
                return social_item;
            }
            return null;
        }

    }
}
