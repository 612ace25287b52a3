/*
 * Special-event triggers. CalcEvent turns a value such as fortune into a chance roll from
 * configured bands. NaturalHitTrigger picks a hazard not yet recorded and a member loss, then
 * posts NaturalHit with them. GodfAppearTrigger posts GodfAppear on a fortune roll alone. Each
 * event is allocated, given a name and arguments, and appended to the manager.
 */
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// 特殊-事件触发器
    /// </summary>
    public class SpecialEventTrigger : CommonTrigger
    {
        public SpecialEventTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Takes the first band, in list order, whose inclusive down_limit to up_limit range holds
        /// value, and rolls its rate once. A failed roll returns null without trying later bands.
        /// Example: value 35 with bands [0, 40] at rate 20 and [30, 60] at rate 90 rolls only the
        /// 20.
        /// </summary>
        protected EventCalc CalcEvent(string name, float value)
        {
            ConfManager conf = ConfManager.Instance;
            if (!conf.EventCalcs.ContainsKey(name)) { return null; }
            foreach (EventCalc calc_conf in conf.EventCalcs[name])
            {
                if (value >= calc_conf.down_limit && value <= calc_conf.up_limit)
                {
                    if (conf.Random(0, 100) < calc_conf.rate)
                    { return calc_conf; }
                    else { break; }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 灾害
    /// </summary>
    public class NaturalHitTrigger : SpecialEventTrigger
    {
        public NaturalHitTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// The hazard is picked before the fortune roll, and it is recorded with AddBehit only when
        /// the event is posted. From then on RandomBehit skips it, because ExistBehit now reports
        /// it.
        /// </summary>
        protected override void OnWork()
        {
            int behit_id = RandomBehit();
            if (behit_id > 0)
            {
                string key = "NaturalHit";
                if (CalcEvent(key, _tribe_info.Fortune.Value) != null)
                {
                    int count = RandomLoss();
                    _tribe_info.RecordInfo.AddBehit(behit_id);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = behit_id;
                    info._args["count"] = count;
                    _event_manager.AppendEvent(info);
                }
            }
        }

        /// <summary>
        /// Weighted pick among hazards that have self_weight above 0 and are not yet recorded.
        /// Example: weights 3 and 7 with a roll of 5 give 5 - 3 = 2 &lt; 7, so the second is
        /// picked. Returns -1 when none remain, which OnWork treats as no hazard because it
        /// requires an id above 0.
        /// </summary>
        public int RandomBehit()
        {
            int weight = 0;
            ConfManager conf = ConfManager.Instance;
            List<BehitItem> list = new List<BehitItem>();
            foreach (BehitItem item in conf.BehitItems.Values)
            {
                if (item.self_weight > 0 && !_tribe_info.RecordInfo.ExistBehit(item.id))
                {
                    list.Add(item);
                    weight += item.self_weight;
                }
            }
            if (weight == 0) { return -1; }
            int value = conf.Random(0, weight);
            foreach (BehitItem item in list)
            {
                if (value < item.self_weight) { return item.id; }
                value -= item.self_weight;
            }
            return -1;
        }

        /// <summary>
        /// Member loss is computed by multiplying before the integer division. Example: 30 members
        /// at a drawn 20 gives 30 * 20 / 100 = 6. A missing loss entry gives 0, which the handler
        /// closes without removing anyone.
        /// </summary>
        private int RandomLoss()
        {
            int count = _tribe_info.MemberInfo.TotalCount;
            BehitLoss conf = RandomLoss(count);
            if (conf == null) { return 0; }
            return _tribe_info.MemberInfo.TotalCount * ConfManager.Instance.Random(conf.down_loss, conf.up_loss + 1) / 100;
        }

        /// <summary>
        /// The loss table is chosen by the tribe level for count and then walked with a 0 to 100
        /// roll against self_weight. Returns null when that level has no table or the roll passes
        /// every weight.
        /// </summary>
        protected BehitLoss RandomLoss(int count)
        {
            ConfManager conf = ConfManager.Instance;
            int level = conf.GetTribeLevel(count).level;
            if (!conf.BehitLosss.ContainsKey(level)) { return null; }
            int value = conf.Random(0, 100);
            foreach (BehitLoss item in conf.BehitLosss[level])
            {
                if (value < item.self_weight) { return item; }
                value -= item.self_weight;
            }
            return null;
        }
    }

    /// <summary>
    /// 神力
    /// </summary>
    public class GodfAppearTrigger : SpecialEventTrigger
    {
        public GodfAppearTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Posts GodfAppear with no arguments whenever the fortune band roll passes.
        /// </summary>
        protected override void OnWork()
        {
            string key = "GodfAppear";
            if (CalcEvent(key, _tribe_info.Fortune.Value) != null)
            {
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                _event_manager.AppendEvent(info);
            }
        }
    }
}
