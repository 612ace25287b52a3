/*
 * Counts old-age deaths for the tribe's medical level and queues a DeathAgine event with that
 * count and the DeathAgine age_limit. Seniors from the section's lower bound up to age_limit each
 * die with a death_rate percent chance. All seniors older than age_limit die.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class DeathAgineTrigger : CommonTrigger
    {
        public DeathAgineTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            // With no config row for this level, no deaths are checked.
            DeathAgine death_agine = conf_mgr.GetDeathAgine((int)_tribe_info.GetMedical());
            if (death_agine == null)
            {
                return;
            }

            int count = 0;
            SectionAge senior = conf_mgr.SectionAges[(int)AgeType.Old];
            int total = _tribe_info.MemberInfo.GetCount(senior.down_limit, death_agine.age_limit);
            for (int i = 0; i < total; i++)
            {
                if (conf_mgr.Random(0, 100) < death_agine.death_rate)
                {
                    count++;
                }
            }
            // E.g. 10 seniors up to age_limit at death_rate 20 give about 2 deaths; adding 3
            // seniors above the limit makes about 5.
            count += _tribe_info.MemberInfo.GetCount(death_agine.age_limit + 1, senior.up_limit);
            if (count == 0)
            {
                return;
            }

            EventInfo info = _event_manager.AllocEvent();
            info._name = "DeathAgine";
            info._args["count"] = count;
            info._args["limit"] = death_agine.age_limit;
            _event_manager.AppendEvent(info);
        }
    }
}
