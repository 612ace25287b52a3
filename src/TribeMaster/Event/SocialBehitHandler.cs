/*
 * Shows a one-choice popup about a social tribe and a BehitItems entry, and appends a record as
 * soon as the event is handled. Both the button and the close callback run OnClick with handle 1.
 * On a non-null back the tribe's Count drops by the event count, and no extra record line is
 * written.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialBehitHandler:SocialEventHandler {

				public SocialBehitHandler (TribeInfo tribe, PopupControl control, IEventManager manager):base (tribe, control, manager)
				{
						_popup_info = ConfManager.Instance.PopupInfos["SocialBehit"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						int id = int.Parse (info._args ["id"].ToString ()), count = int.Parse (info._args ["count"].ToString ()), hit_id = int.Parse (info._args ["hit_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						var behititem = ConfManager.Instance.BehitItems [hit_id];
						// The level name comes from Count before OnClick subtracts, so the popup
						// and the record show the level before the drop.
						var level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;
						_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, behititem.name, count))
								.AddButton (_popup_info.first, () => OnClick (1, data, count))
								.SetClose (() => OnClick (1, data, count), 5)
								.FinishShow ();
						_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, behititem.name, count), true);
				}

				private void OnClick (int handle, SocialData data, int count)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf);
						data.Count -= count;
						OnClick ();
				}
		}
}
