/*
 * Runs GET requests on a singleton made on first use. AsyncGet starts a coroutine that waits for
 * the WWW request, then calls the callback once: with true and the body text, or with false and
 * the error text.
 */
using System.Collections;
using UnityEngine;

// 网络服务
public class HttpService : MonoBehaviour
{
    // 请求回调(flag为true时data为返回内容，否则为错误信息)
    public delegate void HttpCallback(bool flag, string data);

    // 成员变量
    private static HttpService _instance;

    // 单例对象
    public static HttpService Instance
    {
        get
        {
            if (_instance == null)
            {
                // The first access creates a dedicated GameObject to host the coroutines.
                _instance = new GameObject("HttpService").AddComponent<HttpService>();
            }
            return _instance;
        }
    }

    // 异步GET
    public void AsyncGet(string url, HttpCallback callback)
    {
        StartCoroutine(GetThread(url, callback));
    }

    // 请求循环
    private IEnumerator GetThread(string url, HttpCallback callback)
    {
        WWW www = new WWW(url);

        yield return www;

        // A non-null error takes the failure path; the body is read only on success.
        if (www.error != null)
        {
            Debug.LogError(www.error);
            callback(false, www.error);
        }
        else
        {
            callback(true, www.text);
        }
    }
}
