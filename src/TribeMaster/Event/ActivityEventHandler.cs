/*
 * Provides outcome helpers for event handlers whose buttons lead to a configured EventBack.
 * RandomBack picks one outcome at random for a button handle. HandleBack applies it to the tribe:
 * repute and chief-impact deltas, plus temporary effects lasting a random number of days. It
 * returns that number so callers can reuse the duration.
 */
using UnityEngine;
using TribeMaster.Data;
using TribeMaster.Conf;
using System.Collections.Generic;

namespace TribeMaster.Event {
    public class ActivityEventHandler : CommonHandler {
        public ActivityEventHandler(TribeInfo tribe, PopupControl control, IEventManager manager) : base(tribe, control, manager) {
            
        }

        protected int HandleBack(EventBack conf) {
            // A null outcome changes nothing and yields 0 days.
            if(conf == null) {
                return 0;
            }

            _tribe_info.Repute.Change(conf.tribe_repute);
            _tribe_info.Cimpact.Change(conf.chief_impact);

            // One duration is drawn and shared by every effect in the outcome.
            int effect_days = ConfManager.Instance.Random(conf.down_days, conf.up_days + 1);
            foreach(KeyValuePair<int, float> pair in conf.effects) {
                _tribe_info.TempInfo.AddTemp(conf.effect_field, effect_days, pair.Key, pair.Value);
            }

            return effect_days;
        }

        protected EventBack RandomBack(int handle) {
            ConfManager conf_mgr = ConfManager.Instance;

            // Looks up outcomes under this handler's popup key. A handle with no list yields null,
            // which callers treat as ending the event.
            Dictionary<int, List<EventBack>> backs = conf_mgr.EventBacks[_popup_info.key];
            if (!backs.ContainsKey(handle)) {
                return null;
            }

            List<EventBack> list = backs[handle];
            return list[conf_mgr.Random(0, list.Count)];
        }

        protected EventBack RandomBack(string key, int handle) {
            ConfManager conf_mgr = ConfManager.Instance;

            Dictionary<int, List<EventBack>> backs = conf_mgr.EventBacks[key];
            if (!backs.ContainsKey(handle)) {
                return null;
            }

            List<EventBack> list = backs[handle];
            return list[conf_mgr.Random(0, list.Count)];
        }
    }
}
