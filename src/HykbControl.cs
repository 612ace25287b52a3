/*
 * Checks an IAppControl against a remote list and shows a hidden prompt panel when that check
 * reports an expected or unwanted error. Awake finds the panel under the Canvas and wires its
 * button to open a fixed web page. AsyncLoad stores the control, clears its expected and unwanted
 * lists, and starts a coroutine that downloads JSON. ParseJson appends each "expected" and
 * "undesirable" entry to the control, and the coroutine then tells the control that loading has
 * finished. SyncGet does the same download as a blocking request.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TribeMaster.Base;

public class HykbControl : MonoBehaviour, IAppHandler
{
    private GameObject _hykb_panel = null;                      // 好游快爆面板
    private IAppControl _app_control = null;                    // App控制类对象

    /// <summary>
    /// Finds the panel through the scene object named Canvas and hides it until Handle shows it; if
    /// either object is missing, Find returns null and this method throws.
    /// </summary>
    private void Awake()
    {
        GameObject canvas = GameObject.Find("Canvas");

        _hykb_panel = canvas.transform.Find("HykbPanel").gameObject;
        _hykb_panel.SetActive(false);
        Button goto_button = _hykb_panel.transform.Find("BackImage/MsgPanel/GotoButton").gameObject.GetComponent<Button>();
        goto_button.onClick.AddListener(OnGotoClick);
    }

    // 打开好游快爆界面
    private void OnGotoClick()
    {
        Application.OpenURL("https://m.3839.com/a/106261.htm");
    }

    // 同步GET
    private bool SyncGet(string host, string url, string data)
    {
        try
        {
            url = host + url + "api.php" + (data == string.Empty ? string.Empty : "?gid=") + data;

            HttpWebRequest request = null;

            if(url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                // The validation callback on ServicePointManager is process-wide, so once set it
                // also applies to every later HttpWebRequest in the app, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = CheckHttps;
                request = WebRequest.Create(url) as HttpWebRequest;
                request.ProtocolVersion = HttpVersion.Version10;
            }
            else
            {
                request = WebRequest.Create(url) as HttpWebRequest;
            }

            // The timeout is in milliseconds, so the calling thread blocks for at most about ten
            // seconds waiting for the response.
            request.Timeout = 10000;
            request.AllowAutoRedirect = true;
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.2; .NET CLR 1.1.4322; .NET CLR 2.0.50727)";
            request.Accept = "*/*";
            request.Method = "GET";
            request.ContentType = "text/html;charset=UTF-8";

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();

            StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));
            string json_data = reader.ReadToEnd();

            reader.Close();
            stream.Close();
            response.Close();

            // Parsing runs inside the try, so a malformed payload lands in the same catch as a
            // network failure.
            ParseJson(json_data);

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);

            // Clears both lists so entries appended before a failure do not survive as a partial
            // result.
            _app_control.ResetExpected();
            _app_control.ResetUnwanted();

            return false;
        }
    }

    // 异步GET
    private IEnumerator AsyncGet(string host, string url, string data)
    {
        // Builds the URL the same way as SyncGet; the WWW request does not block and is awaited by
        // the yield below.
        url = host + url + "api.php" + (data == string.Empty ? string.Empty : "?gid=") + data;

        WWW www = new WWW(url);

        // Suspends the coroutine until the download finishes or fails.
        yield return www;

        if(www.error != null)
        {
            Debug.LogError(www.error);
        }
        else
        {
            try
            {
                ParseJson(www.text);
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);

                _app_control.ResetExpected();
                _app_control.ResetUnwanted();
            }
        }

        // Runs on every path, including a network error or a parse failure, so the control always
        // learns that loading has ended.
        _app_control.AppendCompleted();
    }

    // 解析Json数据
    private void ParseJson(string data)
    {
        // Empty or null text leaves the control's lists unchanged.
        if(string.IsNullOrEmpty(data) == true)
        {
            return;
        }

        // Any exception from here on, such as a missing key list, propagates to the caller, which
        // clears both lists.
        Hashtable table = MiniJson.jsonDecode(data) as Hashtable;

        if(table.ContainsKey("expected") == true)
        {
            ArrayList list = table["expected"] as ArrayList;

            for(int i = 0; i < list.Count; ++i)
            {
                // Entries are stored as their ToString text, so numbers in the JSON arrive as
                // strings.
                _app_control.AppendExpected(list[i].ToString());
            }
        }

        if (table.ContainsKey("undesirable") == true)
        {
            ArrayList list = table["undesirable"] as ArrayList;

            for(int i = 0; i < list.Count; ++i)
            {
                _app_control.AppendUnwanted(list[i].ToString());
            }
        }
    }

    // 验证服务器证书回调
    private bool CheckHttps(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors error)
    {
        // Accepts the server certificate only when there are no SSL policy errors at all.
        return error == System.Net.Security.SslPolicyErrors.None;
    }

    // 异步读取数据
    public void AsyncLoad(IAppControl control)
    {
        // The control must be stored before the coroutine starts, because AsyncGet and ParseJson
        // both write to it.
        _app_control = control;

        // Starting from empty lists ensures the result reflects only this download.
        _app_control.ResetExpected();
        _app_control.ResetUnwanted();

        StartCoroutine(AsyncGet("https://huodong3.3839.com", "/qudao/kuaibao/", "106261"));
    }

    public void Handle(AppCheck state)
    {
        // Only the two error kinds open the panel; Success and NetworkError leave it hidden.
        if(state == AppCheck.ExpectedErr || state == AppCheck.UnwantedErr)
        {
            _hykb_panel.SetActive(true);
        }
    }
}
