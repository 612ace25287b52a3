/*
 * Popup handlers for special events. Each constructor loads its PopupInfo by key, and OnHandle
 * reads the event arguments and builds a popup whose buttons lead to outcome rolls, notices or the
 * allocation screen. SpecialEventHandler supplies the outcome logic: RandomBack picks an EventBack
 * by popup key and button handle, and HandleBack applies it. Most paths end in the base OnClick,
 * either directly or as the callback of a notice or allocation screen. The ad paths that cannot
 * reward only show a prompt.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// 灾害
    /// </summary>
    public class NaturalHitHandler : SpecialEventHandler
    {
        /// <summary>
        /// Used only after a choice is made: the notice reports the outcome, and the allocation
        /// screen follows member loss.
        /// </summary>
        NoticeControl _notice_control;
        AllocControl _alloc_control;

        public NaturalHitHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control) : base(tribe, control, manager)
        {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["NaturalHit"];
        }

        /// <summary>
        /// Arguments are stored as objects, so they are round-tripped through ToString and
        /// int.Parse, and id must be a BehitItems key. The first button rolls outcome list 1
        /// directly, and the second goes through a rewarded ad for list 2.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            BehitItem conf = ConfManager.Instance.BehitItems[id];
            _popup_control.SetContent(string.Format(_popup_info.content, conf.name, count))
                .AddButton(_popup_info.first, () => OnFaceClick(1, count, conf))
                .AddButton(_popup_info.second, () => OnOfferClick(2, conf))
                .FinishShow();
        }

        /// <summary>
        /// The notice is given OnNoticeClick as its close action and then filled using the days
        /// from HandleBack. The member loss itself waits until the notice is dismissed.
        /// </summary>
        private void OnFaceClick(int handle, int count, BehitItem conf)
        {
            EventBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            int days = HandleBack(back_conf);
            _notice_control.Show(() => OnNoticeClick(count));
            _notice_control.SetContent(string.Format(back_conf.popup1, count, days));
            _tribe_info.AppendRecord(string.Format(back_conf.record1, _tribe_info.Name.Value, conf.name, count), true);
        }

        #region ADS
        /// <summary>
        /// When no reward ad is available, only a prompt is shown and OnClick is not called.
        /// </summary>
        public void OnOfferClick(int handle, BehitItem conf)
        {
            if (!AdsControl.Instance.CanReward())
            {
                _popup_control.SetPrompt(ConfManager.Instance.ShowInfos["OfferError1"]);
                return;
            }
            // The ad result type from the callback is cast to int and compared against
            // AdvertType.Failed in AdsCallback.
            AdsControl.Instance.ShowReward((name, type) => AdsCallback((int)type, handle, conf));
        }
        #endregion

        /// <summary>
        /// Losing every member, the count the trigger took the loss from, ends the game; a loss of
        /// zero just closes; anything else removes that many members, resets the job allocation
        /// and forces the allocation screen, whose close button is hidden.
        /// </summary>
        private void OnNoticeClick(int count)
        {
            if (count == _tribe_info.MemberInfo.TotalCount)
            {
                // OnClick runs before HandleEnd, so the event is finished before the ending is
                // handled.
                OnClick();
                StageManager.Instance.HandleEnd(EndingType.Behit);
            }
            else if (count == 0)
            { OnClick(); }
            else
            {
                _tribe_info.MemberInfo.RandReduce(0, ConfManager.Instance.GlobalInfos["AgeLimit"], count);
                _tribe_info.AllocInfo.ResetAlloc();
                _alloc_control.Show(OnClick);
                _alloc_control.HideClose();
            }
        }

        /// <summary>
        /// A failed or skipped ad (AdvertType.Failed) only shows a prompt; any other kind
        /// rolls outcome list 2 without applying any member loss.
        /// </summary>
        private void AdsCallback(int kind, int handle, BehitItem conf)
        {
            if (kind == (int)AdvertType.Failed)
            {
                _popup_control.SetPrompt(ConfManager.Instance.ShowInfos["OfferError2"]);
                return;
            }
            EventBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf);
            // This notice closes straight into OnClick, and the popup1 and record1 texts get no
            // count, unlike the face path.
            _notice_control.Show(() => OnClick());
            _notice_control.SetContent(back_conf.popup1);
            _tribe_info.AppendRecord(string.Format(back_conf.record1, _tribe_info.Name.Value, conf.name), true);
        }
    }

    /// <summary>
    /// 神力
    /// </summary>
    public class GodfAppearHandler : SpecialEventHandler
    {
        public GodfAppearHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["GodfAppear"];
        }

        /// <summary>
        /// The button and the close action given to SetClose both run outcome roll 1, so closing
        /// without pressing still applies an outcome. The record is written when the popup opens,
        /// whatever the roll later yields.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            _popup_control.SetContent(_popup_info.content)
                .AddButton(_popup_info.first, () => OnOkClick(1))
                .SetClose(() => OnOkClick(1), 5)
                .FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value), true);
        }

        /// <summary>
        /// A null outcome, from a missing list or a roll past the weights, just finishes the event.
        /// </summary>
        private void OnOkClick(int handle)
        {
            EventBack conf = RandomBack(handle);
            if (conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(conf);
            OnClick();
        }
    }

    /// <summary>
    /// 难民-加入
    /// </summary>
    public class RefugeeJoinHandler : SpecialEventHandler
    {
        AllocControl _alloc_control;

        public RefugeeJoinHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control) : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["RefugeeJoin"];
        }

        /// <summary>
        /// The count is only displayed and recorded here. HandlePeople is applied when the button
        /// is pressed.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int count = int.Parse(info._args["count"].ToString());
            _popup_control.SetContent(string.Format(_popup_info.content, count))
                .AddButton(_popup_info.first, () => OnOkClick(1, count)).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, count, _tribe_info.Name.Value), true);
        }

        /// <summary>
        /// HandlePeople runs before the allocation screen opens, so that screen reflects its
        /// result. The screen's close button is hidden, and OnClick runs when the screen finishes.
        /// </summary>
        private void OnOkClick(int handle, int count)
        {
            HandlePeople(count);
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }

    /// <summary>
    /// 人物-异象
    /// </summary>
    public class FigureOddityHandler : SpecialEventHandler
    {
        public FigureOddityHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureOddity"];
        }

        /// <summary>
        /// Resolves the figure by id and its field config through Fieldt. This handler only shows a
        /// popup, with no record and no outcome roll.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.SetContent(string.Format(_popup_info.content, data.Name, conf.name))
                .AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow();
        }
    }

    /// <summary>
    /// 人物-异变
    /// </summary>
    public class FigureAwakeHandler : SpecialEventHandler
    {
        public FigureAwakeHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["FigureAwake"];
        }

        /// <summary>
        /// Same lookup as the oddity handler, but it also appends a record naming the tribe, the
        /// figure and the field.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData data = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[data.Fieldt];
            _popup_control.SetContent(string.Format(_popup_info.content, data.Name, conf.name))
                .AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, data.Name, conf.name), true);
        }
    }

    /// <summary>
    /// 族长-异象
    /// </summary>
    public class ChiefOddityHandler : SpecialEventHandler
    {
        public ChiefOddityHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {
            _popup_info = ConfManager.Instance.PopupInfos["ChiefOddity"];
        }

        /// <summary>
        /// The id indexes OddityItems. The button and the close action both run outcome roll 1, as
        /// in GodfAppearHandler.
        /// </summary>
        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            OddityItem conf = ConfManager.Instance.OddityItems[id];
            _popup_control.SetContent(string.Format(_popup_info.content, conf.name))
                .AddButton(_popup_info.first, () => OnOkClick(1, conf)).SetClose(() => OnOkClick(1, conf), 5).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, conf.name), true);
        }

        private void OnOkClick(int handle, OddityItem conf)
        {
            EventBack back_conf = RandomBack(handle);
            if (back_conf == null)
            {
                OnClick();
                return;
            }
            HandleBack(back_conf);
            OnClick();
        }
    }

    /// <summary>
    /// 族长-领地
    /// </summary>
    public class ChiefSeekerHandler : SpecialEventHandler
    {
        AllocControl _alloc_control;

        public ChiefSeekerHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control) : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["ChiefSeeker"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            int id = int.Parse(info._args["id"].ToString());
            FigureData fdata = _tribe_info.FigureInfo.GetFigure(id);
            FieldItem conf = ConfManager.Instance.FieldItems[fdata.Fieldt];
            // Fieldv is cast to int for display, which drops any fraction.
            _popup_control.SetContent(string.Format(_popup_info.content, fdata.Name, conf.name, (int)fdata.Fieldv))
                .AddButton(_popup_info.first, () => OnOkClick(1)).FinishShow();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, fdata.Name, conf.name, _tribe_info.Name.Value), true);
        }

        /// <summary>
        /// Forces the allocation screen with its close hidden, and the event finishes through
        /// OnClick when that screen completes.
        /// </summary>
        private void OnOkClick(int handle)
        {
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }

    /// <summary>
    /// 特殊-事件处理器
    /// </summary>
    public class SpecialEventHandler : CommonHandler
    {
        public SpecialEventHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager)
        {

        }

        /// <summary>
        /// Applies the fortune, tribe repute and chief impact changes first. It then draws one
        /// duration from down_days to up_days, passing up_days + 1 as the bound, and adds every
        /// effects entry as a temp effect under effect_field with that duration. Returns the days
        /// for the notice text, or 0 with no changes when the outcome is null.
        /// </summary>
        protected int HandleBack(EventBack conf)
        {
            if (conf == null) { return 0; }
            _tribe_info.Fortune.Change(conf.fortune);
            _tribe_info.Repute.Change(conf.tribe_repute);
            _tribe_info.Cimpact.Change(conf.chief_impact);
            int days = ConfManager.Instance.Random(conf.down_days, conf.up_days + 1);
            foreach (KeyValuePair<int, float> pair in conf.effects)
            {
                _tribe_info.TempInfo.AddTemp(conf.effect_field, days, pair.Key, pair.Value);
            }
            return days;
        }

        /// <summary>
        /// Outcomes are grouped first by the popup key set in each subclass constructor, then by
        /// the button's handle number. A roll from Random(0, 100) walks the list subtracting
        /// weights. Example: weights 30 and 50 with a roll of 45 give 45 - 30 = 15 &lt; 50, so the
        /// second outcome is picked. A missing key or handle, or a roll past the weight total,
        /// gives null.
        /// </summary>
        protected EventBack RandomBack(int handle)
        {
            ConfManager conf = ConfManager.Instance;
            if (!conf.EventBacks.ContainsKey(_popup_info.key)) { return null; }
            Dictionary<int, List<EventBack>> dict = conf.EventBacks[_popup_info.key];
            if (!dict.ContainsKey(handle)) { return null; }
            List<EventBack> list = dict[handle];
            int value = conf.Random(0, 100);
            foreach (EventBack item in list)
            {
                if (value < item.weight) { return item; }
                value -= item.weight;
            }
            return null;
        }
    }
}
