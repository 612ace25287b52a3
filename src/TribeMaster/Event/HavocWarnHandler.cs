/*
 * Shows the warning text configured for the current year and records it.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class HavocWarnHandler : CommonHandler
    {
        public HavocWarnHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["HavocWarn"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int year = _tribe_info.TimeManager.CurrentYear;
            // Indexing by year assumes the entry HavocWarnTrigger found still applies, that is,
            // the year has not advanced between queueing and handling.
            EndingWarn warn = ConfManager.Instance.EndingWarns[year];
            _popup_control.SetContent(warn.popup).AddButton(_popup_info.first, OnClick).FinishShow();
            _tribe_info.AppendRecord(string.Format(warn.record, _tribe_info.Name.Value), true);
        }
    }
}
