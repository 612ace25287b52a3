/*
 * Diplomatic event triggers. On each OnWork call, a subclass walks the tribe's social entries in
 * dictionary order and filters them with CanSocial and event-specific conditions. It then rolls a
 * SocialCalc through CalcEvent and, on success, applies it with HandleData and posts an event
 * through the event manager. Every trigger stops at the first entry that produces an event, so one
 * call posts at most one event. Most level checks compare GetTribeLevel of the player's TotalCount
 * with GetTribeLevel of the other tribe's Count against the config's other_limit.
 */
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    /// <summary>
    /// 外交-挑衅(部落)
    /// </summary>
    public class SocialBehitTrigger : SocialEventTrigger
    {
        public SocialBehitTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Picks one hazard up front and gives up if there is none. For the first eligible entry it
        /// posts one of three names: SocialBehitR when the relation has reached resort_limit,
        /// SocialBehitH when another tribe steps in, otherwise SocialBehit. All three carry the
        /// same id, hit_id and count arguments.
        /// </summary>
        protected override void OnWork()
        {
            string key = "SocialBehit";
            BehitItem behit_conf = RandomBehit();
            if (behit_conf == null) { return; }
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data)) { continue; }
                // Passes 0 rather than data.Relation, unlike the other social triggers, so the
                // roll here does not take the entry's relation as its input.
                SocialCalc calc_conf = CalcEvent(key, 0);
                if (calc_conf == null) { continue; }
                // HandleData runs before the Relation comparison below, so that comparison sees
                // whatever HandleData has changed on the entry.
                HandleData(data, calc_conf);
                int value = RandomLoss(data);
                // Example: with resort_limit 60, a Relation of 75 posts SocialBehitR and skips the
                // helper search. A Relation of 40 goes on to RandomHelper.
                if (data.Relation >= calc_conf.resort_limit)
                {
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SocialBehitR";
                    info._args["id"] = data.ID;
                    info._args["hit_id"] = behit_conf.id;
                    info._args["count"] = value;
                    _event_manager.AppendEvent(info);
                    break;
                }
                // The helper search is driven by the id of the SocialCalc that passed, not by the
                // hazard.
                SocialData result = RandomHelper(calc_conf.id, data);
                if (result == null)
                {
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SocialBehit";
                    info._args["id"] = data.ID;
                    info._args["hit_id"] = behit_conf.id;
                    info._args["count"] = value;
                    _event_manager.AppendEvent(info);
                }
                else
                {
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = "SocialBehitH";
                    info._args["id"] = data.ID;
                    info._args["hit_id"] = behit_conf.id;
                    info._args["count"] = value;
                    info._args["help_id"] = result.ID;
                    _event_manager.AppendEvent(info);
                }
                // Reached only after one of the two events above was posted, so any entry that
                // passes CalcEvent ends the loop.
                break;
            }
        }

        /// <summary>
        /// Returns the first other entry, in dictionary order, that passes CanSocial with false and
        /// whose Repute wins a CalcHelp roll. HandleData is applied to that helper before it is
        /// returned. Returns null when no entry qualifies.
        /// </summary>
        private SocialData RandomHelper(int id, SocialData behit_data)
        {
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (data == behit_data) { continue; }
                if (!CanSocial(data, false)) { continue; }
                SocialHelp calc_conf = CalcHelp(id, data.Repute);
                if (calc_conf == null) { continue; }
                HandleData(data, calc_conf);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Turns a drawn loss percentage into a head count of the entry's Count. A missing loss
        /// entry yields 0.
        /// </summary>
        private int RandomLoss(SocialData data)
        {
            ConfManager conf = ConfManager.Instance;
            BehitLoss loss_conf = RandomLoss(data.Count);
            if (loss_conf == null) { return 0; }
            // The percentage is drawn from down_loss to up_loss, with the upper bound passed as
            // up_loss + 1, and is multiplied before dividing. Example: Count 40 at 25 gives 40 *
            // 25 / 100 = 10, while Count 7 at 10 gives 70 / 100 = 0.
            return data.Count * conf.Random(loss_conf.down_loss, loss_conf.up_loss + 1) / 100;
        }
    }

    /// <summary>
    /// 外交-索取
    /// </summary>
    public class SocialExsortTrigger : SocialEventTrigger
    {
        public SocialExsortTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Asks a tribe that stands at least other_limit levels above the player for an asset. The
        /// type and id are drawn only after the level check. HandleData runs only once an id above
        /// 0 is found, so a failed draw leaves the entry untouched and the loop moves on to the
        /// next entry.
        /// </summary>
        protected override void OnWork()
        {
            int level = 0;
            string key = "SocialExsort";
            ConfManager conf = ConfManager.Instance;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                // Example: player level 2, other level 5, other_limit 2 gives 5 - 2 = 3 >= 2, so
                // the entry qualifies.
                if (level - local_level >= calc_conf.other_limit)
                {
                    int type = RandomAssetType();
                    int id = RandomAssetID(type);
                    if (id > 0)
                    {
                        HandleData(data, calc_conf);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["export_type"] = type;
                        info._args["export_id"] = id;
                        _event_manager.AppendEvent(info);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Cumulative weight walk over SocialAssets using exsort_weight. Example: weights 40 and 60
        /// with a roll of 55 give 55 - 40 = 15 &lt; 60, so the second type is picked. A roll beyond
        /// the weight total returns -1.
        /// </summary>
        private int RandomAssetType()
        {
            int value = ConfManager.Instance.Random(0, 100);
            foreach (SocialAsset conf in ConfManager.Instance.SocialAssets.Values)
            {
                if (value < conf.exsort_weight) { return conf.type; }
                value -= conf.exsort_weight;
            }
            return -1;
        }

        /// <summary>
        /// Goods and Tech ids are drawn with export true. Any other type, including -1, returns -1,
        /// which blocks the event.
        /// </summary>
        private int RandomAssetID(int type)
        {
            switch ((AssetType)type)
            {
                case AssetType.Goods:
                    return RandomGoods(export: true);
                case AssetType.Tech:
                    return RandomTech(export: true);
            }
            return -1;
        }
    }

    /// <summary>
    /// 外交-请求
    /// </summary>
    public class SocialGiveTrigger : SocialEventTrigger
    {
        public SocialGiveTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Reverses the exsort level rule: the player must be at least other_limit levels above the
        /// other tribe. Assets are drawn with export false, and the type and id go out as give_type
        /// and give_id.
        /// </summary>
        protected override void OnWork()
        {
            int level = 0;
            string key = "SocialGive";
            ConfManager conf = ConfManager.Instance;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                // Example: player level 6, other level 3, other_limit 2 gives 6 - 3 = 3 >= 2, so
                // the entry qualifies.
                if (local_level - level >= calc_conf.other_limit)
                {
                    int type = RandomAssetType();
                    int id = RandomAssetID(type);
                    if (id > 0)
                    {
                        HandleData(data, calc_conf);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["give_type"] = type;
                        info._args["give_id"] = id;
                        _event_manager.AppendEvent(info);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses exsort_weight like the exsort trigger, so both triggers draw asset types with the
        /// same odds.
        /// </summary>
        private int RandomAssetType()
        {
            int value = ConfManager.Instance.Random(0, 100);
            foreach (SocialAsset conf in ConfManager.Instance.SocialAssets.Values)
            {
                if (value < conf.exsort_weight) { return conf.type; }
                value -= conf.exsort_weight;
            }
            return -1;
        }

        private int RandomAssetID(int type)
        {
            switch ((AssetType)type)
            {
                case AssetType.Goods:
                    return RandomGoods(export: false);
                case AssetType.Tech:
                    return RandomTech(export: false);
            }
            return -1;
        }
    }

    /// <summary>
    /// 外交-交流
    /// </summary>
    public class SocialSwapTrigger : SocialEventTrigger
    {
        public SocialSwapTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Uses the same level rule as exsort, so the other tribe must be stronger by at least
        /// other_limit. Both ids are drawn for one asset type: supply_id with export false and
        /// obtain_id with export true. The event is posted only when both ids are above 0.
        /// </summary>
        protected override void OnWork()
        {
            int level = 0;
            string key = "SocialSwap";
            ConfManager conf = ConfManager.Instance;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                if (level - local_level >= calc_conf.other_limit)
                {
                    int type = RandomAssetType();
                    int supply_id = RandomSupplyID(type);
                    int obtain_id = RandomObtainID(type);
                    if (supply_id > 0 && obtain_id > 0)
                    {
                        HandleData(data, calc_conf);
                        EventInfo info = _event_manager.AllocEvent();
                        info._name = key;
                        info._args["id"] = data.ID;
                        info._args["swap_type"] = type;
                        info._args["supply_id"] = supply_id;
                        info._args["obtain_id"] = obtain_id;
                        _event_manager.AppendEvent(info);
                        break;
                    }
                }
            }
        }

        private int RandomAssetType()
        {
            int value = ConfManager.Instance.Random(0, 100);
            foreach (SocialAsset conf in ConfManager.Instance.SocialAssets.Values)
            {
                if (value < conf.exsort_weight) { return conf.type; }
                value -= conf.exsort_weight;
            }
            return -1;
        }

        private int RandomSupplyID(int type)
        {
            switch ((AssetType)type)
            {
                case AssetType.Goods:
                    return RandomGoods(export: false);
                case AssetType.Tech:
                    return RandomTech(export: false);
            }
            return -1;
        }

        private int RandomObtainID(int type)
        {
            switch ((AssetType)type)
            {
                case AssetType.Goods:
                    return RandomGoods(export: true);
                case AssetType.Tech:
                    return RandomTech(export: true);
            }
            return -1;
        }
    }

    /// <summary>
    /// 外交-宣战
    /// </summary>
    public class SocialAttackTrigger : SocialEventTrigger
    {
        public SocialAttackTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Other tribe must be at least other_limit levels above the player. CanSocial is called
        /// with its default arguments here, as in the behit trigger, rather than with offen false.
        /// The target is stored under attack_id instead of id.
        /// </summary>
        protected override void OnWork()
        {
            string key = "SocialAttack";
            ConfManager conf = ConfManager.Instance;
            int level = 0;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                if (level - local_level >= calc_conf.other_limit)
                {
                    HandleData(data, calc_conf);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["attack_id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 外交-中立
    /// </summary>
    public class SocialUnAllyTrigger : SocialEventTrigger
    {
        public SocialUnAllyTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Only entries whose IsAlly is nonzero are considered, and the relation feeds the roll.
        /// </summary>
        protected override void OnWork()
        {
            string key = "SocialUnAlly";
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (data.IsAlly == 0) { continue; }
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                HandleData(data, calc_conf);
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                info._args["id"] = data.ID;
                _event_manager.AppendEvent(info);
                break;
            }
        }
    }

    /// <summary>
    /// 外交-结盟
    /// </summary>
    public class SocialAllyTrigger : SocialEventTrigger
    {
        public SocialAllyTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Only entries whose IsAlly is not above 0 are considered. The first one that passes the
        /// roll gets HandleData and the event.
        /// </summary>
        protected override void OnWork()
        {
            string key = "SocialAlly";
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (data.IsAlly > 0) { continue; }
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                HandleData(data, calc_conf);
                EventInfo info = _event_manager.AllocEvent();
                info._name = key;
                info._args["id"] = data.ID;
                _event_manager.AppendEvent(info);
                break;
            }
        }
    }

    /// <summary>
    /// 外交-入侵
    /// </summary>
    public class SocialJoinTrigger : SocialEventTrigger
    {
        public SocialJoinTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// An invasion comes from a weaker tribe: the player must be at least other_limit levels
        /// above it.
        /// </summary>
        protected override void OnWork()
        {
            int level = 0;
            string key = "SocialJoin";
            ConfManager conf = ConfManager.Instance;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                // Example: player level 6, other level 3, other_limit 2 gives 6 - 3 = 3 >= 2, so
                // SocialJoin is posted.
                if (local_level - level >= calc_conf.other_limit)
                {
                    HandleData(data, calc_conf);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 外交-安抚
    /// </summary>
    public class SocialSeekHTrigger : SocialEventTrigger
    {
        public SocialSeekHTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// Besides CanSocial with offen false, the entry must also pass CanRelate. The other tribe
        /// may be at most other_limit levels above the player.
        /// </summary>
        protected override void OnWork()
        {
            int level = 0;
            string key = "SocialSeekH";
            ConfManager conf = ConfManager.Instance;
            int local_level = conf.GetTribeLevel(_tribe_info.TotalCount).level;
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data, offen: false)) { continue; }
                if (!data.CanRelate()) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                level = conf.GetTribeLevel(data.Count).level;
                // Example: other_limit 1 and player level 3 means an other level of 4 passes (1 <=
                // 1) and 5 fails (2 > 1). A negative limit would require the player to be the
                // stronger side.
                if (level - local_level <= calc_conf.other_limit)
                {
                    HandleData(data, calc_conf);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    _event_manager.AppendEvent(info);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 外交-和解
    /// </summary>
    public class SocialSeekMTrigger : SocialEventTrigger
    {
        public SocialSeekMTrigger(TribeInfo tribe, IEventManager manager) : base(tribe, manager)
        {

        }

        /// <summary>
        /// No level comparison happens here. The config's other_limit is passed straight to
        /// RandomGoods, and the event needs a goods id above 0.
        /// </summary>
        protected override void OnWork()
        {
            int goods_id;
            string key = "SocialSeekM";
            foreach (SocialData data in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(data, offen: false)) { continue; }
                SocialCalc calc_conf = CalcEvent(key, data.Relation);
                if (calc_conf == null) { continue; }
                goods_id = RandomGoods(calc_conf.other_limit, export: true);
                if (goods_id > 0)
                {
                    HandleData(data, calc_conf);
                    EventInfo info = _event_manager.AllocEvent();
                    info._name = key;
                    info._args["id"] = data.ID;
                    info._args["goods_id"] = goods_id;
                    _event_manager.AppendEvent(info);
                    break;
                }
            }
        }
    }
}
