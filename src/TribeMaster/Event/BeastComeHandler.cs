/*
 * Handles a beast arriving. The popup describes the beast from config and offers up to four
 * responses, each with its own handle into the outcome config. Kind and ignore apply an outcome
 * and add a random count through BeastInfo.AddCome. Expel and kill apply an outcome, then draw a
 * fight result from the tribe's power relative to the beast's, costing fighters. Every response
 * logs a record and shows a notice; after a loss, closing the notice removes adults and forces
 * reallocation.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;
using System.Collections.Generic;

namespace TribeMaster.Event {
    public class BeastComeHandler : ActivityEventHandler {
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;

        public BeastComeHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control) : base(tribe, control, manager) {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["BeastCome"];
        }

        protected override void OnHandle(EventInfo info) {
            base.OnHandle(info);

            // The event args must carry the beast's id as an integer string. It is used to fetch
            // the item config and then its kind.
            int ident = int.Parse(info._args["id"].ToString());
            BeastItem item_conf = ConfManager.Instance.BeastItem1s[ident];

            BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
            _popup_control.SetContent(string.Format(_popup_info.content, kind_conf.name, item_conf.name, item_conf.power, kind_conf.desc));

            // The kind response is offered only for kinds with a positive ident.
            if(kind_conf.ident > 0) {
                _popup_control.AddButton(_popup_info.first, delegate () {
                    OnKindClick(1, item_conf);
                });
            }

            _popup_control.AddButton(_popup_info.second, delegate () {
                    OnIgnoreClick(2, item_conf);
                })
                .AddButton(_popup_info.third, delegate () {
                    OnExpelClick(3, item_conf);
                })
                .AddButton(_popup_info.fourth, delegate () {
                    OnKillClick(4, item_conf);
                })
                .FinishShow();

            // The arrival is recorded when the popup opens, before any response is chosen.
            _tribe_info.AppendRecord(string.Format(_popup_info.record, kind_conf.name, item_conf.name, _tribe_info.Name.Value), true);
        }

        private void OnKindClick(int handle, BeastItem item_conf) {
            EventBack conf = RandomBack(handle);
            if(conf == null) {
                OnClick();
                return;
            }

            HandleBack(conf);

            BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];
            // Kind doubles the drawn count, so a draw of 4 adds 8, twice what ignoring would add.
            int count = ConfManager.Instance.Random(item_conf.down_days, item_conf.up_days + 1) * 2;
            _tribe_info.BeastInfo.AddCome(item_conf.id, count);

            _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value, count, item_conf.effect_desc), false);
            _notice_control.Show(OnClick);
            _notice_control.SetContent(string.Format(conf.popup1, count, item_conf.effect_desc));
        }

        /// <summary>
        /// Handle 2 works like kind, but without doubling the count.
        /// </summary>
        private void OnIgnoreClick(int handle, BeastItem item_conf) {
            EventBack conf = RandomBack(handle);
            if(conf == null) {
                OnClick();
                return;
            }

            HandleBack(conf);

            int count = ConfManager.Instance.Random(item_conf.down_days, item_conf.up_days + 1);
            _tribe_info.BeastInfo.AddCome(item_conf.id, count);

            _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value, count, item_conf.effect_desc), false);
            _notice_control.Show(OnClick);
            _notice_control.SetContent(string.Format(conf.popup1, count, item_conf.effect_desc));
        }

        /// <summary>
        /// Handle 3: a won fight marks the beast as expelled, while a lost fight adds to its count
        /// instead.
        /// </summary>
        private void OnExpelClick(int handle, BeastItem item_conf) {
            EventBack conf = RandomBack(handle);
            if (conf == null) {
                OnClick();
                return;
            }

            HandleBack(conf);

            // The outcome's repute, impact and effects are already applied. With no fight result,
            // the event simply ends.
            BeastFight fight_calc = CalcFight(handle, item_conf);
            if (fight_calc == null) {
                OnClick();
                return;
            }

            ConfManager conf_mgr = ConfManager.Instance;
            // The loss is computed before the win check, so fighters are lost whether the fight is
            // won or lost.
            int loss_count = (_tribe_info.FightCount * conf_mgr.Random(fight_calc.down_loss, fight_calc.up_loss + 1)) / 100;
            string loss_desc = string.Format(fight_calc.loss_desc, loss_count);

            BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];

            if (fight_calc.result > 0) {
                _tribe_info.BeastInfo.AddExpel(item_conf.id);

                _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value, loss_desc), false);
                _notice_control.Show(delegate () {
                    OnNoticeClick(loss_count);
                });
                _notice_control.SetContent(string.Format(conf.popup1, loss_desc, kind_conf.out_desc));
            } else {
                int count = conf_mgr.Random(item_conf.down_days, item_conf.up_days + 1);
                // A failed expel adds a count that is halved for positive-ident kinds (7 becomes
                // 3), doubled for negative ones, and unchanged for ident 0.
                if (kind_conf.ident > 0) {
                    count = count / 2;
                } else if (kind_conf.ident < 0) {
                    count = count * 2;
                }

                _tribe_info.BeastInfo.AddCome(item_conf.id, count);

                _tribe_info.AppendRecord(string.Format(conf.record2, _tribe_info.Name.Value, loss_desc), false);
                _notice_control.Show(delegate () {
                    OnNoticeClick(loss_count);
                });
                _notice_control.SetContent(string.Format(conf.popup2, loss_desc));
            }
        }

        /// <summary>
        /// Handle 4: a win kills the beast, grants its death rewards and counts toward kill stats.
        /// </summary>
        private void OnKillClick(int handle, BeastItem item_conf) {
            EventBack conf = RandomBack(handle);
            if (conf == null) {
                OnClick();
                return;
            }

            HandleBack(conf);

            BeastFight fight_calc = CalcFight(handle, item_conf);
            if (fight_calc == null) {
                OnClick();
                return;
            }

            ConfManager conf_mgr = ConfManager.Instance;
            int loss_count = (_tribe_info.FightCount * conf_mgr.Random(fight_calc.down_loss, fight_calc.up_loss + 1)) / 100;
            string loss_desc = string.Format(fight_calc.loss_desc, loss_count);

            BeastKind kind_conf = ConfManager.Instance.BeastKinds[item_conf.kind];

            if (fight_calc.result > 0) {
                GameControl.Instance.AchievManager.AddStat((int)AchievStat.Kill, 1);

                // On top of the overall Kill stat, Kill1 counts negative-ident kinds, Kill2
                // positive ones and Kill3 ident 0.
                if (kind_conf.ident < 0) {
                    GameControl.Instance.AchievManager.AddStat((int)AchievStat.Kill1, 1);
                } else if (kind_conf.ident > 0) {
                    GameControl.Instance.AchievManager.AddStat((int)AchievStat.Kill2, 1);
                } else {
                    GameControl.Instance.AchievManager.AddStat((int)AchievStat.Kill3, 1);
                }

                _tribe_info.BeastInfo.AddDeath(item_conf.id);
                _tribe_info.Fortune.Change(kind_conf.die_fortune);
                _tribe_info.Physic.Change(kind_conf.die_physic);
                _tribe_info.Wisdom.Change(kind_conf.die_wisdom);
                _tribe_info.FigureInfo.AddTalent(kind_conf.die_talent);

                _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value, loss_desc), false);
                _notice_control.Show(delegate () {
                    OnNoticeClick(loss_count);
                });
                _notice_control.SetContent(string.Format(conf.popup1, loss_desc, kind_conf.die_desc));
            } else {
                // A lost kill fight changes nothing beyond the outcome and the fighter loss.
                _tribe_info.AppendRecord(string.Format(conf.record2, _tribe_info.Name.Value, loss_desc), false);
                _notice_control.Show(delegate () {
                    OnNoticeClick(loss_count);
                });
                _notice_control.SetContent(string.Format(conf.popup2, loss_desc));
            }
        }

        /// <summary>
        /// Only handles with a BeastFights entry get a result; any other handle returns null.
        /// </summary>
        private BeastFight CalcFight(int handle, BeastItem item_conf) {
            ConfManager conf_mgr = ConfManager.Instance;
            if (!conf_mgr.BeastFights.ContainsKey(handle)) {
                return null;
            }

            List<BeastFight> beast_fight = null;

            // This is the ratio of tribe power to beast power. For example, tribe power 30 against
            // beast power 20 gives 1.5.
            float ratio = _tribe_info.Power.Value / item_conf.power;
            // Only each list's first entry is tested, and the first list whose range covers the
            // ratio is used.
            foreach (List<BeastFight> list in conf_mgr.BeastFights[handle].Values) {
                foreach (BeastFight conf in list) {
                    if (ratio >= conf.down_ratio && ratio <= conf.up_ratio) {
                        beast_fight = list;
                    }
                    break;
                }

                if (beast_fight != null) {
                    break;
                }
            }
            if (beast_fight == null) {
                return null;
            }

            // Weighted draw from 0 to 99, in list order. If the weights sum to less than the draw,
            // null comes back.
            int calc = conf_mgr.Random(0, 100);
            foreach (BeastFight conf in beast_fight) {
                if (calc < conf.weight) {
                    return conf;
                } else {
                    calc -= conf.weight;
                }
            }

            return null;
        }

        /// <summary>
        /// A loss of zero or less ends the event. Otherwise adults are removed at random,
        /// allocations are reset, and the allocation form is shown with OnClick as its callback and
        /// no close button.
        /// </summary>
        private void OnNoticeClick(int loss_count) {
            if(loss_count <= 0) {
                OnClick();
                return;
            }

            _tribe_info.MemberInfo.RandReduce(ConfManager.Instance.SectionAges[(int)AgeType.Adult], loss_count);
            _tribe_info.AllocInfo.ResetAlloc();
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }
    }
}
