using UnityEngine;

// 平台工具
public static class PlatformTool
{
    // 数据目录(以分隔符结尾)
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    // 是否iOS平台
    public static bool IsIOS
    {
        get
        {
#if UNITY_IOS
            return true;
#else
            return false;
#endif
        }
    }

    // 退出应用
    public static void ExitApp()
    {
        Application.Quit();
    }
}
