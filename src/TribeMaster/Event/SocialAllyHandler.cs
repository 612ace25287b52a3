/*
 * Presents another tribe's alliance offer as a two-button popup and logs the offer. Agreeing
 * passes handle 1 to RandomBack. When an outcome is rolled, agreeing marks the tribe as an ally
 * before HandleBack applies that outcome. Refusing passes handle 2 and leaves the alliance state
 * unchanged. Both choices then append the outcome record and show a notice whose callbacks lead to
 * OnClick.
 */
using UnityEngine.Events;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialAllyHandler : SocialEventHandler
    {
        NoticeControl _notice_control;

        public SocialAllyHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = Conf.ConfManager.Instance.PopupInfos["SocialAlly"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The event carries the tribe's ID under "id". int.Parse throws if that value's text
            // is not a whole number.
            int social_id = int.Parse(info._args["id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(social_id);
            string level_name = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;

            _popup_control.SetContent(string.Format(_popup_info.content, level_name, data.Name))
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
            Conf.SocialBack back_conf = RandomBack(handle);
            // With no outcome rolled, control goes straight to OnClick: no alliance change, no
            // record and no notice.
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            // SetAlly runs before HandleBack, so the outcome is applied to a tribe already marked
            // as an ally.
            data.SetAlly();
            HandleBack(back_conf, data);
            _tribe_info.AppendRecord(string.Format(back_conf.record1, _tribe_info.Name.Value, data.Name), false);
            // The Show callback and the SetClose callback both lead to OnClick, so either way of
            // leaving the notice continues the same flow.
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

        void OnRefuseClick(int handle, SocialData data)
        {
            Conf.SocialBack back_conf = RandomBack(handle);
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
    }
}
