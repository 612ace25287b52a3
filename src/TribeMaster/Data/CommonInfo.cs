////////////////////////////////////////////////////////////
// File: CommonInfo.cs
// Date: 2019/03/07
//
// Brief: 数据-底层信息
////////////////////////////////////////////////////////////


namespace TribeMaster.Data
{
    ///////////////
    // 数据管理 //
    //////////////
    public abstract class CommonInfo : BasicInfo
    {
        /// <summary>
        /// The owning tribe, shared with every subclass for recalculations and time events.
        /// </summary>
        protected TribeInfo _tribe_info;

        /////////
        // 构造
        ////////
        public CommonInfo(TribeInfo tribe)
        {
            _tribe_info = tribe;
            // The handlers subscribe in the constructor, so the tribe's TimeManager must exist
            // before any subclass is constructed. Because the handlers are virtual, the subclass
            // overrides are the ones called when the events fire.
            _tribe_info.TimeManager.OnDayChange += Dayhandle;
            _tribe_info.TimeManager.OnMonthChange += MonthHandle;
            _tribe_info.TimeManager.OnYearChange += YearHandle;
        }
        
        //////////
        // 日变动
        ////////
        protected virtual void Dayhandle()
        {
        }

        /////////
        // 月变动
        ////////
        protected virtual void MonthHandle()
        {
        }

        //////////
        // 年变动
        /////////
        protected virtual void YearHandle()
        {
        }
    }
}
