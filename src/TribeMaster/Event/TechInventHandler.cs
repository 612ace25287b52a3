/*
 * Shows the TechInvent popup for the tech whose id the event carries, naming its field and the
 * tech, and logs the tribe and tech names to the record. The button and the close control both end
 * the event through OnClick.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class TechInventHandler : CommonHandler
	{
		public TechInventHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
		base(tribe, control, manager)
		{
			_popup_info = ConfManager.Instance.PopupInfos ["TechInvent"];
		}


		protected override void OnHandle(EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse (info._args ["id"].ToString ());

			FieldTech item = ConfManager.Instance.FieldTech1s[id];
			FieldItem field = ConfManager.Instance.FieldItems [item.field];
			_popup_control.SetContent (string.Format(_popup_info.content, field.name, item.name))
				.AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow ();
			_tribe_info.AppendRecord (string.Format(_popup_info.record, _tribe_info.Name.Value, item.name), true);
		}
	}
}
