/*
 * Shows the offer prompt with two buttons: the first ends the event and the second opens the offer
 * form.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event {
    public class OfferPromptHandler : ActivityEventHandler {
        private OfferControl _offer_control;
        public OfferPromptHandler(TribeInfo tribe, PopupControl control, IEventManager manager, OfferControl offer_control) : base(tribe, control, manager) {
            _offer_control = offer_control;
            _popup_info = ConfManager.Instance.PopupInfos["OfferPrompt"];
        }

        protected override void OnHandle(EventInfo info) {
            base.OnHandle(info);

            _popup_control.AddButton(_popup_info.first, OnClick)
                .AddButton(_popup_info.second, OnHoldClick)
                .FinishShow();
        }

        /// <summary>
        /// The offer form is given OnClick as its callback. Unlike the allocation form, its close
        /// button is not hidden here.
        /// </summary>
        private void OnHoldClick() {
            _offer_control.Show(OnClick);
        }
    }
}
