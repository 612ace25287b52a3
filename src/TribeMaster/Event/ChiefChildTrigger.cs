using TribeMaster.Conf;
using TribeMaster.Data;
using System.Collections.Generic;

namespace TribeMaster.Event
{
    public class ChiefChildTrigger: CommonTrigger
    {
        public ChiefChildTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {
        }

        /// <summary>
        /// Queues at most one event, as soon as any wife has fewer children than the
        /// active child_count limit.
        /// </summary>
        protected override void OnWork()
        {
            int max = GameControl.Instance.ActiveManager.GetFuncInfo("child_count");
            List<FigureData> list = _tribe_info.FigureInfo.GetFigures((int)FigureKind.Wife);
            foreach(FigureData item in list)
            {
                if(item.Childs.Count < max)
                {
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "ChiefChild";
                    _event_manager.AppendEvent(info);
                    break;
                }
            }
        }
    }
}
