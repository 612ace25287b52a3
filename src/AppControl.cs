/*
 * Checks which Android packages are installed and passes a verdict to a handler component. Awake
 * attaches a HykbControl as the handler, and Start lets it load asynchronously with this object as
 * its IAppControl, so it can fill the package lists and then call AppendCompleted. The verdict is
 * Success unless no expected package is found or some unwanted package is found. Expected packages
 * are checked first, and the unwanted check runs only if they pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

// 应用控制器
public class AppControl : MonoBehaviour, IAppControl
{
    // 成员变量
    public static AppControl Instance;
    private IAppHandler _app_handler;
    private List<string> _expected_list;
    private List<string> _unwanted_list;

    // 生命周期
    private void Awake()
    {
        // init
        Instance = this;
        _expected_list = new List<string>();
        _unwanted_list = new List<string>();
        _app_handler = gameObject.AddComponent<HykbControl>();
    }
    private void Start()
    {
        if (_app_handler != null)
        {
            _app_handler.AsyncLoad(this);
        }
    }

    // 添加期望包名
    public void AppendExpected(string package)
    {
        _expected_list.Add(package);
    }

    // 添加不需要的包名
    public void AppendUnwanted(string package)
    {
        _unwanted_list.Add(package);
    }

    // 重置期望包名列表
    public void ResetExpected()
    {
        _expected_list.Clear();
    }

    // 重置不需要的包名列表
    public void ResetUnwanted()
    {
        _unwanted_list.Clear();
    }

    // 添加完毕
    public void AppendCompleted()
    {
        // expected
        AppCheck check = AppCheck.Success;
        if (_expected_list.Count > 0)
        {
            check = AppCheck.ExpectedErr;
            foreach (var item in _expected_list)
            {
                // An Unkown status counts as present here, while the unwanted check below needs a
                // definite Exist to fail.
                if (AppManager.Instance.IsExist(item) != AppStatus.UnExist)
                {
                    check = AppCheck.Success;
                    break;
                }
            }
        }

        // unwanted
        if (check == AppCheck.Success)
        {
            foreach (var item in _unwanted_list)
            {
                if (AppManager.Instance.IsExist(item) == AppStatus.Exist)
                {
                    check = AppCheck.UnwantedErr;
                    break;
                }
            }
        }

        // handle
        if (_app_handler != null)
        {
            _app_handler.Handle(check);
        }
    }
}
