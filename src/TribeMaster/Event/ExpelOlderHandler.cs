using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class ExpelOlderHandler : CommonHandler
	{
		public ExpelOlderHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
		base(tribe, control, manager)
		{
			_popup_info = ConfManager.Instance.PopupInfos ["ExpelOlder"];
		}


		protected override void OnHandle(EventInfo info)
		{
            base.OnHandle(info);
			_popup_control.AddButton(_popup_info.first, OnClick).SetClose(OnClick, 5).FinishShow ();
            _tribe_info.AppendRecord(string.Format(_popup_info.record, _tribe_info.Name.Value), true);
        }


        /// <summary>
        /// Removes every member in the old age band and adds them to the death count; the
        /// count is read before the removal, while they are still present.
        /// </summary>
        protected override void OnClick()
        {
            SectionAge conf = ConfManager.Instance.SectionAges[(int)AgeType.Old];
            int count = _tribe_info.MemberInfo.GetCount(conf);
            _tribe_info.MemberInfo.AllRemove(conf);
            _tribe_info.MemberInfo.DeathCount += count;
            base.OnClick();
        }
    }
}
