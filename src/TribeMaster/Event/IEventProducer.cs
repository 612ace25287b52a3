namespace TribeMaster.Event
{
    /// <summary>
    /// 事件生产器
    /// </summary>
    public interface IEventProducer
    {
        /// <summary>
        /// 重置
        /// </summary>
        void Reset();

        /// <summary>
        /// 获取事件触发器处理器
        /// </summary>
        /// <returns>事件触发器</returns>
        EventTrigger GetEventTrigger(string name);

        /// <summary>
        /// 注册事件触发器
        /// </summary>
        void RegisterTrigger(string name, EventTrigger trigger);

        /// <summary>
        /// 移除事件触发器
        /// </summary>
        void UnRegisterTrigger(string name);
    }
}
