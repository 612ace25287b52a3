/*
 * Raises a CatchHuman event carrying a random catch size from the RandomPeople1 config, but only
 * when the tribe's policy matches the configured option.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
	public class CatchHumanTrigger : CommonTrigger
	{
		public CatchHumanTrigger(TribeInfo tribe, IEventManager manager) : 
		base (tribe, manager)
		{

		}


		protected override void OnWork()
		{
            ConfManager mgr = ConfManager.Instance;
            if (_tribe_info.PolicyInfo.GetPolicy(mgr.GlobalInfos["CatchHumanID"]) != mgr.GlobalInfos["CatchHumanOpt"])
                return;

            RandomPeople1 conf = GetRandomPeople1();
	        if (conf == null)
	            return;

            // The catch is capped at half the tribe, with integer division: with TotalCount 9 the
            // cap is 4, so a roll of 6 becomes 4.
            int half = _tribe_info.TotalCount / 2;
	        int count = mgr.Random(conf.down_count, conf.up_count + 1);
            if (count > half)
                count = half;

            EventInfo info = _event_manager.AllocEvent();
            info._name = "CatchHuman";
            info._args["count"] = count;
            _event_manager.AppendEvent(info);
        }
	}
}
