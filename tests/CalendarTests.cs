/*
 * Checks TimeManager's leap years: the day after 28 February in 2000 and 1900, and the number of
 * days in each of those years.
 */
using Xunit;

public class CalendarTests
{
    [Fact]
    public void LeapYearsFollowTheGregorianRule()
    {
        TimeManager time = new TimeManager();
        time.Init(2000, 2, 28);
        time.Work();
        Assert.Equal(29, time.CurrentDay);

        // 1900 divides by 100 but not by 400, so it is no leap year and 28 February is followed by
        // 1 March; 2000 divides by 400 and gets a 29th.
        time.Init(1900, 2, 28);
        time.Work();
        Assert.Equal(new[] { 1900, 3, 1 }, new[] { time.CurrentYear, time.CurrentMonth, time.CurrentDay });
        Assert.Equal(366, time.GetDayByYear(2000));
        Assert.Equal(365, time.GetDayByYear(1900));
    }
}
