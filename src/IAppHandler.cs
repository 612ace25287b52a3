/// <summary>
/// 启动管理器审核处理器
/// </summary>
public interface IAppHandler
{
    /// <summary>
    /// 异步加载
    /// </summary>
    /// <param name="control">处理器控制器</param>
    void AsyncLoad(IAppControl control);

    /// <summary>
    /// 投递请求
    /// </summary>
    /// <param name="state">审核状态</param>
    void Handle(AppCheck state);
}
