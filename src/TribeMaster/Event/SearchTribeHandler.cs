/*
 * Shows the SearchTribe popup for a newly found tribe. The social id from the event args gives the
 * tribe's name, a level name taken from its member count and a repute name taken from its repute
 * value. The record gets the own tribe's name and the found tribe's name.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SearchTribeHandler : CommonHandler
	{
		public SearchTribeHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
		base(tribe, control, manager)
		{
			_popup_info = ConfManager.Instance.PopupInfos ["SearchTribe"];
		}


		protected override void OnHandle(EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse (info._args ["id"].ToString ());

			SocialData social = _tribe_info.SocialInfo.GetSocial (id);
			_popup_control.SetContent (string.Format(_popup_info.content, 
				ConfManager.Instance.GetTribeLevel(social.Count).name, 
				social.Name, ConfManager.Instance.GetTribeRepute(social.Repute).name))
				.AddButton(_popup_info.first, () => OnClick()).FinishShow ();
			_tribe_info.AppendRecord (string.Format(_popup_info.record, _tribe_info.Name.Value, social.Name), true);
		}
	}
}
