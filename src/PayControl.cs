/*
 * Provides the product record and the shared base for payment controllers. PayData holds an id, a
 * paid flag and the two keys used for storage and purchase. PayControl keeps the records in a
 * dictionary keyed by id, answers lookups by id or pay key, and forwards results to an optional
 * callback. Subclasses must call Init before adding or reading data.
 */
using System.Collections.Generic;
using UnityEngine;

public class PayData
{
    private int _id;
    private bool _is_pay;
    private string _save_key;
    private string _pay_key;

    public PayData(int id, bool is_pay, string save_key, string pay_key)
    {
        _id = id;
        _is_pay = is_pay;
        _save_key = save_key;
        _pay_key = pay_key;
    }

    public int ID { get { return _id; } }

    /// <summary>
    /// The only mutable field, so a successful purchase can flip it without replacing the record.
    /// </summary>
    public bool IsPay
    {
        get { return _is_pay; }
        set { _is_pay = value; }
    }

    public string SaveKey { get { return _save_key; } }

    public string PayKey { get { return _pay_key; } }
}

public abstract class PayControl : MonoBehaviour
{
    public PayCallback Callback;

    protected Dictionary<int, PayData> _data_dict;      // 付费数据

    // 添加数据
    public abstract void AddData(int id, string save_key, string pay_key);

    protected void Init()
    {
        // Until this runs, every other member that uses the dictionary fails.
        _data_dict = new Dictionary<int, PayData>();
    }

    // 是否支付
    public bool IsPay(int id)
    {
        if(_data_dict.ContainsKey(id) == false)
        {
            return false;
        }

        return _data_dict[id].IsPay;
    }

    // 获得数据
    public PayData GetData(int id)
    {
        if(_data_dict.ContainsKey(id) == false)
        {
            return null;
        }

        return _data_dict[id];
    }

    // 获得数据
    public PayData GetData(string pay_key)
    {
        // Linear scan that returns the first record with a matching pay key, or null when none
        // matches.
        foreach(PayData data in _data_dict.Values)
        {
            if(data.PayKey == pay_key)
            {
                return data;
            }
        }

        return null;
    }

    // 回调
    protected void DoCallback(int id, PayResult result)
    {
        // With no callback assigned, results are dropped without error.
        if(Callback != null)
        {
            Callback(id, result);
        }
    }
}
