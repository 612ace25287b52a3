/*
 * Queues a DeathPhysic event while DeathCount stays under DeathLimit and a percentage draw falls
 * below the death_rate for the tribe's Physic.Intv. It picks the first non-empty section among
 * old, young and adult. The count never exceeds that section's size or the deaths left.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathPhysicTrigger : CommonTrigger
    {
        public DeathPhysicTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int limit = _tribe_info.MemberInfo.DeathLimit;

            int count = _tribe_info.MemberInfo.DeathCount;
            int can_count = limit - count;
            if(can_count <= 0)
            {
                return;
            }

            TribePhysic tribe_physic = conf_mgr.GetTribePhysic(_tribe_info.Physic.Intv);
            if(tribe_physic.death_rate <= conf_mgr.Random(0, 100))
            {
                return;
            }

            // Sections are tried in order old, young, adult; the first non-empty one is hit and
            // can_count is capped by its size.
            int type = (int)AgeType.Old;
            if (!AgeHandle(type, ref can_count))
            {
                type = (int)AgeType.Young;
                if (!AgeHandle(type, ref can_count))
                {
                    type = (int)AgeType.Adult;
                    if (!AgeHandle(type, ref can_count))
                    {
                        return;
                    }
                }
            }

            // The count ranges from limit/10 to limit/4, capped by can_count and kept at least 1.
            // E.g. limit 40 with 10 deaths leaves 30, and a section of 5 cuts that to 5; min is 4
            // and max 10 is capped to 5, giving 4 or 5.
            int min_num = limit / 10;
            int max_num = limit / 4;
            if (max_num > can_count)
            {
                max_num = can_count;
            }
            else if (max_num == 0)
            {
                max_num = 1;
            }

            if (min_num > max_num)
            {
                min_num = max_num;
            }
            else if (min_num == 0)
            {
                min_num = 1;
            }
            EventInfo info = _event_manager.AllocEvent();
            info._name = "DeathPhysic";
            info._args["type"] = type;
            info._args["count"] = conf_mgr.Random(min_num, max_num + 1);
            _event_manager.AppendEvent(info);
        }

        /// <summary>
        /// Returns false for an empty section, so the caller moves on. Otherwise it lowers
        /// can_count to the section size when that is smaller, and leaves it unchanged when larger.
        /// </summary>
        private bool AgeHandle(int type, ref int can_count)
        {
            int age_count = _tribe_info.MemberInfo.GetCount(ConfManager.Instance.SectionAges[type]);
            if (age_count > 0)
            {
                if (age_count < can_count)
                {
                    can_count = age_count;
                }
                return true;
            }
            return false;
        }
    }
}
