/*
 * Asks the player whether to join a fight between two social tribes on the defender's side.
 * Agreeing adds a third pack from the parameterless PackData and plays the fight in the battle
 * control. All three packs are settled only when OnSettleClick runs from the battle's callback.
 * Refusing resolves the fight at once between the two tribes alone, adjusts their counts from each
 * pack's Loss and Gain, and shows the outcome in the notice control. Both choices move relations
 * by the back's relation value: down for the attacker and up for the defender.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;
		using System.Collections.Generic;

		public class SocialFightRHandler:SocialBattleRHandler {

				public SocialFightRHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, BattleControl battle_control, AllocControl alloc_control):base (tribe, control, manager, notice_control, battle_control, alloc_control)
				{
						_popup_info = ConfManager.Instance.PopupInfos["SocialFightR"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						int attack_id = int.Parse (info._args ["attack_id"].ToString ()), defense_id = int.Parse (info._args ["defense_id"].ToString ());
						var attack_data = _tribe_info.SocialInfo.GetSocial (attack_id); var defense_data = _tribe_info.SocialInfo.GetSocial (defense_id);
						var attack_level = ConfManager.Instance.GetTribeLevel (attack_data.Count).name; var defense_level = ConfManager.Instance.GetTribeLevel (defense_data.Count).name;
						// Counts are shown beside each name, and defense_data.Name is passed again
						// as {6}.
						_popup_control.SetContent (string.Format (_popup_info.content, attack_level, attack_data.Name, attack_data.Count, defense_level, defense_data.Name, defense_data.Count, defense_data.Name))
								.AddButton (_popup_info.first, () => OnAgreeClick (1, attack_data, defense_data))
								.AddButton (_popup_info.second, () => OnRefuseClick (2, attack_data, defense_data))
								.FinishShow ();
						_tribe_info.AppendRecord (string.Format (_popup_info.record, attack_level, attack_data.Name, defense_level, defense_data.Name, defense_data.Name, _tribe_info.Name.Value), true);
				}

				private void OnAgreeClick (int handle, SocialData attack_data, SocialData defense_data)
				{
						var back_conf = RandomBack (handle);
						if (back_conf == null) {
								OnClick ();
								return;
						}
						// The Help stat is added only once a back is drawn, so a null back counts
						// nothing.
						GameControl.Instance.AchievManager.AddStat ((int)AchievStat.Help, 1);
						HandleBack (back_conf);
						// Example: with a relation of 5, the attacker's relation changes by -5 and
						// the defender's by +5.
						attack_data.ChangeRelation (-back_conf.relation);
						defense_data.ChangeRelation (back_conf.relation);
						float fight_ratio = FightRatio ();
						var attack_pack = PackData (attack_data, fight_ratio);
						var defense_pack = PackData (defense_data, fight_ratio);
						var help_pack = PackData ();
						var attack_packs = new List<FightPack> ();
						var defense_packs = new List<FightPack> ();
						attack_packs.Add (attack_pack);
						defense_packs.Add (defense_pack);
						defense_packs.Add (help_pack);
						var calc_conf = _tribe_info.FightInfo.CalcFight (attack_packs, defense_packs);
						// Settlement is deferred to the battle control's callback, so none of the
						// three packs is settled until OnSettleClick runs.
						_battle_control.Show (() => OnSettleClick (back_conf, calc_conf, attack_data, defense_data, attack_pack, defense_pack, help_pack));
						_battle_control.SetAttacks (attack_packs).SetDefenses (defense_packs).StartFight (calc_conf);
				}

				private void OnRefuseClick (int handle, SocialData attack_data, SocialData defense_data)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf);
						attack_data.ChangeRelation (-conf.relation);
						defense_data.ChangeRelation (conf.relation);
						float fight_ratio = FightRatio ();
						var attack_pack = PackData (attack_data, fight_ratio);
						var defense_pack = PackData (defense_data, fight_ratio);
						var attack_packs = new List<FightPack> ();
						var defense_packs = new List<FightPack> ();
						attack_packs.Add (attack_pack);
						defense_packs.Add (defense_pack);
						var calc_conf = _tribe_info.FightInfo.CalcFight (attack_packs, defense_packs);
						// Loss and Gain are read after CalcFight has taken the packs. For example,
						// a Count of 200 with Loss 30 and Gain 10 ends at 180.
						attack_data.Count -= attack_pack.Loss;
						attack_data.Count += attack_pack.Gain;
						defense_data.Count -= defense_pack.Loss;
						defense_data.Count += defense_pack.Gain;
						// Each description gets Loss as {0} and Gain as {1}.
						var attack_desc = string.Format (calc_conf.attack_desc, attack_pack.Loss, attack_pack.Gain);
						var defense_desc = string.Format (calc_conf.defense_desc, defense_pack.Loss, defense_pack.Gain);
						_tribe_info.AppendRecord (string.Format (conf.record1
								, _tribe_info.Name.Value, defense_data.Name, calc_conf.result_desc, attack_data.Name, attack_desc, defense_data.Name, defense_desc), false);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, defense_data.Name)).SetClose (() => OnClick (), 5);
				}

				private void OnSettleClick (SocialBack back_conf, FightCalc calc_conf, SocialData attack_data, SocialData defense_data, FightPack attack_pack, FightPack defense_pack, FightPack help_pack)
				{
						var attack_desc = SettleData (attack_data, attack_pack, calc_conf.attack_desc);
						var defense_desc = SettleData (defense_data, defense_pack, calc_conf.defense_desc);
						// The helper pack is settled through the overload that takes no
						// SocialData, and it uses the defense description.
						var help_desc = SettleData (help_pack, calc_conf.defense_desc);
						_tribe_info.AppendRecord (string.Format (back_conf.record1
								, _tribe_info.Name.Value, defense_data.Name, calc_conf.result_desc, attack_data.Name, attack_desc, defense_data.Name, defense_desc, _tribe_info.Name.Value, help_desc), false);
						// SettleSelf receives the helper pack last, after the record has been
						// written.
						SettleSelf (help_pack);
				}
		}
}
