/*
 * Presents a social tribe's gift of a goods item or a tech to the player's tribe. OnHandle reads
 * the tribe id, asset type and asset id, shows a single-button popup and appends a record; only
 * Goods and Tech produce either one. The button runs OnClick with handle 1. OnClick adds the asset
 * to the tribe, applies HandleBack with the giver and shows the back's popup in the notice
 * control.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialGiveHandler:SocialEventHandler {

				private NoticeControl _notice_control;

				public SocialGiveHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control):base (tribe, control, manager)
				{
						_notice_control = notice_control;
						_popup_info = ConfManager.Instance.PopupInfos["SocialGive"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						var conf = ConfManager.Instance;
						int id = int.Parse (info._args ["id"].ToString ()), give_type = int.Parse (info._args ["give_type"].ToString ()), give_id = int.Parse (info._args ["give_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						var give_conf = conf.SocialAssets [give_type];
						var level_name = conf.GetTribeLevel (data.Count).name;
						switch ((AssetType)give_type) {
						case AssetType.Goods:
								var goods = conf.GoodsItem1s [give_id];
								// Only a button is added here; there is no SetClose call, unlike
								// the other handlers.
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, give_conf.name, goods.name))
										.AddButton (_popup_info.first, () => OnClick (1, data, give_type, give_id))
										.FinishShow ();
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, give_conf.name, goods.name), true);
								break;
						case AssetType.Tech:
								var tech = conf.FieldTech1s [give_id];
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, give_conf.name, tech.name))
										.AddButton (_popup_info.first, () => OnClick (1, data, give_type, give_id))
										.FinishShow ();
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, give_conf.name, tech.name), true);
								break;
						}
				}

				private void OnClick (int handle, SocialData data, int give_type, int give_id)
				{
						var conf = RandomBack (handle);
						// On a null back the gift is not added at all.
						if (conf == null) {
								OnClick ();
								return;
						}
						switch ((AssetType)give_type) {
						case AssetType.Goods:
								_tribe_info.GoodsInfo.AddGoods (give_id, 0f);
								break;
						case AssetType.Tech:
								// A tech is added under the field stored in its FieldTech1s entry
								// and is tagged with the Give source.
								var tech = ConfManager.Instance.FieldTech1s [give_id];
								_tribe_info.TechInfo.AddTech (give_id, tech.field, SourceType.Give);
								break;
						}
						// The asset is added before HandleBack, and no record1 line is appended on
						// this path.
						HandleBack (conf, data);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, data.Name)).SetClose (() => OnClick (), 5);
				}
		}
}
