namespace TribeMaster.Base
{
    /// <summary>
    /// Handlers take no arguments, so they must read CurrentYear, CurrentMonth or CurrentDay from
    /// the manager themselves. The interface does not say in what order the day, month and year
    /// events fire when one day also starts a new month or year, so handlers should not rely on one
    /// event having run before another.
    /// </summary>
    public delegate void TimeEvent();

    /// <summary>
    /// 时间管理器
    /// </summary>
    public interface ITimeManager
    {
        /// <summary>
        /// 当前年
        /// </summary>
        int CurrentYear { get; }

        /// <summary>
        /// 当前月
        /// </summary>
        int CurrentMonth { get; }

        /// <summary>
        /// 当前日
        /// </summary>
        int CurrentDay { get; }

        /// <summary>
        /// 日变更事件
        /// </summary>
        event TimeEvent OnDayChange;

        /// <summary>
        /// 月变更事件
        /// </summary>
        event TimeEvent OnMonthChange;

        /// <summary>
        /// 年变更事件
        /// </summary>
        event TimeEvent OnYearChange;

        /// <summary>
        /// 取得日数
        /// </summary>
        /// <returns> 计算当天为第几天 </returns>
        int GetDayByYear();

        /// <summary>
        /// 取得指定年的日数
        /// </summary>
        /// <returns>计算指定年的总天数</returns>
        /// <param name="year">年</param>
        int GetDayByYear(int year);

        /// <summary>
        /// 取得月的天数
        /// </summary>
        /// <returns>计算当天月是第几天</returns>
        int GetDayByMonth();

        /// <summary>
        /// 取得指定月的天数
        /// </summary>
        /// <param name="month">月</param>
        int GetDayByMonth(int month);

        /// <summary>
        /// 取得指定年指定月的天数
        /// </summary>
        /// <param name="year">年</param>
        /// <param name="month">月</param>
        int GetDayByMonth(int year, int month);

        /// <summary>
        /// 获得本月剩余的天数
        /// </summary>
        /// <returns>返回剩余天数</returns>
        int GetSurplusDay();
    }
}
