/*
 * Runs an automatic fight between two social tribes, with a third tribe given by help_id fighting
 * on the defense side. OnHandle shows a one-button popup whose button and close callback both run
 * OnClick with handle 1. OnClick builds one fight pack per tribe using a single shared ratio and
 * lets FightInfo.CalcFight resolve the fight. It then settles each tribe and appends one record.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;
		using System.Collections.Generic;

		public class SocialFightHHandler:SocialEventHandler {

				public SocialFightHHandler (TribeInfo tribe, PopupControl control, IEventManager manager):base (tribe, control, manager)
				{
						_popup_info = ConfManager.Instance.PopupInfos["SocialFightH"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						int attack_id = int.Parse (info._args ["attack_id"].ToString ()), defense_id = int.Parse (info._args ["defense_id"].ToString ()), help_id = int.Parse (info._args ["help_id"].ToString ());

						var attack_data = _tribe_info.SocialInfo.GetSocial (attack_id); var defense_data = _tribe_info.SocialInfo.GetSocial (defense_id); var help_data = _tribe_info.SocialInfo.GetSocial (help_id);
						var attack_level = ConfManager.Instance.GetTribeLevel (attack_data.Count).name; var defense_level = ConfManager.Instance.GetTribeLevel (defense_data.Count).name;
						_popup_control.SetContent (string.Format (_popup_info.content, attack_level, attack_data.Name, defense_level, defense_data.Name))
								.AddButton (_popup_info.first, () => OnClick (1, attack_data, defense_data, help_data))
								.SetClose (() => OnClick (1, attack_data, defense_data, help_data), 5)
								.FinishShow ();
						_tribe_info.AppendRecord (string.Format (_popup_info.record, attack_level, attack_data.Name, defense_level, defense_data.Name), true);
				}

				private void OnClick (int handle, SocialData attack_data, SocialData defense_data, SocialData help_data)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf);
						// One ratio is drawn and used for all three packs, so every side is scaled
						// by the same value.
						float fight_ratio = FightRatio ();
						var attack_pack = PackData (attack_data, fight_ratio);
						var defense_pack = PackData (defense_data, fight_ratio);
						var help_pack = PackData (help_data, fight_ratio);
						var attack_packs = new List<FightPack> ();
						var defense_packs = new List<FightPack> ();
						attack_packs.Add (attack_pack);
						defense_packs.Add (defense_pack);
						// The helper joins the defense list, which gives two defending packs
						// against one attacking pack.
						defense_packs.Add (help_pack);
						var calc_conf = _tribe_info.FightInfo.CalcFight (attack_packs, defense_packs);
						var attack_desc = SettleData (attack_data, attack_pack, calc_conf.attack_desc);
						var defense_desc = SettleData (defense_data, defense_pack, calc_conf.defense_desc);
						// The helper is settled with the defense description because its pack
						// fought on the defense side.
						var help_desc = SettleData (help_data, help_pack, calc_conf.defense_desc);
						// record1 takes nine values: the helper, the defender and the result, then
						// the name and settled description for the attacker, the defender and the
						// helper.
						_tribe_info.AppendRecord (string.Format (conf.record1
								, help_data.Name, defense_data.Name, calc_conf.result_desc, attack_data.Name, attack_desc, defense_data.Name, defense_desc, help_data.Name, help_desc), false);
						OnClick ();
				}
		}
}
