/// <summary>
/// 启动管理器审核控制器
/// </summary>
public interface IAppControl
{
    /// <summary>
    /// 添加期望应用
    /// </summary>
    /// <param name="package">应用名称</param>
    void AppendExpected(string package);

    /// <summary>
    /// 添加意外应用
    /// </summary>
    /// <param name="package">应用名称</param>
    void AppendUnwanted(string package);

    /// <summary>
    /// 重置期望应用
    /// </summary>
    void ResetExpected();

    /// <summary>
    /// 重置意外应用
    /// </summary>
    void ResetUnwanted();

    /// <summary>
    /// 投递完成状态
    /// </summary>
    void AppendCompleted();
}
