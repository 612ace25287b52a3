/*
 * Shows a one-button popup naming the departing beast's kind and item, then records the departure;
 * the button ends the event.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event {
    public class BeastLeaveHandler : CommonHandler {
        public BeastLeaveHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager) {
            _popup_info = ConfManager.Instance.PopupInfos["BeastLeave"];
        }

        protected override void OnHandle(EventInfo info) {
            base.OnHandle(info);

            // The id arg is parsed and looked up in the same item config that arrivals use.
            int ident = int.Parse(info._args["id"].ToString());
            BeastItem item_conf = ConfManager.Instance.BeastItem1s[ident];

            BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
            _popup_control.SetContent(string.Format(_popup_info.content, kind_conf.name, item_conf.name))
                .AddButton(_popup_info.first, OnClick)
                .FinishShow();

            // The record is appended as soon as the popup is shown.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, kind_conf.name, item_conf.name, _tribe_info.Name.Value), true);
        }
    }
}
