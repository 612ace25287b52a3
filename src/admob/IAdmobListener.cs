using UnityEngine;

namespace admob
{
    /// <summary>
    /// 广告监听器
    /// </summary>
    interface IAdmobListener
    {
        /// <summary>
        /// 广告事件回调
        /// </summary>
        /// <param name="adtype">广告类型</param>
        /// <param name="eventName">广告事件名称</param>
        /// <param name="paramString">回传参数</param>
        void onAdmobEvent(string adtype, string eventName, string paramString);
    }
}
