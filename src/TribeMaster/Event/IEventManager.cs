namespace TribeMaster.Event
{
    /// <summary>
    /// 事件管理器
    /// </summary>
    public interface IEventManager
    {
        /// <summary>
        /// 重置事件管理器
        /// </summary>
        void Reset();

        /// <summary>
        /// 分配一个事件信息
        /// </summary>
        /// <returns>返回事件信息</returns>
        EventInfo AllocEvent();

        /// <summary>
        /// 释放一个事件信息
        /// </summary>
        /// <param name="info">事件信息</param>
        void DelocEvent(EventInfo info);

        /// <summary>
        /// 追加一个事件消息
        /// </summary>
        /// <param name="info">事件消息</param>
        void AppendEvent(EventInfo info);

        /// <summary>
        /// 弹出一个事件消息
        /// </summary>
        /// <returns>返回事件信息</returns>
        EventInfo RemoveEvent();

        /// <summary>
        /// 获取事件处理器
        /// </summary>
        /// <param name="name">事件名称</param>
        /// <returns> 返回事件处理器 </returns>
        EventHandler GetEventHandler(string name);

        /// <summary>
        /// 注册事件处理器
        /// </summary>
        /// <param name="name">事件名称</param>
        /// <param name="handler">事件处理器</param>
        void RegisterHandler(string name, EventHandler handler);

        /// <summary>
        /// 移除事件处理器
        /// </summary>
        /// <param name="name">事件名称</param>
        void UnRegisterHandler(string name);
    }
}
