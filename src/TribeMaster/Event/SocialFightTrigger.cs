/*
 * Starts at most one inter-tribe fight per OnWork call. Tribes are scanned in dictionary order.
 * The first one that passes CanSocial, wins the SocialFight roll on its repute and has at least
 * one eligible target spends an action, picks a random target and queues an event. If the target's
 * relation reaches resort_limit, the event is "SocialFightR". Otherwise a helper is sought, giving
 * "SocialFightH" with a help_id when one is found or plain "SocialFight" when not.
 */
using System.Collections.Generic;
using TribeMaster.Data;
using TribeMaster.Conf;

namespace TribeMaster.Event
{
    public class SocialFightTrigger : SocialEventTrigger
    {
        public SocialFightTrigger(TribeInfo tribe, IEventManager manager)
            : base(tribe, manager)
        {
        }

        protected override void OnWork()
        {
            int level = 0;
            SocialCalc calc = null;
            string name = "SocialFight";
            ConfManager conf_manager = ConfManager.Instance;
            List<SocialData> targets = new List<SocialData>();
            
            foreach (var item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (!CanSocial(item, true, true))
                {
                    continue;
                }
                // The roll happens before targets are gathered. If no target qualifies, the result
                // is dropped without HandleData, so the tribe spends nothing.
                calc = CalcEvent(name, item.Repute);
                if (calc == null)
                {
                    continue;
                }
                targets.Clear();
                level = conf_manager.GetTribeLevel(item.Count).level;
                foreach (var target in _tribe_info.SocialInfo.SocialDict.Values)
                {
                    // Targets are checked with active false, so they need no actions left, but the
                    // Status and year rules still apply.
                    if (target == item || !CanSocial(target, false, true))
                    {
                        continue;
                    }
                    // The target's level must be at least other_limit below the attacker's. For
                    // example, with other_limit 0, equal or weaker tribes qualify.
                    if (level - conf_manager.GetTribeLevel(target.Count).level < calc.other_limit)
                    {
                        continue;
                    }
                    targets.Add(target);
                }
                if (targets.Count > 0)
                {
                    HandleData(item, calc);
                    SocialData defense_item = targets[conf_manager.Random(0, targets.Count)];
                    if (defense_item.Relation >= calc.resort_limit)
                    {
                        EventInfo resort_info = _event_manager.AllocEvent();
                        resort_info._name = "SocialFightR";
                        resort_info._args["attack_id"] = item.ID;
                        resort_info._args["defense_id"] = defense_item.ID;
                        _event_manager.AppendEvent(resort_info);
                    }
                    else
                    {
                        // calc.id selects the help table. A helper is only sought for fights that
                        // resort_limit did not divert.
                        SocialData help_item = RandomHelper(calc.id, item, defense_item);
                        if (help_item == null)
                        {
                            EventInfo help_info = _event_manager.AllocEvent();
                            help_info._name = "SocialFight";
                            help_info._args["attack_id"] = item.ID;
                            help_info._args["defense_id"] = defense_item.ID;
                            _event_manager.AppendEvent(help_info);
                        }
                        else
                        {
                            EventInfo help_info = _event_manager.AllocEvent();
                            help_info._name = "SocialFightH";
                            help_info._args["attack_id"] = item.ID;
                            help_info._args["defense_id"] = defense_item.ID;
                            help_info._args["help_id"] = help_item.ID;
                            _event_manager.AppendEvent(help_info);
                        }
                    }
                    // Returning here ends the scan, so tribes later in the dictionary get no
                    // chance during this call.
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first tribe, other than the two fighters, that meets all of these
        /// conditions. It must pass CanSocial without an action check, win a CalcHelp roll on its
        /// repute, and sit at least other_limit levels above the attacker. HandleData then changes
        /// its repute and relation before it is returned.
        /// </summary>
        SocialData RandomHelper(int id, SocialData attack_item, SocialData defense_item)
        {
            ConfManager conf_manager = ConfManager.Instance;
            SocialHelp conf;
            int level = conf_manager.GetTribeLevel(attack_item.Count).level;
            foreach (var item in _tribe_info.SocialInfo.SocialDict.Values)
            {
                if (item == attack_item || item == defense_item)
                {
                    continue;
                }
                if (!CanSocial(item, false, true))
                {
                    continue;
                }
                conf = CalcHelp(id, item.Repute);
                if (conf == null)
                {
                    continue;
                }
                if (conf_manager.GetTribeLevel(item.Count).level - level < conf.other_limit)
                {
                    continue;
                }
                HandleData(item, conf);
                return item;
            }
            return null;
        }
    }
}
