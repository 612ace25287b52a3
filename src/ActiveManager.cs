/*
 * Owns the pay control that records which activation types are bought, and translates its results
 * for UI callers. Init adds a CodeControl to the game object, registers every configured
 * ActiveItem with it and subscribes OnCallback. The Active overloads and Restore store the
 * caller's callback, then ask the pay control. OnCallback maps PayResult to ActiveResult, and
 * DoCallback delivers it once. IsActive, GetData and GetFuncInfo read the same pay control.
 */
using System;
using UnityEngine;
using TribeMaster.Conf;

public class ActiveManager
{
    private GameControl _control;
    private PayControl _pay_control;
    /// <summary>
    /// Only one request waits at a time. A new Active or Restore call replaces the callback, so an
    /// earlier caller is not answered.
    /// </summary>
    private ActiveCallback _call_back;

    public ActiveManager(GameControl control)
    {
        _call_back = null;
        _control = control;
        _pay_control = null;
    }

    public void Init()
    {
        try
        {
            // A failure here leaves _pay_control null. After that, IsActive returns false, GetData
            // returns null, GetFuncInfo falls back to normal_num, and every request reports Error.
            CodeControl code = _control.gameObject.AddComponent<CodeControl>();
            code.Init(8, "文明起源", "ACTIVATION_CODE_KEY_PLACEHOLDER");
            foreach (ActiveItem item in ConfManager.Instance.ActiveItems.Values)
            {
                code.AddData(item.id, item.key, item.adr_key);
            }

            code.Callback += OnCallback;
            _pay_control = code;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            _pay_control = null;
        }
    }

    public void Active(ActiveType type, ActiveCallback call)
    {
        _call_back = call;
        int id = (byte)type;

        try
        {
            // Without a store control, PayError goes through OnCallback at once, so the caller's
            // callback still runs, synchronously.
            IAPControl iap = _pay_control as IAPControl;
            if (null == iap)
            {
                OnCallback(id, PayResult.PayError);
                return;
            }

            iap.Pay(id);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            OnCallback(id, PayResult.PayError);
        }
    }

    public void Active(ActiveType type, string code, ActiveCallback call)
    {
        _call_back = call;
        int id = (byte)type;

        try
        {
            CodeControl control = _pay_control as CodeControl;
            if (null == control)
            {
                OnCallback(id, PayResult.PayError);
                return;
            }

            control.Pay(id, code);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            OnCallback(id, PayResult.PayError);
        }
    }

    public void Restore(ActiveType type, ActiveCallback call)
    {
        _call_back = call;
        int id = (byte)type;

        try
        {
            IAPControl iap = _pay_control as IAPControl;
            if (null == iap)
            {
                OnCallback(id, PayResult.PayError);
                return;
            }

            iap.Restore(id);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
            OnCallback(id, PayResult.PayError);
        }
    }

    public PayData GetData(ActiveType type)
    {
        if (null == _pay_control)
        {
            return null;
        }

        return _pay_control.GetData((byte)type);
    }

    public bool IsActive(ActiveType type)
    {
        if (null == _pay_control)
        {
            return false;
        }

        return _pay_control.IsPay((byte)type);
    }

    /// <summary>
    /// Unknown keys give 0. Otherwise the result is active_num once active_id is paid and
    /// normal_num before that, e.g. normal 3 and active 5 give 5 after purchase.
    /// </summary>
    public int GetFuncInfo(string key)
    {
        ConfManager conf = ConfManager.Instance;
        if (!conf.ActiveFuncs.ContainsKey(key))
        {
            return 0;
        }

        ActiveFunc func = conf.ActiveFuncs[key];
        if (null != _pay_control && _pay_control.IsPay(func.active_id))
        {
            return func.active_num;
        }

        return func.normal_num;
    }

    private void OnCallback(int id, PayResult result)
    {
        // The int id is narrowed to byte before casting back to ActiveType, matching the byte
        // casts used when sending.
        ActiveType type = (ActiveType)(byte)id;

        switch (result)
        {
            case PayResult.Success:
                // A successful Advert purchase hides the ad banner before the caller is told.
                if (type == ActiveType.Advert)
                {
                    AdsControl.Instance.HideBanner();
                }

                DoCallback(type, ActiveResult.Success);
                break;
            case PayResult.PayError:
                DoCallback(type, ActiveResult.Error);
                break;
            case PayResult.NoRestore:
                DoCallback(type, ActiveResult.NoRestore);
                break;
            case PayResult.CancelPay:
                DoCallback(type, ActiveResult.Cancel);
                break;
        }
    }

    /// <summary>
    /// Cleared after one call, so any further result from the pay control reaches no one until a
    /// new request sets a callback.
    /// </summary>
    private void DoCallback(ActiveType type, ActiveResult result)
    {
        if (null != _call_back)
        {
            _call_back(type, result);
            _call_back = null;
        }
    }
}
