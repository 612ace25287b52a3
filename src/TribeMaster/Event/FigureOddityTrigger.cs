/*
 * Special trigger, with a chance based on fortune, that strengthens a person's talent. It picks,
 * with equal odds, a figure whose field type is positive. It then raises that figure's field by
 * the global FigureOddityAdd amount and queues a "FigureOddity" event with the figure's ID.
 */
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class FigureOddityTrigger : SpecialEventTrigger
    {
        public FigureOddityTrigger(TribeInfo tribe, IEventManager manager) : 
                                  base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            string key = "FigureOddity";
            float value = _tribe_info.Fortune.Value;
            if (CalcEvent(key, value) != null)
            {
                ConfManager cmanager = ConfManager.Instance;
                List<FigureData> list = new List<FigureData>();
                foreach (FigureData data in _tribe_info.FigureInfo.FigureDict.Values)
                {
                    // Only figures with a positive field type can be chosen.
                    if (data.Fieldt > 0)
                    {
                        list.Add(data);
                    }
                }

                // With no such figure the event is dropped after CalcEvent has passed.
                if (list.Count == 0)
                {
                    return;
                }

                // The index is drawn from 0 to Count - 1.
                FigureData fitem = list[cmanager.Random(0, list.Count)];
                int add = cmanager.GlobalInfos["FigureOddityAdd"];
                fitem.ChangeField(add);
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                info._args["id"] = fitem.ID;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
