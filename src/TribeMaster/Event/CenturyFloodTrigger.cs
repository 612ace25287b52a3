/*
 * Queues a CenturyFlood event with no arguments each time OnWork runs, with no checks of its own.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class CenturyFloodTrigger : CommonTrigger
	{
		public CenturyFloodTrigger(TribeInfo tribe, IEventManager manager) : 
			base (tribe, manager)
		{

		}


		protected override void OnWork()
		{
			EventInfo info = _event_manager.AllocEvent();
			info._name = "CenturyFlood";
			_event_manager.AppendEvent (info);
		}
	}
}
