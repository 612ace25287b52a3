/*
 * Queues a BornBaby event with a random count. This happens only while BornCount stays below
 * BornLimit and a percentage draw falls below the born_rate for the tribe's Physic.Intv.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class BornBabyTrigger : CommonTrigger
    {
        public BornBabyTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int limit = _tribe_info.MemberInfo.BornLimit;

            int count = _tribe_info.MemberInfo.BornCount;
            int can_count = limit - count;
            if(can_count <= 0)
            {
                return;
            }

            TribePhysic tribe_physic = conf_mgr.GetTribePhysic(_tribe_info.Physic.Intv);
            // The event happens only when the draw is below born_rate; e.g. a born_rate of 30
            // gives about a 30 percent chance.
            if(tribe_physic.born_rate <= conf_mgr.Random(0, 100))
            {
                return;
            }
            
            // The count ranges from limit/6 to limit/2, capped by the births left and kept at
            // least 1. E.g. limit 30 with 25 born leaves 5, so min is 5 and max 15 is capped to 5,
            // giving a count of 5.
            int min_num = limit / 6;
            int max_num = limit / 2;
            if(max_num > can_count)
            {
                max_num = can_count;
            }
            else if(max_num == 0)
            {
                max_num = 1;
            }

            if(min_num > max_num)
            {
                min_num = max_num;
            }
            else if(min_num == 0)
            {
                min_num = 1;
            }
            EventInfo info = _event_manager.AllocEvent();
            info._name = "BornBaby";
            info._args["count"] = conf_mgr.Random(min_num, max_num + 1);
            _event_manager.AppendEvent(info);
        }
    }
}
