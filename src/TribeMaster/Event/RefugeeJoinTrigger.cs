/*
 * Special trigger, with a chance based on repute, that queues a "RefugeeJoin" event carrying a
 * head count. It adds no people itself.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class RefugeeJoinTrigger : SpecialEventTrigger
    {
        public RefugeeJoinTrigger(TribeInfo tribe, IEventManager manager) : 
                                 base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            string key = "RefugeeJoin";
            float value = _tribe_info.Repute.Intv;
            if (CalcEvent(key, value) != null)
            {
                RandomPeople1 conf = GetRandomPeople1();
                if (conf == null)
                {
                    return;
                }

                ConfManager cmanager = ConfManager.Instance;
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                // The count includes both ends of the configured range, so 2 to 4 gives 2, 3 or 4.
                info._args["count"] = cmanager.Random(conf.down_count, conf.up_count + 1);
                _event_manager.AppendEvent(info);
            }
        }
    }
}
