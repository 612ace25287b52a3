/*
 * Event handler built on EventHandler rather than CommonHandler. It takes a FinishControl, hands
 * it to the base constructor and also keeps it in a protected field.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class CenturyFloodHandler : EventHandler
    {
        protected FinishControl _finish_control;
        public CenturyFloodHandler(TribeInfo tribe, FinishControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            _finish_control = control;
        }

        protected override void OnHandle(EventInfo info)
        {
        }

        protected override void OnFinish()
        {

        }
    }
}
