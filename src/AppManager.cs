/*
 * Lazily created singleton that wraps the Android PackageManager of the current Unity activity and
 * answers whether a package is installed. If the Java lookup fails in the constructor, the manager
 * stays null and every query reports Unkown.
 */
using System;
using UnityEngine;

// 应用管理器
public class AppManager
{
    // 成员变量
    private static AppManager _instance;
    private AndroidJavaObject _package_manager;

    // 构造函数
    private AppManager()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            _package_manager = activity.Call<AndroidJavaObject>("getPackageManager");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            _package_manager = null;
        }
    }

    // 实例管理器
    public static AppManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppManager();
            }
            return _instance;
        }
    }

    // 是否存在
    public AppStatus IsExist(string package)
    {
        AppStatus status = AppStatus.Unkown;

        try
        {
            if (_package_manager != null)
            {
                // getPackageInfo throws NameNotFoundException on the Java side for a package that
                // is not installed. That exception is caught below and leaves the status Unkown
                // instead of UnExist.
                AndroidJavaObject package_info = _package_manager.Call<AndroidJavaObject>("getPackageInfo", package, 0);
                if (package_info != null)
                {
                    status = AppStatus.Exist;
                }
                else
                {
                    status = AppStatus.UnExist;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        return status;
    }
}
