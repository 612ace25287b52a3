/*
 * Shows how many babies were born and logs the record as the popup opens. When the button or the
 * timed close is used, it adds the babies to the tribe.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class BornBabyHandler : CommonHandler
    {
        public BornBabyHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["BornBaby"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The count arrives boxed in the argument map, so it goes through ToString and
            // int.Parse.
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count)).AddButton(_popup_info.first, delegate()
            {
                OnClick(count);
            }).SetClose(delegate()
            {
                OnClick(count);
            }, 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count),true);
        }

        /// <summary>
        /// Every baby goes into the current year's cohort. BornCount grows by count, which
        /// BornBabyTrigger measures against BornLimit, and the final OnClick finishes the event.
        /// </summary>
        protected void OnClick(int count)
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            for(int i = 0;i < count; i++)
            {
                // Each baby's sex is drawn separately; a boy adds one to the first count of
                // UpdMember.
                if(conf_mgr.RandPeopleSex((int)AgeType.Young) == Sex.Male)
                {
                    _tribe_info.MemberInfo.UpdMember(year, 1, 0);
                }
                else
                {
                    _tribe_info.MemberInfo.UpdMember(year, 0, 1);
                }
            }
            _tribe_info.MemberInfo.BornCount += count;
            // Runs once after all births, not once per baby.
            _tribe_info.DoCountChange();
            OnClick();
        }
    }
}
