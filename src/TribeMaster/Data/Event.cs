namespace TribeMaster.Data
{
    /// <summary>
    /// 数据通知变更事件
    /// </summary>
    public delegate void ChangeEvent<T>(T old, T now);

    /// <summary>
    /// 数据通知事件
    /// </summary>
    public delegate void NotifyEvent<T>(T info);

    /// <summary>
    /// 存储数据事件
    /// </summary>
    public delegate void RecordEvent(string data, bool flag);
}
