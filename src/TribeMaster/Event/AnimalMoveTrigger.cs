/*
 * Queues an AnimalMove event with no arguments each time the trigger works. It adds no condition
 * beyond the base OnCheck, which returns true.
 */
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class AnimalMoveTrigger : CommonTrigger
    {
        public AnimalMoveTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            EventInfo info = _event_manager.AllocEvent();
            info._name = "AnimalMove";
            _event_manager.AppendEvent(info);
        }
    }
}
