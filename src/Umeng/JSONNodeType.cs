/*
 * Lists node kinds numbered one to seven, so a default zero matches no named member.
 */
using System;

namespace Umeng
{
    /// <summary>
    /// 节点类型
    /// </summary>
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7
    }
}
