/*
 * Offers a single button that opens the marriage panel. When that panel calls back, the names of
 * the tribe's Wife figures are joined into the record and the event finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class ChiefMarryHandler : CommonHandler
    {
        private MarryControl _marry_control;

        public ChiefMarryHandler(TribeInfo tribe, PopupControl control, IEventManager manager, 
            MarryControl marry_control)
            : base(tribe, control, manager)
        {
            _marry_control = marry_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefMarry"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.AddButton(_popup_info.first, delegate ()
            {
                // The event stays open until the panel's callback runs; the popup button itself
                // does not finish it.
                _marry_control.Show(delegate ()
                {
                    OnChosenClick();
                });
            }).FinishShow();
        }

        private void OnChosenClick()
        {
            // Wives picked in the marry panel; none chosen finishes without a record.
            List<FigureData> figures = _tribe_info.FigureInfo.GetFigures((int)FigureKind.Wife);
            if (figures.Count == 0)
            {
                OnClick();
                return;
            }
            StringBuilder sb = new StringBuilder();
            // The separator goes only between names, so A, B, C becomes "A、B、C".
            for(int i = 0;i < figures.Count; i++)
            {
                sb.Append(figures[i].Name);
                if (i < figures.Count - 1)
                {
                    sb.Append("、");
                }
            }
            // The record's two slots get the tribe name and the joined names.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, sb.ToString()),true);
            OnClick();
        }
    }
}
