/*
 * Shows the ChiefChild popup with two choices. The first finishes the event at once; the second
 * opens the child panel and finishes only when that panel's callback runs.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefChildHandler : CommonHandler
    {
        private ChildControl _child_control;

        public ChiefChildHandler(TribeInfo tribe, PopupControl control, IEventManager manager, ChildControl child_control)
            : base(tribe, control, manager)
        {
            _child_control = child_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefChild"];
        }

        protected override void OnHandle(EventInfo info)
        {
            // The base call sets the title, sound and configured content, so only buttons are
            // added here.
            base.OnHandle(info);

            _popup_control.AddButton(_popup_info.first, delegate()
            {
                OnClick();
            }).AddButton(_popup_info.second,delegate()
            {
                _child_control.Show(delegate()
                {
                    OnClick();
                });
            }).FinishShow();
        }
    }
}
