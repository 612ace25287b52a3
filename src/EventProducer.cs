/*
 * Decides each day which event triggers fire, looking triggers up by config key in a dictionary
 * filled by RegisterTrigger. Fixed triggers come from TriggerFixed entries matched against the
 * current date. Random triggers get a date in _trigger_date: HandleYear redraws it for
 * TriggerRand1 entries and HandleMonth for TriggerRand2 entries. WorkRand fires a trigger when
 * today matches its stored date. Each firing runs Start, Work and Stop in that order. An exception
 * in one entry is logged and the loop moves on to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Event;

public class EventProducer : IEventProducer
{
    /// <summary>
    /// A month and day pair that defaults to the first of the first month.
    /// </summary>
    protected class EventDate
    {
        public int month;
        public int day;

        public EventDate()
        {
            month = 1;
            day = 1;
        }

        public EventDate(int month, int day)
        {
            this.month = month;
            this.day = day;
        }
    }

    private TimeManager _time_manager;
    private Dictionary<string, EventTrigger> _trigger_dict;
    private Dictionary<string, EventDate> _trigger_date;
    public EventProducer(TimeManager manager)
    {
        _time_manager = manager;
        _trigger_dict = new Dictionary<string, EventTrigger>();
        _trigger_date = new Dictionary<string, EventDate>();
    }

    public void Work()
    {
        WorkFixed();
        WorkRand();
    }

    public void HandleYear()
    {
        ConfManager cmanager = ConfManager.Instance;
        foreach (TriggerRand1 conf in cmanager.TriggerRand1s)
        {
            if (!_trigger_date.ContainsKey(conf.key))
            {
                _trigger_date[conf.key] = new EventDate();
            }

            EventDate date = _trigger_date[conf.key]; 
            // The month is drawn uniformly from the configured list. Random's upper bound is
            // excluded, as its use as a list index shows, so the day falls from 2 through the
            // month's last day (2 to 30 for a 30-day month). Day 1 is never drawn.
            date.month = conf.random_month[cmanager.Random(0, conf.random_month.Count)];
            date.day = cmanager.Random(2, _time_manager.GetDayByMonth(date.month) + 1);
        }
    }

    public void HandleMonth()
    {
        ConfManager cmanager = ConfManager.Instance;
        // The length of the current month is read once and used for every TriggerRand2 entry.
        int day_size = _time_manager.GetDayByMonth(_time_manager.CurrentMonth);
        foreach (TriggerRand2 conf in cmanager.TriggerRand2s)
        {
            if (!_trigger_date.ContainsKey(conf.key))
            {
                _trigger_date[conf.key] = new EventDate();
            }

            EventDate date = _trigger_date[conf.key];
            date.month = _time_manager.CurrentMonth;
            // For an excluded month the stored month becomes -1, which differs from the current
            // month just stored, so the trigger stays silent. Its day is left unchanged.
            if (conf.except_month.Contains(date.month))
            {
                date.month = -1;
            }
            else
            {
                date.day = cmanager.Random(2, day_size + 1);
            }
        }
    }

    private void WorkFixed()
    {
        int year = _time_manager.CurrentYear;
        int month = _time_manager.CurrentMonth;
        int day = _time_manager.CurrentDay;
        ConfManager cmanager = ConfManager.Instance;
        foreach (TriggerFixed conf in cmanager.TriggerFixeds)
        {
            try
            {
                if (!_trigger_dict.ContainsKey(conf.key))
                {
                    Debug.LogError(conf.key);
                    continue;
                }

                // A positive year acts as a period: with year 3 the trigger can fire only in years
                // 3, 6, 9 and so on. Zero or a negative value means every year.
                if (conf.year > 0 && year % conf.year != 0)
                {
                    continue;
                }

                EventTrigger trigger;
                // There are three matches: the exact month and day; a negative month with a set
                // day, which fires every month on that day; and a negative month and day, which
                // fires every day.
                if (month == conf.month && day == conf.day)
                {
                    trigger = _trigger_dict[conf.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
                else if (conf.month < 0 && day == conf.day)
                {
                    trigger = _trigger_dict[conf.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
                else if (conf.month < 0 && conf.day < 0)
                {
                    trigger = _trigger_dict[conf.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
            }
            catch (Exception error)
            {
                Debug.LogError(error.Message);
            }
        }
    }

    private void WorkRand()
    {
        int month = _time_manager.CurrentMonth;
        int day = _time_manager.CurrentDay;
        foreach (KeyValuePair<string, EventDate> pair in _trigger_date)
        {
            try
            {
                // A dated key with no registered trigger is logged each day it is checked and
                // never fires.
                if (!_trigger_dict.ContainsKey(pair.Key))
                {
                    Debug.LogError(pair.Key);
                    continue;
                }

                if (month == pair.Value.month && day == pair.Value.day)
                {
                    EventTrigger trigger = _trigger_dict[pair.Key];
                    // If Start or Work throws, Stop is skipped and the catch below logs the
                    // message.
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
            }
            catch (Exception error)
            {
                Debug.LogError(error.Message);
            }
        }
    }

    /// <summary>
    /// Marks every registered trigger as not working; the stored random dates are kept.
    /// </summary>
    public void Reset()
    {
        foreach (EventTrigger trigger in _trigger_dict.Values)
        {
            trigger.IsWork = false;
        }
    }

    public EventTrigger GetEventTrigger(string name)
    {
        if (!_trigger_dict.ContainsKey(name))
        {
            return null;
        }

        return _trigger_dict[name];
    }

    public void RegisterTrigger(string name, EventTrigger trigger)
    {
        _trigger_dict[name] = trigger;
    }

    public void UnRegisterTrigger(string name)
    {
        _trigger_dict.Remove(name);
    }
}
