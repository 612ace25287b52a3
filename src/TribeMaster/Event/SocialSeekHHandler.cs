/*
 * Presents another tribe's request, worded by the "SocialSeekH" popup, as a two-button choice and
 * logs it. Agreeing and refusing run the same steps and differ only in the handle, 1 or 2, passed
 * to RandomBack. Any difference in effect therefore comes from the outcome config. HandleBack
 * applies that outcome, the outcome record is appended, and a notice is shown whose callbacks lead
 * to OnClick.
 */
using UnityEngine.Events;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialSeekHHandler : SocialEventHandler
    {
        NoticeControl _notice_control;

        public SocialSeekHHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = ConfManager.Instance.PopupInfos["SocialSeekH"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // The tribe ID is read from the "id" argument. level_name comes from that tribe's
            // Count and is used in both the popup text and the record.
            int social_id = int.Parse(info._args["id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(social_id);
            string level_name = ConfManager.Instance.GetTribeLevel(data.Count).name;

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
            SocialBack back_conf = RandomBack(handle);
            // When RandomBack yields nothing, control goes straight to OnClick with no effects,
            // record or notice.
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
            // Show's callback and the SetClose callback both lead to OnClick, whichever way the
            // notice is left.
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
