/*
 * Presents a social tribe's offer to swap assets of one type with the player, either goods or
 * techs. OnHandle parses the tribe id, the type, the supply id and the obtain id, then shows a
 * two-button popup and appends a record; only Goods and Tech produce either one. Agree passes
 * handle 1 and refuse passes handle 2 to RandomBack. Each non-null back is applied with
 * HandleBack, logged through record1 and shown in the notice control, whose callbacks end in the
 * base OnClick.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialSwapHandler:SocialEventHandler {

				private NoticeControl _notice_control;

				public SocialSwapHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control):base (tribe, control, manager)
				{
						_notice_control = notice_control;
						_popup_info = ConfManager.Instance.PopupInfos["SocialSwap"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						var conf = ConfManager.Instance;
						// supply_id and obtain_id index the same table, chosen by swap_type, so
						// both sides of a swap share one asset type.
						int id = int.Parse (info._args ["id"].ToString ()), swap_type = int.Parse (info._args ["swap_type"].ToString ()), supply_id = int.Parse (info._args ["supply_id"].ToString ()), obtain_id = int.Parse (info._args ["obtain_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						var swap_conf = conf.SocialAssets [swap_type];
						var level_name = conf.GetTribeLevel (data.Count).name;
						switch ((AssetType)swap_type) {
						case AssetType.Goods:
								var supply_goods = conf.GoodsItem1s [supply_id];
								var obtain_goods = conf.GoodsItem1s [obtain_id];
								// swap_conf.name is passed twice, as {2} and {4}, once for each
								// side of the swap.
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, swap_conf.name, supply_goods.name, swap_conf.name, obtain_goods.name))
										.AddButton (_popup_info.first, () => OnAgreeClick (1, data, swap_type, supply_id, obtain_id))
										.AddButton (_popup_info.second, () => OnRefuseClick (2, data))
										.FinishShow ();
								// The record puts the player's tribe name in {4}, between the
								// supplied asset and the obtained asset.
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, swap_conf.name, supply_goods.name, _tribe_info.Name.Value, swap_conf.name, obtain_goods.name), true);
								break;
						case AssetType.Tech:
								var supply_tech = conf.FieldTech1s [supply_id];
								var obtain_tech = conf.FieldTech1s [obtain_id];
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, swap_conf.name, supply_tech.name, swap_conf.name, obtain_tech.name))
										.AddButton (_popup_info.first, () => OnAgreeClick (1, data, swap_type, supply_id, obtain_id))
										.AddButton (_popup_info.second, () => OnRefuseClick (2, data))
										.FinishShow ();
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, swap_conf.name, supply_tech.name, _tribe_info.Name.Value, swap_conf.name, obtain_tech.name), true);
								break;
						}
				}

				private void OnAgreeClick (int handle, SocialData data, int swap_type, int supply_id, int obtain_id)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						// Agreeing adds the supply asset to the player's tribe before HandleBack
						// runs. For example, a Tech swap adds supply_id under its configured field
						// with the Swap source.
						switch ((AssetType)swap_type) {
						case AssetType.Goods:
								_tribe_info.GoodsInfo.AddGoods (supply_id, 0f);
								break;
						case AssetType.Tech:
								var tech = ConfManager.Instance.FieldTech1s [supply_id];
								_tribe_info.TechInfo.AddTech (supply_id, tech.field, SourceType.Swap);
								break;
						}
						HandleBack (conf, data);
						_tribe_info.AppendRecord (string.Format (conf.record1, _tribe_info.Name.Value, data.Name), false);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, data.Name)).SetClose (() => OnClick (), 5);
				}

				private void OnRefuseClick (int handle, SocialData data)
				{
						// Refusing adds no asset here; only the back drawn for handle 2 is
						// applied.
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf, data);
						_tribe_info.AppendRecord (string.Format (conf.record1, _tribe_info.Name.Value, data.Name), false);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, data.Name)).SetClose (() => OnClick (), 5);
				}
		}
}
