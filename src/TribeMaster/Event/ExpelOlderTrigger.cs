/*
 * Queues an ExpelOlder event with no arguments, only when the tribe's policy for the ExpelOlderID
 * global equals the ExpelOlderOpt global; the old members are removed later, when the handler's
 * popup is confirmed.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class ExpelOlderTrigger : CommonTrigger
	{
		public ExpelOlderTrigger(TribeInfo tribe, IEventManager manager) : 
		base (tribe, manager)
		{

		}


		protected override void OnWork()
		{
            ConfManager mgr = ConfManager.Instance;
            if (_tribe_info.PolicyInfo.GetPolicy(mgr.GlobalInfos["ExpelOlderID"]) != mgr.GlobalInfos["ExpelOlderOpt"])
                return;

            EventInfo info = _event_manager.AllocEvent();
            info._name = "ExpelOlder";
            _event_manager.AppendEvent(info);
        }
	}
}
