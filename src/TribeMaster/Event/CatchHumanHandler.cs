/*
 * Shows the CatchHuman popup with the number of people caught, read from the event args that the
 * trigger fills, and logs that number with the tribe name to the record.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class CatchHumanHandler : CommonHandler
	{
		private AllocControl _alloc_control;

		public CatchHumanHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
		AllocControl alloc_control) :
		base(tribe, control, manager)
		{
			_alloc_control = alloc_control;
			_popup_info = ConfManager.Instance.PopupInfos ["CatchHuman"];
		}


		protected override void OnHandle(EventInfo info)
		{
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
			_popup_control.SetContent (string.Format(_popup_info.content, count))
                .AddButton(_popup_info.first, () => OnOkClick(1, count)).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count), true);
        }

		/// <summary>
		/// The caught people are added through HandlePeople first; then the allocation panel opens
		/// with its close control hidden and OnClick as its callback.
		/// </summary>
		private void OnOkClick(int handle, int count)
		{
			HandlePeople (count);
			_alloc_control.Show (OnClick);
			_alloc_control.HideClose();
		}
	}
}
