/*
 * Handles the animal-move event with refuse and agree buttons. Refuse applies a random outcome and
 * logs it. Agree applies an outcome too, then picks a result band by GetSpower. The result's
 * effects reuse the outcome's duration, and a share of the fighters is lost. A notice shows the
 * loss; when the loss is above zero, closing it removes that many adults and reopens allocation.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;
using TribeMaster.Conf;
using System.Collections.Generic;

namespace TribeMaster.Event {
    public class AnimalMoveHandler : ActivityEventHandler {
        private NoticeControl _notice_control;
        private AllocControl _alloc_control;

        public AnimalMoveHandler(TribeInfo tribe, PopupControl control, IEventManager manager, NoticeControl notice_control, AllocControl alloc_control) : base(tribe, control, manager) {
            _notice_control = notice_control;
            _alloc_control = alloc_control;
            _popup_info = ConfManager.Instance.PopupInfos["AnimalMove"];
        }

        protected override void OnHandle(EventInfo info) {
            base.OnHandle(info);

            _popup_control.AddButton(_popup_info.first, delegate () {
                    OnRefuseClick(1);
                })
                .AddButton(_popup_info.second, delegate () {
                    OnAgreeClick(2);
                })
                .FinishShow();
        }

        /// <summary>
        /// Handle 1 selects the refuse outcomes. A missing outcome ends the event at once.
        /// </summary>
        private void OnRefuseClick(int handle) {
            EventBack conf = RandomBack(handle);
            if(conf == null) {
                OnClick();
                return;
            }

            HandleBack(conf);

            _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value), false);
            OnClick();
        }

        private void OnAgreeClick(int handle) {
            EventBack conf = RandomBack(handle);
            if(conf == null) {
                OnClick();
                return;
            }

            // The duration is kept so the result's effects last as long as the outcome's effects.
            int days = HandleBack(conf);

            AnimalMove result = CalcResult();
            // With no matching result, the outcome stays applied but no loss or notice follows.
            if(result == null) {
                OnClick();
                return;
            }

            ConfManager conf_mgr = ConfManager.Instance;
            foreach(KeyValuePair<int, float> pair in result.effects) {
                _tribe_info.TempInfo.AddTemp(conf.effect_field, days, pair.Key, pair.Value);
            }

            // The loss is a random percentage of FightCount, truncated. For example, 40 fighters
            // at 25 gives 10, while 3 fighters at 25 gives 0.
            int loss_count = (_tribe_info.FightCount * conf_mgr.Random(result.down_loss, result.up_loss + 1)) / 100;
            string loss_desc = string.Format(result.loss_desc, loss_count);
            _tribe_info.AppendRecord(string.Format(conf.record1, _tribe_info.Name.Value, loss_desc), true);

            _notice_control.Show(delegate () {
                OnNoticeClick(loss_count);
            });
            _notice_control.SetContent(string.Format(conf.popup1, loss_desc, days));
        }

        /// <summary>
        /// Removes the lost members at random from the adult age section, then resets allocations
        /// and shows the allocation form without its close button.
        /// </summary>
        private void OnNoticeClick(int loss_count) {
            if(loss_count == 0) {
                OnClick();
                return;
            }

            _tribe_info.MemberInfo.RandReduce(ConfManager.Instance.SectionAges[(int)AgeType.Adult], loss_count);
            _tribe_info.AllocInfo.ResetAlloc();
            _alloc_control.Show(OnClick);
            _alloc_control.HideClose();
        }

        private AnimalMove CalcResult() {
            List<AnimalMove> animal_moves = null;
            ConfManager conf_mgr = ConfManager.Instance;

            float spower = _tribe_info.GetSpower();

            // Each list is matched by its first entry only: the break leaves the inner loop after
            // one test. The first list whose first entry covers the power is used.
            foreach(List<AnimalMove> list in conf_mgr.AnimalMoves.Values) {
                foreach(AnimalMove conf in list) {
                    if(spower >= conf.down_power && spower <= conf.up_power) {
                        animal_moves = list; 
                    }
                    break;
                }

                if(animal_moves != null) {
                    break;
                }
            }
            if(animal_moves == null) {
                return null;
            }

            // Weighted pick on a draw from 0 to 99. With weights 50, 30, 20, a draw of 65 skips
            // the first entry (65 becomes 15) and lands on the second.
            int calc = conf_mgr.Random(0, 100);
            foreach(AnimalMove conf in animal_moves) {
                if(calc < conf.weight) {
                    return conf;
                } else {
                    calc -= conf.weight;
                }
            }

            // Reached when the weights sum to less than the draw, leaving no result.
            return null;
        }
    }
}
