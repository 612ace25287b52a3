/*
 * Special trigger, with a chance based on the chief's impact value, that brings a new person into
 * the tribe. After CalcEvent passes, it reads the age, field and talent range configs and adds an
 * adult figure built from them. It then queues a "ChiefSeeker" event carrying the new figure's ID.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class ChiefSeekerTrigger : SpecialEventTrigger
    {
        public ChiefSeekerTrigger(TribeInfo tribe, IEventManager manager) : 
                                 base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            string key = "ChiefSeeker";
            float value = _tribe_info.Cimpact.Intv;
            if (CalcEvent(key, value) != null)
            {
                RandomFigure1 conf1 = GetRandomFigure1();
                RandomFigure2 conf2 = GetRandomFigure2();
                RandomFigure3 conf3 = GetRandomFigure3();
                // If any of the three configs is missing, nothing is added or queued, even though
                // CalcEvent already succeeded.
                if (conf1 == null || conf2 == null || conf3 == null)
                {
                    return;
                }

                ConfManager cmanager = ConfManager.Instance;
                // Birth year is the current year minus the configured age; the seeker joins as one
                // of the people, with a sex drawn from the adult section's male rate.
                FigureData fitem = _tribe_info.FigureInfo.AddFigure(
                                   _tribe_info.TimeManager.CurrentYear - conf1.age,
                                   cmanager.RandPeopleSex((int)AgeType.Adult), (int)FigureKind.People, conf2.field, 
                                   cmanager.Random(conf3.down_talent, conf3.up_talent + 1));

                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                info._args["id"] = fitem.ID;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
