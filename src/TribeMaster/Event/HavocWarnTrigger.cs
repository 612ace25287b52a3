/*
 * Queues a HavocWarn event only in years that have an entry in the EndingWarns config; in other
 * years it does nothing.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class HavocWarnTrigger : CommonTrigger
    {
        public HavocWarnTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int year = _tribe_info.TimeManager.CurrentYear;
            // HavocWarnHandler reads the same EndingWarns entry by year, so the two must stay
            // keyed alike.
            if(!conf_mgr.EndingWarns.ContainsKey(year))
            {
                return;
            }
            EventInfo info = _event_manager.AllocEvent();
            info._name = "HavocWarn";
            _event_manager.AppendEvent(info);
        }
    }
}
