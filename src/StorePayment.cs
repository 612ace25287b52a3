/// <summary>
/// 购买回调
/// </summary>
public delegate void PayCallback(int id, PayResult result);

/// <summary>
/// 购买响应
/// </summary>
public enum PayResult : byte
{
    /// <summary>
    /// 成功购买
    /// </summary>
    Success,

    /// <summary>
    /// 取消购买
    /// </summary>
    CancelPay,

    /// <summary>
    /// 没有恢复
    /// </summary>
    NoRestore,

    /// <summary>
    /// 购买失败
    /// </summary>
    PayError
}
