/*
 * Announces, with a single-button popup, that an allied tribe is ending the alliance, and logs the
 * announcement. The button runs OnClick(1, data), which clears the alliance, rolls an outcome with
 * RandomBack, applies it and shows a notice. On this path the only record appended is the
 * announcement from OnHandle.
 */
using UnityEngine.Events;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialUnAllyHandler : SocialEventHandler
    {
        NoticeControl _notice_control;

        public SocialUnAllyHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = Conf.ConfManager.Instance.PopupInfos["SocialUnAlly"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int social_id = int.Parse(info._args["id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(social_id);
            string level_name = Conf.ConfManager.Instance.GetTribeLevel(data.Count).name;
            
            _popup_control.SetContent(string.Format(_popup_info.content, level_name, data.Name))
                .AddButton(_popup_info.first, delegate
                {
                    OnClick(1, data);
                })
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, level_name, data.Name, _tribe_info.Name.Value), true);
        }

        /// <summary>
        /// Overloads the base's parameterless OnClick and calls it on every exit path: directly
        /// when no outcome is rolled, and otherwise from either notice callback.
        /// </summary>
        void OnClick(int handle, SocialData data)
        {
            // The alliance the popup announced ends even when no outcome is rolled, and before
            // HandleBack applies the outcome's effects.
            data.SetUnally();
            Conf.SocialBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf, data);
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
