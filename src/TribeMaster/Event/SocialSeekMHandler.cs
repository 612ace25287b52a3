/*
 * Presents another tribe's request naming a goods item, given by the "goods_id" argument, as a
 * two-button popup and logs it. Both buttons roll an outcome with RandomBack, using handle 1 to
 * agree and handle 2 to refuse. Each then applies the outcome through HandleBack, appends the
 * outcome record and shows a notice whose callbacks lead to OnClick.
 */
using UnityEngine.Events;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class SocialSeekMHandler : SocialEventHandler
    {
        NoticeControl _notice_control;

        public SocialSeekMHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control)
            : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _popup_info = ConfManager.Instance.PopupInfos["SocialSeekM"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int social_id = int.Parse(info._args["id"].ToString());
            // goods_id must be a key of GoodsItem1s. The row found there supplies the goods name
            // for the popup and the record.
            int goods_id = int.Parse(info._args["goods_id"].ToString());
            SocialData data = _tribe_info.SocialInfo.GetSocial(social_id);
            GoodsItem conf = ConfManager.Instance.GoodsItem1s[goods_id];

            _popup_control.SetContent(string.Format(_popup_info.content, data.Name, conf.name))
                .AddButton(_popup_info.first, delegate
                {
                    OnAgreeClick(1, data, conf);
                })
                .AddButton(_popup_info.second, delegate
                {
                    OnRefuseClick(2, data);
                })
                .FinishShow();
            // The record's arguments are the other tribe's name, this tribe's name and then the
            // goods name. The popup content takes only the tribe name and the goods name.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, data.Name, _tribe_info.Name.Value, conf.name), true);
        }

        void OnAgreeClick(int handle, SocialData data, GoodsItem conf)
        {
            SocialBack back_conf = RandomBack(handle);
            // Without a rolled outcome, control goes straight to OnClick with nothing applied or
            // logged.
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
