/*
 * Presents a social tribe's request for one of the player's assets, either a goods item or a tech,
 * and lets the player agree or refuse. OnHandle parses the tribe id, asset type and asset id,
 * looks up the name table for that type, and builds the popup and record text. Agree passes handle
 * 1 and refuse passes handle 2 to RandomBack. On a non-null back, both paths run HandleBack with
 * the tribe, append record1 and show the notice control, whose callbacks end in the base OnClick.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialExsortHandler:SocialEventHandler {

				private NoticeControl _notice_control;

				public SocialExsortHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control):base (tribe, control, manager)
				{
						_notice_control = notice_control;
						_popup_info = ConfManager.Instance.PopupInfos["SocialExsort"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						var conf = ConfManager.Instance;
						int id = int.Parse (info._args ["id"].ToString ()), export_type = int.Parse (info._args ["export_type"].ToString ()), export_id = int.Parse (info._args ["export_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						// SocialAssets is indexed with the raw type before the switch, so this
						// lookup runs even for a type the switch does not handle.
						var exsort_conf = conf.SocialAssets [export_type];
						var level_name = conf.GetTribeLevel (data.Count).name;
						// Only Goods and Tech are handled here; any other type shows no popup and
						// appends no record.
						switch ((AssetType)export_type) {
						case AssetType.Goods:
								var goods = conf.GoodsItem1s [export_id];
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, exsort_conf.name, goods.name))
										.AddButton (_popup_info.first, () => OnAgreeClick (1, data, export_type, export_id))
										.AddButton (_popup_info.second, () => OnRefuseClick (2, data))
										.FinishShow ();
								// The record template takes five values, with the player's tribe
								// name placed between the requester and the asset.
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, exsort_conf.name, goods.name), true);
								break;
						case AssetType.Tech:
								var tech = conf.FieldTech1s [export_id];
								_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, exsort_conf.name, tech.name))
										.AddButton (_popup_info.first, () => OnAgreeClick (1, data, export_type, export_id))
										.AddButton (_popup_info.second, () => OnRefuseClick (2, data))
										.FinishShow ();
								_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, _tribe_info.Name.Value, exsort_conf.name, tech.name), true);
								break;
						}
				}

				private void OnAgreeClick (int handle, SocialData data, int export_type, int export_id)
				{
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

				private void OnRefuseClick (int handle, SocialData data)
				{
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
