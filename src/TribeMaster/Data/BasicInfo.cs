////////////////////////////////////////////////////////////
// File: BasicInfo.cs
// Date: 2019/03/07
//
// Brief: 数据-基础信息
////////////////////////////////////////////////////////////
using System.Collections;


namespace TribeMaster.Data
{
    ///////////////
    // 数据管理 //
    //////////////
    public abstract class BasicInfo
    {
        //////////
        // 初始 //
        /////////
        public abstract void Init();

        //////////
        // 初始 //
        /////////
        public abstract void Init(Hashtable table);

        //////////
        // 打包 //
        /////////
        public abstract Hashtable Pack();

        //////////
        // 构造
        //////////
        protected BasicInfo()
        {
        }

        //////////////
        // 通知事件 //
        /////////////
        protected void DoNotifyEvent<T>(NotifyEvent<T> notify_event, T info)
        {
            // Subclasses pass their event field here, so raising an event that has no subscribers
            // does nothing instead of throwing. The info argument is passed unchanged to every
            // handler in the delegate's invocation list.
            if (notify_event != null)
            {
                notify_event(info);
            }
        }
    }
}
