/*
 * Asks the player to agree or refuse in a two-button popup about a social tribe and a BehitItems
 * entry. Agree uses handle 1 and refuse uses handle 2, and each draws its own back from
 * RandomBack. On a non-null back, both choices apply HandleBack with the tribe, lower its Count by
 * the event count, append record1 and open the notice control. The notice's show and close
 * callbacks both lead to the base OnClick.
 */
namespace TribeMaster.Event {

		using Data;
		using Conf;

		using UnityEngine;

		public class SocialBehitRHandler:SocialEventHandler {

				/// <summary>
				/// A second UI surface, used after a choice to show the back's popup text.
				/// </summary>
				private NoticeControl _notice_control;

				public SocialBehitRHandler (TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control):base (tribe, control, manager)
				{
						_notice_control = notice_control;
						_popup_info = ConfManager.Instance.PopupInfos["SocialBehitR"];
				}

				protected override void OnHandle (EventInfo info)
				{
						base.OnHandle (info);
						int id = int.Parse (info._args ["id"].ToString ()), count = int.Parse (info._args ["count"].ToString ()), hit_id = int.Parse (info._args ["hit_id"].ToString ());
						var data = _tribe_info.SocialInfo.GetSocial (id);
						var behititem = ConfManager.Instance.BehitItems [hit_id];
						var level_name = ConfManager.Instance.GetTribeLevel (data.Count).name;
						// data.Name is passed twice, as {1} and {4}, so the template can name the
						// tribe in two places.
						_popup_control.SetContent (string.Format (_popup_info.content, level_name, data.Name, behititem.name, count, data.Name))
								.AddButton (_popup_info.first, () => OnAgreeClick (1, data, count))
								.AddButton (_popup_info.second, () => OnRefuseClick (2, data, count))
								.FinishShow ();
						// The player's tribe name goes in as {5}, after the same five values the
						// popup uses.
						_tribe_info.AppendRecord (string.Format (_popup_info.record, level_name, data.Name, behititem.name, count, data.Name, _tribe_info.Name.Value), true);
				}

				private void OnAgreeClick (int handle, SocialData data, int count)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf, data);
						data.Count -= count;
						// Only the agree path raises the Help achievement stat.
						GameControl.Instance.AchievManager.AddStat ((int)AchievStat.Help, 1);
						_tribe_info.AppendRecord (string.Format (conf.record1, _tribe_info.Name.Value, data.Name), false);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, data.Name)).SetClose (() => OnClick (), 5);
				}

				private void OnRefuseClick (int handle, SocialData data, int count)
				{
						var conf = RandomBack (handle);
						if (conf == null) {
								OnClick ();
								return;
						}
						HandleBack (conf, data);
						data.Count -= count;
						_tribe_info.AppendRecord (string.Format (conf.record1, _tribe_info.Name.Value, data.Name), false);
						_notice_control.Show (() => OnClick ());
						_notice_control.SetContent (string.Format (conf.popup, data.Name)).SetClose (() => OnClick (), 5);
				}
		}
}
