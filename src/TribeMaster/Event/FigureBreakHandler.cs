/*
 * Shows the FigureBreak popup for the figure whose id the event carries, naming the figure and its
 * field item, and logs the tribe, figure and field names to the record. The button and the close
 * control both end the event through OnClick.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class FigureBreakHandler : CommonHandler
	{
		public FigureBreakHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
			base(tribe, control, manager)
		{
			_popup_info = ConfManager.Instance.PopupInfos ["FigureBreak"];
		}


		protected override void OnHandle(EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse (info._args ["id"].ToString ());

			FigureData figure = _tribe_info.FigureInfo.GetFigure (id);
			FieldItem item = ConfManager.Instance.FieldItems[figure.Fieldt];
			_popup_control.SetContent (string.Format(_popup_info.content, figure.Name, item.name))
				.AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow ();
			_tribe_info.AppendRecord (string.Format(_popup_info.record, _tribe_info.Name.Value, figure.Name, item.name), true);
		}



	}
}
