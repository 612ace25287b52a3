/*
 * Applies deaths in one age section, chosen by DeathPhysicTrigger, once the player confirms.
 * Outside the adult section, the popup has one button and a timed close that both remove the
 * members and finish. For adults, the lone button also clears allocations and opens the allocation
 * panel, whose callback finishes the event.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathPhysicHandler : CommonHandler
    {
        private AllocControl _alloc_control;

        public DeathPhysicHandler(TribeInfo tribe, PopupControl control, IEventManager manager, AllocControl alloc_control)
            : base(tribe, control, manager)
        {
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["DeathPhysic"];
        }

        protected override void OnHandle(EventInfo info)
        {
            base.OnHandle(info);
            // type is an AgeType value that indexes SectionAges. count is at most that section's
            // size, because the trigger capped it.
            int type = int.Parse(info._args["type"].ToString());
            int count = int.Parse(info._args["count"].ToString());
            // Adult deaths remove workers, so that case forces reallocation and has no timed close.
            if(type != (int)AgeType.Adult)
            {
                _popup_control.SetContent(string.Format(_popup_info.content, count)).AddButton(_popup_info.first, delegate ()
                {
                    OnOkClick(type, count);
                }).SetClose(delegate ()
                {
                    OnOkClick(type, count);
                }, 5).FinishShow();
            }
            else
            {
                _popup_control.SetContent(string.Format(_popup_info.content, count)).AddButton(_popup_info.first, delegate ()
                {
                    OnAllocClick(type, count);
                }).FinishShow();
            }
            // The record is added when the popup opens, before any button press.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value, count),true);
        }

        protected void OnOkClick(int type, int count)
        {
            SectionAge section = ConfManager.Instance.SectionAges[type];
            // Removes count members at random from the section and adds count to the DeathCount
            // that DeathPhysicTrigger compares with DeathLimit.
            _tribe_info.MemberInfo.RandReduce(section, count);
            _tribe_info.MemberInfo.DeathCount += count;
            OnClick();
        }

        protected void OnAllocClick(int type, int count)
        {
            SectionAge section = ConfManager.Instance.SectionAges[type];
            _tribe_info.MemberInfo.RandReduce(section, count);
            _tribe_info.MemberInfo.DeathCount += count;
            _tribe_info.AllocInfo.ResetAlloc();
            _alloc_control.Show(delegate ()
            {
                OnClick();
            });
            // With the close control hidden, OnClick runs from the panel's callback.
            _alloc_control.HideClose();
        }
    }
}
