/*
 * Runs in-app purchases through native functions linked into the app, and checks each returned
 * receipt with Apple's receipt verification service before marking a product as paid. Pay and
 * Restore look up a product by id, remember that id, and pass its pay key to the native side.
 * ProvideContent, CancleBuy and NoRestoreProduct are public entry points that report an outcome
 * through the base class callback. ProvideContent posts the receipt, scans the reply for a few
 * fields, and on success stores the paid flag in PlayerPrefs.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;
using TribeMaster.Base;

/// <summary>
/// Holds the fields scanned out of a verification reply; isProduct is not filled in by
/// ParseResponse.
/// </summary>
public class IAPResult
{
    public string purchaseDate;
    public string strBid;
    public string strProductId;
    public string strTransactionId;
    public int iQuantity;
    public int iStatus;
    public byte isProduct;
}

// 内购付费管理类
public class IAPControl : PayControl
{
    /// <summary>
    /// "__Internal" binds these externs to native code linked statically into the player rather
    /// than to a separate library.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void InitIAPManager();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern bool IsProductAvailable();

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void RequstProductInfo(string s);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void BuyProduct(string s);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void RestoreProduct(string s);

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void FinishDeal(string s);

    /// <summary>
    /// Id of the most recent Pay or Restore call, or -1 before any; used for callbacks that cannot
    /// name a product themselves.
    /// </summary>
    private int _pay_id;

    private void Awake()
    {
        // Init must run first, because it creates the dictionary that AddData and GetData use.
        Init();

        _pay_id = -1;

        InitIAPManager();
    }

    // 付费接口
    public void Pay(int id)
    {
        PayData data = GetData(id);

        if (data == null)
        {
            // An unknown id fails at once, without calling the native side.
            DoCallback(id, PayResult.PayError);

            return;
        }

        // Remembered before the native call, so that a later cancel, error or "no restore" reply
        // reports this id.
        _pay_id = id;

        BuyProduct(data.PayKey);
    }

    // 恢复接口
    public void Restore(int id)
    {
        PayData data = GetData(id);

        if (data == null)
        {
            DoCallback(id, PayResult.PayError);

            return;
        }

        _pay_id = id;

        RestoreProduct(data.PayKey);
    }

    // 添加数据
    public override void AddData(int id, string save_key, string pay_key)
    {
        // A missing key reads as 0, so a product counts as paid only when a nonzero value was
        // saved earlier.
        bool is_pay = PlayerPrefs.GetInt(save_key, 0) == 0 ? false : true;

        PayData data = new PayData(id, is_pay, save_key, pay_key);

        // The indexer overwrites any earlier entry that has the same id.
        _data_dict[data.ID] = data;
    }

    // 付费回调
    public void ProvideContent(string s)
    {
        // CheckIAP makes its HTTP requests synchronously, so this call blocks until verification
        // finishes.
        IAPResult result = CheckIAP(s);

        if (result == null)
        {
            DoCallback(_pay_id, PayResult.PayError);

            return;
        }

        // The receipt's product_id is matched against each product's pay key, not its numeric id.
        PayData data = GetData(result.strProductId);

        if (data == null)
        {
            DoCallback(_pay_id, PayResult.PayError);
        }
        else
        {
            data.IsPay = true;

            // Persists the flag under the product's save key, so AddData reads it back as paid on
            // the next launch.
            PlayerPrefs.SetInt(data.SaveKey, 1);
            PlayerPrefs.Save();

            // Reports the id of the matched product rather than _pay_id, so a receipt for another
            // product reports that product.
            DoCallback(data.ID, PayResult.Success);
        }
    }

    public void CancleBuy(string s)
    {
        DoCallback(_pay_id, PayResult.CancelPay);
    }

    public void CommitBuy(string s)
    {
    }

    // 回调
    public void NoRestoreProduct()
    {
        DoCallback(_pay_id, PayResult.NoRestore);
    }

    IAPResult CheckIAP(string provideContent)
    {
        // Wraps the receipt text as the value of "receipt-data" in a one-field JSON body.
        string JSONData = "{\"receipt-data\":\"" + provideContent + "\"}";

        string response = string.Empty;

        // Tries production first; the sandbox is tried only when parsing failed and the reply
        // carries the 21007 status.
        response = HttpPost("https://buy.itunes.apple.com/verifyReceipt", JSONData);

        IAPResult ret = ParseResponse(response);

        if (null == ret && IsSandboxReceipt(response))
        {
            response = HttpPost("https://sandbox.itunes.apple.com/verifyReceipt", JSONData);

            ret = ParseResponse(response);
        }

        return ret;
    }

    // 生产环境返回21007表示该收据属于沙盒环境
    private bool IsSandboxReceipt(string strResponse)
    {
        // The pattern allows whitespace on either side of the colon, so both "status":21007 and
        // "status" : 21007 match.
        return !string.IsNullOrEmpty(strResponse) && Regex.IsMatch(strResponse, "\"status\"\\s*:\\s*21007");
    }

    //自行封装的POST方式接口
    string HttpPost(string strUrl, string strData = "")
    {
        // Any exception, including network failure, is swallowed, and the caller receives an empty
        // string or whatever was read before the failure.
        string strRet = string.Empty;

        try
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(strUrl);
            req.Method = "POST";
            req.ContentType = "application/json;charset=UTF-8";
            
            string Json = strData;
            byte[] bs = Encoding.UTF8.GetBytes(Json);
           
            req.ContentLength = bs.Length;
            Stream reqStream = req.GetRequestStream();
            reqStream.Write(bs, 0, bs.Length);
            reqStream.Close();

            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            Stream stream = response.GetResponseStream();
            StreamReader reader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));
            strRet = reader.ReadToEnd();
            reader.Close();
            stream.Close();
        }
        catch(System.Exception)
        {
        }

        return strRet;
    }

    //解析JSON数据，"status"的值如果为0，表示验证OK
    IAPResult ParseResponse(string strResponse)
    {
        // Reads fields by text search instead of a JSON parser: each value is the text from just
        // after the key pattern up to the next quote, taken from the first occurrence of that key.
        IAPResult iap = new IAPResult();

        int m_PosFlagStart;
        int m_PosFlagEnd;
        string strFlag;

        if (string.IsNullOrEmpty(strResponse))
        {
            return null;
        }

        //purchase_date
        strFlag = "\"purchase_date\":\"";
        // For ..."purchase_date":"X"..., the start lands on X after the pattern, the end lands on
        // the closing quote, and the substring is X.
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("\"", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.purchaseDate = strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart);
        }
        else
        {
            // Any required field that cannot be delimited rejects the whole reply.
            return null;
        }

        //bid
        strFlag = "\"bid\":\"";
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("\"", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.strBid = strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart);
        }
        else
        {
            return null;
        }

        //product_id
        strFlag = "\"product_id\":\"";
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("\"", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.strProductId = strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart);
        }
        else
        {
            return null;
        }

        //original_transaction_id
        strFlag = "\"original_transaction_id\":\"";
        // Finds original_transaction_id so that the transaction_id search below starts after it;
        // when it is absent, IndexOf gives -1 and the search begins at 0.
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);

        //transaction_id
        strFlag = "\"transaction_id\":\"";
        m_PosFlagStart = strResponse.IndexOf(strFlag, m_PosFlagStart + 1);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("\"", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.strTransactionId = strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart);
        }
        else
        {
            return null;
        }

        //quantity
        strFlag = "\"quantity\":\"";
        // quantity is expected as a quoted string; Convert.ToInt32 throws on text that is not a
        // number, and nothing here catches that exception.
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("\"", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.iQuantity = System.Convert.ToInt32(strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart));
        }
        else
        {
            return null;
        }

        //status
        strFlag = "\"status\":";
        // status is unquoted, so its value runs to the next '}'; for example, "status":0} yields
        // "0".
        m_PosFlagStart = strResponse.IndexOf(strFlag, 0);
        m_PosFlagStart += strFlag.Length;
        m_PosFlagEnd = strResponse.IndexOf("}", m_PosFlagStart);
        if (m_PosFlagStart != -1 && m_PosFlagEnd != -1)
        {
            iap.iStatus = System.Convert.ToInt32(strResponse.Substring(m_PosFlagStart, m_PosFlagEnd - m_PosFlagStart));
        }
        else
        {
            return null;
        }

        // Only status 0 counts as a verified receipt.
        if (iap.iStatus != 0)
        {
            return null;
        }

        // The bundle id in the receipt must equal this app's identifier, so receipts issued to
        // other apps are rejected.
        if (iap.strBid != Application.identifier)
        {
            return null;
        }

        return iap;
    }
}
