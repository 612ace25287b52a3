/*
 * Special trigger that may give the chief a new oddity. OnWork first draws, by weight, an oddity
 * not yet recorded. If one is found and CalcEvent for "ChiefOddity" with the tribe's fortune
 * returns non-null, it adds an oddity stat, records the oddity and queues an event carrying its
 * id.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefOddityTrigger : SpecialEventTrigger
    {
        public ChiefOddityTrigger(TribeInfo tribe, IEventManager manager) : 
                                 base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            // The draw happens before CalcEvent, so a random number is consumed even when the
            // event does not fire.
            int oid = RandomOddity();
            if (oid > 0)
            {
                string key = "ChiefOddity";
                float value = _tribe_info.Fortune.Value;
                if (CalcEvent(key, value) != null)
                {
                    GameControl.Instance.AchievManager.AddStat((int)AchievStat.Oddity, 1);
                    _tribe_info.RecordInfo.AddOddity(oid);

                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = oid;
                    _event_manager.AppendEvent(info);
                }
            }
        }

        public int RandomOddity()
        {
            // Weighted pick among unrecorded oddities. With weights A=3 and B=1 the sum is 4 and
            // the value falls in 0..3: 0, 1 and 2 pick A; 3 becomes 0 after subtracting A's
            // weight, which is below 1 and picks B.
            int sum = 0;
            ConfManager cmanager = ConfManager.Instance;
            List<OddityItem> list = new List<OddityItem>();
            foreach (OddityItem conf in cmanager.OddityItems.Values)
            {
                if (!_tribe_info.RecordInfo.ExistOddity(conf.id))
                {
                    list.Add(conf);
                    sum += conf.weight;
                }
            }

            // A zero sum, when all oddities are recorded or all weights are zero, returns -1 and
            // no event is queued.
            if (sum == 0)
            {
                return -1;
            }

            int value = cmanager.Random(0, sum);
            foreach (OddityItem conf in list)
            {
                if (value < conf.weight)
                {
                    return conf.id;
                }
                else
                {
                    value -= conf.weight;
                }
            }

            return -1;
        }
    }
}
