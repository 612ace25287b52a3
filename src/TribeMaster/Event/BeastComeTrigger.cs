/*
 * Picks a beast that has not yet appeared and queues a BeastCome event carrying its id.
 * GetRandomBeast first chooses a weighted kind for the tribe's fortune level, then one of that
 * kind's unseen ids is drawn evenly. Marking the id in BeastInfo keeps it out of later draws.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class BeastComeTrigger: CommonTrigger
    {
        public BeastComeTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {

        }

        protected override void OnWork()
        {
            int id = RandomBeastID();
            // -1 means no kind or no unseen id was left, and then nothing is recorded or queued.
            if (id > 0)
            {
                _tribe_info.BeastInfo.AddOccur(id);
                EventInfo info = _event_manager.AllocEvent();
                info._name = "BeastCome";
                info._args["id"] = id;
                _event_manager.AppendEvent(info);
            }
        }

        private int RandomBeastID()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            BeastInfo beast_info = _tribe_info.BeastInfo;
            RandomBeast random_beast = GetRandomBeast();
            if(random_beast == null)
            {
                return -1;
            }
            // GetRandomBeast only returns kinds that have at least one unseen id, so this list is
            // normally non-empty; the count check below still covers an empty one.
            List<int> enableids = new List<int>();
            foreach(BeastItem item in conf_mgr.BeastItem2s[random_beast.kind])
            {
                if (!beast_info.IsOccur(item.id))
                {
                    enableids.Add(item.id);
                }
            }
            if(enableids.Count == 0)
            {
                return -1;
            }
            return enableids[conf_mgr.Random(0, enableids.Count)];
        }
    }
}
