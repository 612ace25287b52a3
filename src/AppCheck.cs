/*
 * Declares result codes for an app check and the three presence states of an app.
 */
using UnityEngine;

// 应用检测状态
public enum AppCheck
{
    Success = 0,
    ExpectedErr = 1,
    UnwantedErr = 2,
    NetworkError = 3,
}

// 应用存在状态
public enum AppStatus
{
    Unkown = 0,
    Exist = 1,
    UnExist = 2,
}
