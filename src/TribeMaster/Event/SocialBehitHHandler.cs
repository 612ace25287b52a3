/*
 * Shows a one-choice popup about a social tribe, an entry from BehitItems and a second tribe given
 * by help_id, then applies the result. OnHandle parses the event arguments, formats the popup and
 * an initial record, and both the button and the close callback run OnClick with handle 1, so the
 * outcome is the same either way. On a non-null back from RandomBack, OnClick applies HandleBack,
 * lowers the first tribe's Count by the event count and logs the helper's and tribe's names.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialBehitHHandler:SocialEventHandler {

				public SocialBehitHHandler (TribeInfo tribe, PopupControl control, IEventManager manager):base (tribe, control, manager)
				{
						_popup_info = ConfManager.Instance.PopupInfos["SocialBehitH"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						// int.Parse throws if any argument's text is not an integer, and this
						// happens before any popup is built.
						int id = int.Parse (info._args ["id"].ToString ()), count = int.Parse (info._args ["count"].ToString ()), hit_id = int.Parse (info._args ["hit_id"].ToString ()), help_id = int.Parse (info._args ["help_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						var behititem = ConfManager.Instance.BehitItems [hit_id];
						var help_data = _tribe_info.SocialInfo.GetSocial (help_id);
						var level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;
						_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, behititem.name, count))
								.AddButton (_popup_info.first, () => OnClick (1, data, help_data, count))
								.SetClose (() => OnClick (1, data, help_data, count), 5)
								.FinishShow ();
						_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, behititem.name, count), true);
				}

				private void OnClick (int handle, SocialData data, SocialData help_data, int count)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf);
						data.Count -= count;
						_tribe_info.AppendRecord (string.Format (conf.record1, help_data.Name, data.Name), false);
						OnClick ();
				}
		}
}
