/*
 * Queues an OfferPrompt event with no arguments on every run. The base OnCheck returns true, and
 * no condition is added here.
 */
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class OfferPromptTrigger : CommonTrigger
    {
        public OfferPromptTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            EventInfo info = _event_manager.AllocEvent();
            info._name = "OfferPrompt";
            _event_manager.AppendEvent(info);
        }
    }
}
