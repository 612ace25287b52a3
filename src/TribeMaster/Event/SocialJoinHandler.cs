/*
 * Handles another tribe's request to join this one. Agreeing (handle 1) adds that tribe's people
 * as new members, zeroes its Count and applies the rolled outcome. After the notice, it opens the
 * allocation view with its close button hidden, so the flow continues only through the OnClick
 * passed to that view's Show. Refusing (handle 2) just applies the outcome, logs it and shows a
 * notice leading to OnClick.
 */
using UnityEngine.Events;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialJoinHandler : SocialEventHandler
    {
        NoticeControl _notice_control;
        AllocControl _alloc_control;

        public SocialJoinHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["SocialJoin"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int social_id = int.Parse(info._args["id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(social_id);
            string level_name = ConfManager.Instance.GetTribeLevel(data.Count).name;

            _popup_control.SetContent(string.Format(_popup_info.content, level_name, data.Name, data.Count))
                .AddButton(_popup_info.first, delegate
                {
                    OnAgreeClick(1, data);
                })
                .AddButton(_popup_info.second, delegate
                {
                    OnRefuseClick(2, data);
                })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, level_name, data.Name, _tribe_info.Name.Value), true);
        }

        void OnAgreeClick(int handle, SocialData data)
        {
            SocialBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandlePeople(data);
            // Count is cleared only after HandlePeople, which loops over it to create the members.
            data.Count = 0;
            HandleBack(back_conf, data);
            _tribe_info.AppendRecord(string.Format(back_conf.record1, _tribe_info.Name.Value, data.Name), false);
            _notice_control.Show(delegate
            {
                // Both notice callbacks lead to OnAllocClick rather than OnClick, so the
                // allocation view opens before the flow moves on.
                OnAllocClick();
            });
            _notice_control.SetContent(string.Format(back_conf.popup, data.Name))
                .SetClose(delegate
                {
                    OnAllocClick();
                }, 5);
        }

        void OnRefuseClick(int handle, SocialData data)
        {
            SocialBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf, data);
            _tribe_info.AppendRecord(string.Format(back_conf.record1, _tribe_info.Name.Value, data.Name), false);
            _notice_control.Show(delegate
            {
                OnClick();
            });
            _notice_control.SetContent(string.Format(back_conf.popup, data.Name))
                .SetClose(delegate
            {
                OnClick();
            }, 5);
        }

        void OnAllocClick()
        {
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }

        /// <summary>
        /// Creates one member per person counted in data. Each member's birth year is the current
        /// year minus a random age taken from a RandomPeople2 row. DoCountChange is called once for
        /// the whole batch. A null row stops the loop, so fewer members than Count may be added.
        /// </summary>
        void HandlePeople(SocialData data)
        {
            RandomPeople2 random_conf = null;
            ConfManager conf_manager = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            int age = 0;
            for (int i = 0; i < data.Count; ++i)
            {
                random_conf = GetRandomPeople2();
                if (random_conf == null)
                {
                    break;
                }
                // The + 1 lets up_age itself be drawn when Random excludes its upper bound. For
                // example, ages 15 to 20 in year 100 give birth years from 85 down to 80.
                age = conf_manager.Random(random_conf.down_age, random_conf.up_age + 1);
                // A roll below male_rate gives a male. For example, with male_rate 60, rolls 0–59
                // take the male branch, so the male share is male_rate/100.
                if (random_conf.male_rate > conf_manager.Random(0, 100))
                {
                    _tribe_info.MemberInfo.UpdMember(year - age, 1, 0);
                }
                else
                {
                    _tribe_info.MemberInfo.UpdMember(year - age, 0, 1);
                }
            }
            _tribe_info.DoCountChange();
        }

    }
}
