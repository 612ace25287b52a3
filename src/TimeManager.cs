/*
 * Keeps an in-game calendar date and moves it forward one day per Work call, raising events when
 * the day, month or year rolls over. The date is zero until Init, and Init does not validate it.
 * Month lengths come from a set of 31-day and a set of 30-day months, and any other month is
 * treated as February with 28 or 29 days under the Gregorian leap rule. The same rule drives the
 * year-length and remaining-day helpers. Dates can also be packed into one yyyymmdd integer and
 * unpacked again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TribeMaster.Base;
using TribeMaster.Conf;

// 时间管理
public class TimeManager : ITimeManager
{
    // 成员变量
    private int _current_year;
    private int _current_month;
    private int _current_day;
    /// <summary>
    /// Months with 31 days; a month in neither set takes the February rule.
    /// </summary>
    private HashSet<int> _big_months;
    private HashSet<int> _sma_months;

    // 构造函数
    public TimeManager()
    {
        _current_year = 0;
        _current_month = 0;
        _current_day = 0;
        _big_months = new HashSet<int>();
        _sma_months = new HashSet<int>();
        _big_months.Add(1);
        _big_months.Add(3);
        _big_months.Add(5);
        _big_months.Add(7);
        _big_months.Add(8);
        _big_months.Add(10);
        _big_months.Add(12);
        _sma_months.Add(4);
        _sma_months.Add(6);
        _sma_months.Add(9);
        _sma_months.Add(11);
    }

    // 事件注册
    public event TimeEvent OnDayChange;
    public event TimeEvent OnMonthChange;
    public event TimeEvent OnYearChange;

    // 当前年
    public int CurrentYear
    {
        get
        {
            return _current_year;
        }
    }

    // 当前月
    public int CurrentMonth
    {
        get
        {
            return _current_month;
        }
    }

    // 当前日
    public int CurrentDay
    {
        get
        {
            return _current_day;
        }
    }

    // 初始化
    public void Init(int year, int month, int day)
    {
        _current_year = year;
        _current_month = month;
        _current_day = day;
    }

    // 工作检测
    public void Work()
    {
        IncreaseDay();
    }

    // 编码时间
    public int EncodeTime()
    {
        // Packs the date as yyyymmdd: year 12, month 3, day 5 becomes 120305. Years above 214748
        // overflow int.
        return _current_year * 10000 + _current_month * 100 + _current_day;
    }

    // 解码时间
    public void DecodeTime(int time, out int year, out int month, out int day)
    {
        // Inverse of EncodeTime: 120305 gives year 12, month 3, day 5.
        year = time / 10000;
        month = (time % 10000) / 100;
        day = time % 100;
    }

    // 年中天数
    public int GetDayByYear()
    {
        return GetDayByYear(_current_year);
    }

    // 年中天数
    public int GetDayByYear(int year)
    {
        // Leap years are divisible by 400, or by 4 but not by 100; for example, 2000 is a leap
        // year and 1900 is not.
        if (year % 400 == 0 || (year % 100 != 0 && year % 4 == 0))
        {
            return 366;
        }
        else
        {
            return 365;
        }
    }

    // 月中天数
    public int GetDayByMonth()
    {
        return GetDayByMonth(_current_year, _current_month);
    }

    // 月中天数
    public int GetDayByMonth(int month)
    {
        return GetDayByMonth(_current_year, month);
    }

    // 月中天数
    public int GetDayByMonth(int year, int month)
    {
        // Month values outside both sets, including invalid ones such as 0 or 13, fall through to
        // the February rule.
        if (_big_months.Contains(month))
        {
            return 31;
        }
        else if (_sma_months.Contains(month))
        {
            return 30;
        }
        else if (year % 400 == 0 || (year % 100 != 0 && year % 4 == 0))
        {
            return 29;
        }
        else
        {
            return 28;
        }
    }

    // 剩余天数, 当前日期算在当月中
    public int GetSurplusDay()
    {
        // Worked example: on month 11, day 29 this gives 30-29=1, then adds 31 for month 12, for a
        // total of 32.
        int day = GetDayByMonth(_current_month) - _current_day;
        for (int i = _current_month + 1; i <= 12; i++)
        {
            day += GetDayByMonth(i);
        }
        return day;
    }

    // 执行天改变
    private void DoDayChange()
    {
        if (OnDayChange != null)
        {
            OnDayChange();
        }
    }

    // 执行月改变
    private void DoMonthChange()
    {
        if (OnMonthChange != null)
        {
            OnMonthChange();
        }
    }

    // 执行年改变
    private void DoYearChange()
    {
        if (OnYearChange != null)
        {
            OnYearChange();
        }
    }

    // 日期递增
    private void IncreaseDay()
    {
        // On a rollover, events fire in year, month, day order, and only after the fields are
        // updated, so day listeners already see the new month and year.
        if (_big_months.Contains(_current_month))
        {
            if (_current_day + 1 > 31)
            {
                // Month 12 is the only month that can end the year, so only this branch increments
                // the year.
                if (_current_month + 1 > 12)
                {
                    _current_year++;
                    _current_month = 1;
                    _current_day = 1;
                    DoYearChange();
                    DoMonthChange();
                    DoDayChange();
                }
                else
                {
                    _current_month++;
                    _current_day = 1;
                    DoMonthChange();
                    DoDayChange();
                }
            }
            else
            {
                _current_day++;
                DoDayChange();
            }
        }
        else if (_sma_months.Contains(_current_month))
        {
            // 30-day months and February never end the year, so these branches only step the
            // month.
            if (_current_day + 1 > 30)
            {
                _current_month++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            }
            else
            {
                _current_day++;
                DoDayChange();
            }
        }
        else if (_current_year % 400 == 0 || (_current_year % 100 != 0 && _current_year % 4 == 0))
        {
            // Leap-year February rolls over after day 29.
            if (_current_day + 1 > 29)
            {
                _current_month++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            }
            else
            {
                _current_day++;
                DoDayChange();
            }
        }
        else
        {
            if (_current_day + 1 > 28)
            {
                _current_month++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            }
            else
            {
                _current_day++;
                DoDayChange();
            }
        }
    }
}
