/*
 * Base for popup-driven event handlers. Its OnHandle opens the popup with the configured sound,
 * title and content. Subclasses then add buttons or replace the content, and a click ends the
 * event through Finish. It also holds weighted pickers that choose config rows by the tribe's
 * fortune level, plus HandlePeople, which adds random people to the tribe.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public class CommonHandler : EventHandler
    {
        protected PopupInfo _popup_info;
        protected PopupControl _popup_control;
        public CommonHandler(TribeInfo tribe, PopupControl control, IEventManager manager)
            : base(tribe, control, manager)
        {
            // Each subclass constructor sets this afterwards; it must be set before OnHandle,
            // which reads it.
            _popup_info = null;
            _popup_control = control;
        }

        protected override void OnHandle(EventInfo info)
        {
            _popup_control.StartShow().PlaySound(_popup_info.sound).SetTitle(_popup_info.title).SetContent(_popup_info.content);
        }

        protected override void OnFinish()
        {
        }

        protected virtual void OnClick()
        {
            Finish();
        }

        /// <summary>
        /// The weights need not sum to any fixed total, since the draw runs up to their sum. E.g.
        /// weights 2, 5 and 3 with a draw of 6 pass the first (6 ≥ 2, leaving 4) and pick the
        /// second. A zero total returns null.
        /// </summary>
        protected RandomFigure1 GetRandomFigure1()
        {
            int weights = 0;
            ConfManager conf_mgr = ConfManager.Instance;
            foreach (RandomFigure1 item in conf_mgr.RandomFigure1s)
            {
                weights += item.weight;
            }
            if(weights == 0)
            {
                return null;
            }
            int num = conf_mgr.Random(0, weights);
            foreach (RandomFigure1 item in conf_mgr.RandomFigure1s)
            {
                if(num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        protected RandomFigure2 GetRandomFigure2()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if(!conf_mgr.RandomFigure2s.ContainsKey(fortune_level))
            {
                return null;
            }
            // Unlike GetRandomFigure1, the draw runs from 0 to 100 rather than to the weight sum,
            // so rows summing under 100 leave a chance of null. E.g. weights 30 and 50 with a draw
            // of 90 fall through both.
            int num = conf_mgr.Random(0, 100);
            foreach(RandomFigure2 item in conf_mgr.RandomFigure2s[fortune_level])
            {
                if(num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        protected RandomFigure3 GetRandomFigure3()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomFigure3s.ContainsKey(fortune_level))
            {
                return null;
            }
            int num = conf_mgr.Random(0, 100);
            foreach (RandomFigure3 item in conf_mgr.RandomFigure3s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        protected RandomPeople2 GetRandomPeople2()
        {
            ConfManager conf_mgr = ConfManager.Instance;
            int fortune = _tribe_info.Fortune.Value;
            int fortune_level = conf_mgr.GetTribeFortune(fortune).level;
            if (!conf_mgr.RandomPeople2s.ContainsKey(fortune_level))
            {
                return null;
            }
            int num = conf_mgr.Random(0, 100);
            foreach (RandomPeople2 item in conf_mgr.RandomPeople2s[fortune_level])
            {
                if (num < item.weight)
                {
                    return item;
                }
                num -= item.weight;
            }
            return null;
        }

        /// <summary>
        /// Adds up to count people, each with an age and sex from a freshly drawn RandomPeople2
        /// row; the current year minus the age gives the birth year. A null row stops the loop
        /// early.
        /// </summary>
        protected void HandlePeople(int count)
        {
            RandomPeople2 item = null;
            ConfManager conf_mgr = ConfManager.Instance;
            int curYear = _tribe_info.TimeManager.CurrentYear;
            int age = 0;
            for (int i = 0;i < count;i++)
            {
                item = GetRandomPeople2();
                if(item == null)
                {
                    break;
                }
                // The age is drawn between down_age and up_age inclusive, given the +1.
                age = conf_mgr.Random(item.down_age, item.up_age + 1);
                // Draw below male_rate takes the first (male) slot, at or above it the second.
                if(item.male_rate > conf_mgr.Random(0, 100))
                {
                    _tribe_info.MemberInfo.UpdMember(curYear - age,1,0);
                }
                else
                {
                    _tribe_info.MemberInfo.UpdMember(curYear - age, 0, 1);
                }
            }
            // Called once after the loop, even when no one was added.
            _tribe_info.DoCountChange();
        }
    }
}
