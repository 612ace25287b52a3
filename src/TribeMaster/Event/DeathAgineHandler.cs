/*
 * Announces the old-age deaths counted by DeathAgineTrigger and records them as the popup opens.
 * The deaths are applied when the button or the timed close is used.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathAgineHandler : CommonHandler
    {
        public DeathAgineHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["DeathAgine"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int limit = int.Parse(info._args["limit"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count)).AddButton(_popup_info.first, delegate()
            {
                OnClick(limit, count);
            }).SetClose(delegate()
            {
                OnClick(limit, count);
            }, 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count),true);
        }

        protected void OnClick(int limit, int count)
        {
            SectionAge senior = ConfManager.Instance.SectionAges[(int)AgeType.Old];
            // Everyone older than limit dies, and the rest of count is taken at random from
            // down_limit to limit. E.g. count 7 with 3 members above limit removes 4 at random,
            // then those 3. This must run before AllRemove, whose removal would zero the GetCount
            // here.
            _tribe_info.MemberInfo.RandReduce(senior.down_limit, limit, count - _tribe_info.MemberInfo.GetCount(limit + 1, senior.up_limit));
            _tribe_info.MemberInfo.AllRemove(limit + 1, senior.up_limit);
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }
    }
}
