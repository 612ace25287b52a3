/*
 * Shows the AllocOpen popup for one figure: the figure id is read from the event's args, and the
 * figure's name and the name of its field item fill the popup text and the tribe record. The
 * popup's one button opens the allocation panel with OnClick as its callback and its close control
 * hidden.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class AllocOpenHandler : CommonHandler
	{
		private AllocControl _alloc_control;

		public AllocOpenHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control) :
			base(tribe, control, manager)
		{
			_alloc_control = alloc_control;
			_popup_info = ConfManager.Instance.PopupInfos ["AllocOpen"];
		}


		protected override void OnHandle(EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse (info._args ["id"].ToString ());

			FigureData figure = _tribe_info.FigureInfo.GetFigure (id);
			FieldItem item = ConfManager.Instance.FieldItems[figure.Fieldt];
			_popup_control.SetContent (string.Format(_popup_info.content, figure.Name, item.name))
				.AddButton(_popup_info.first, () => 
					{
						_alloc_control.Show(OnClick);
						_alloc_control.HideClose();
					}).FinishShow ();
			_tribe_info.AppendRecord (string.Format(_popup_info.record, _tribe_info.Name.Value, item.name), true);
		}
	}
}
