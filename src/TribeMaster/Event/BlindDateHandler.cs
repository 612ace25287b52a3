/*
 * Runs the BlindDate event for the cohort born MarryAge years before the current year. With nobody
 * in that cohort, a one-button popup that also closes on a timer ends the event. Otherwise three
 * buttons swap the cohort's partners in, balance its sexes, or send it out. Each of the three
 * first draws an EventBack through RandomBack and ends at once when none comes. The in and out
 * paths apply a timed ObtfoodR effect, then show a notice; clicking the notice opens the
 * allocation panel, and that panel's callback finishes the event.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class BlindDateHandler : ActivityEventHandler
    {
        /// <summary>
        /// Shows the cohort size and effect days after a swap in or out; its click leads on to the
        /// allocation panel.
        /// </summary>
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;

        public BlindDateHandler(TribeInfo tribe, PopupControl control, IEventManager manager,
            NoticeControl notice_control, AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["BlindDate"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            ConfManager conf_mgr = ConfManager.Instance;
            int marry_age = conf_mgr.GlobalInfos["MarryAge"];
            // Members are keyed by birth year, so this gets those who reach MarryAge this year.
            MemberData member = _tribe_info.MemberInfo.GetMember(_tribe_info.TimeManager.CurrentYear - marry_age);
            if (member == null || member.TotalCount == 0)
            {
                string content = conf_mgr.ShowInfos["BlindNoPart"];
                content = string.Format(_popup_info.content, content);
                _popup_control.SetContent(content).AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow();
            }
            else
            {
                // The participant text's slots take the male then female count of the cohort.
                string part = string.Format(conf_mgr.ShowInfos["BlindPart"], member.MaleCount, member.FemaleCount);
                string content = string.Format(_popup_info.content, part);
                _popup_control.SetContent(content).AddButton(_popup_info.second, delegate ()
                {
                    OnSwapInClick(2, member);
                }).AddButton(_popup_info.third, delegate ()
                {
                    OnSwapDrawClick(3, member);
                }).AddButton(_popup_info.fourth, delegate ()
                {
                    OnSwapOutClick(4, member);
                }).FinishShow();

                // The record is added only when the cohort has members; the empty branch adds
                // none.
                _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value),true);
            }
        }

        private void OnSwapInClick(int handle, MemberData member)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);
            int day = GetEffectDay();
            float num = GetEffectNum(member);
            // The same GetEffectNum size is subtracted here and added in OnSwapOutClick, on the
            // ObtfoodR effect for the given days.
            _tribe_info.TempInfo.AddTemp(back.effect_field, day, (int)EffectType.ObtfoodR, -num);
            int count = member.TotalCount;
            // Each member takes a partner from outside: UpdCount takes deltas, so adding (F, M)
            // brings in a man for each woman and a woman for each man; e.g. 3 male and 5 female
            // gives deltas (5, 3), ending 8 and 8.
            member.UpdCount(member.FemaleCount, member.MaleCount);
            _tribe_info.DoCountChange();

            // count was taken before UpdCount, so the record and notice show the cohort's size
            // before the partners joined.
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value, count));

            _notice_control.Show(delegate ()
            {
                OnNoticeClick();
            });
            _notice_control.SetContent(string.Format(back.popup1, count, day));
        }

        private void OnSwapDrawClick(int handle, MemberData member)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);

            // Splits the cohort evenly without changing its total; e.g. 6 with 1 male and 5 female
            // gives deltas (2, -2), ending 3 and 3.
            if (member.TotalCount % 2 == 0)
            {
                int count = member.TotalCount / 2;
                member.UpdCount(count - member.MaleCount, count - member.FemaleCount);
            }
            else
            {
                // With an odd total the extra person goes to whichever sex already held more; e.g.
                // 7 with 5 male and 2 female gives count 3 and deltas (-1, 1), ending 4 and 3.
                int count = member.TotalCount / 2;
                if(member.MaleCount > member.FemaleCount)
                {
                    member.UpdCount(count - member.MaleCount + 1, count - member.FemaleCount);
                }
                else
                {
                    member.UpdCount(count - member.MaleCount, count - member.FemaleCount + 1);
                }
            }

            // The total is unchanged, and unlike the other two paths no DoCountChange follows.
            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value));

            OnClick();
        }

        private void OnSwapOutClick(int handle, MemberData member)
        {
            EventBack back = RandomBack(handle);
            if (back == null)
            {
                OnClick();
                return;
            }
            HandleBack(back);
            int day = GetEffectDay();
            float num = GetEffectNum(member);
            _tribe_info.TempInfo.AddTemp(back.effect_field, day, (int)EffectType.ObtfoodR, num);
            int count = member.TotalCount;
            // Removes the whole cohort: deltas equal to minus the current counts bring both counts
            // to zero.
            member.UpdCount(-member.MaleCount, -member.FemaleCount);
            _tribe_info.DoCountChange();

            // Allocations are cleared after the loss, and the player sets them again in the
            // allocation panel opened from the notice.
            _tribe_info.AllocInfo.ResetAlloc();

            _tribe_info.AppendRecord(string.Format(back.record1, _tribe_info.Name.Value, count));

            _notice_control.Show(delegate ()
            {
                OnNoticeClick();
            });
            _notice_control.SetContent(string.Format(back.popup1, count, day));
        }

        private void OnNoticeClick()
        {
            // The close control is hidden, which leaves the panel's own callback as the route to
            // OnClick and the end of the event.
            _alloc_control.Show(delegate ()
            {
                OnClick();
            });
            _alloc_control.HideClose();
        }

        private int GetEffectDay()
        {
            // Used as the duration of the ObtfoodR effect in both swap paths.
            return _tribe_info.TimeManager.GetSurplusDay();
        }

        private float GetEffectNum(MemberData member)
        {
            // Effect strength scales with the cohort's share of the adult section: e.g. 5 members
            // out of 50 gives 5 * 200 / 50 = 20. A zero adult count would divide by zero in float,
            // giving infinity.
            float num = member.TotalCount * 200;
            num = num / _tribe_info.GetCount(ConfManager.Instance.SectionAges[(int)AgeType.Adult]);
            return num;
        }
    }
}
