/*
 * Queues a BlindDate event on every run. In the year equal to the MarryAge setting, it also queues
 * a ChiefMarry event after it.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class BlindDateTrigger : CommonTrigger
    {
        public BlindDateTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            EventInfo info = _event_manager.AllocEvent();
            info._name = "BlindDate";
            _event_manager.AppendEvent(info);
            // Compares the current year itself, not an age, with MarryAge.
            if (_tribe_info.TimeManager.CurrentYear == ConfManager.Instance.GlobalInfos["MarryAge"])
            {
                info = _event_manager.AllocEvent();
                info._name = "ChiefMarry";
                _event_manager.AppendEvent(info);
            }
        }
    }
}
