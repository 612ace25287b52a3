/*
 * Special trigger, with a chance based on fortune, that picks a random field config, has the tribe
 * create a figure in that field and queues a "FigureAwake" event with the new figure's ID.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FigureAwakeTrigger : SpecialEventTrigger
    {
        public FigureAwakeTrigger(TribeInfo tribe, IEventManager manager) : 
                                 base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            string key = "FigureAwake";
            float value = _tribe_info.Fortune.Value;
            if (CalcEvent(key, value) != null)
            {
                RandomFigure2 conf = GetRandomFigure2();
                if (conf == null)
                {
                    return;
                }

                FigureData fitem = _tribe_info.CreateFigure(conf.field);
                // CreateFigure can return null, and then no event is queued.
                if (fitem == null)
                {
                    return;
                }

                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                info._args["id"] = fitem.ID;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
