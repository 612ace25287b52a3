/*
 * Routes ad requests to the ad SDK wrappers attached to this object and tries providers in turn
 * until one succeeds. Awake registers two wrappers under string keys and initialises each one with
 * its key. Availability checks read InfoControl.AdsList1 and show calls read AdsList2. An empty
 * list means every registered wrapper is tried, while a non-empty list tries only the listed keys
 * and skips unknown names. Show calls report attempts and successful shows to CallUmeng.
 * Exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

// 广告控制器
public class AdsControl : MonoBehaviour
{
    // 成员变量
    public static AdsControl Instance;
    /// <summary>
    /// Wrappers keyed by platform name; the configured platform lists must use these exact keys.
    /// </summary>
    protected Dictionary<string, CallAdvert> _advert_dict;

    // 生命周期
    private void Awake()
    {
        // Set before the try, so Instance exists even if a wrapper fails to initialise.
        Instance = this;

        try
        {
            _advert_dict = new Dictionary<string, CallAdvert>();
            // With an empty platform list, providers are tried by enumerating this dictionary,
            // whose order is not defined by the Dictionary contract.
            _advert_dict["admob"] = gameObject.AddComponent<CallAdmob>();
            _advert_dict["txgdt"] = gameObject.AddComponent<CallTxgdt>();
            foreach (var pair in _advert_dict)
            {
                // One catch wraps the whole loop, so if Init throws for one wrapper, the wrappers
                // after it are never initialised.
                pair.Value.Init(pair.Key);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    // 显示条幅
    public void ShowBanner(int width, int height, int pos)
    {
        try
        {
            // conf
            List<string> platform_list = InfoControl.Instance.AdsList2;
            // The loop stops at the first provider whose ShowBanner returns true, so at most one
            // banner is requested.
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.ShowBanner(width, height, pos, "Banner"))
                    {
                        return;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    // Listed names with no registered wrapper are skipped, so a misspelt entry
                    // just drops that provider.
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].ShowBanner(width, height, pos, "Banner"))
                        {
                            return;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    // 隐藏条幅
    public void HideBanner()
    {
        try
        {
            // Hides on every provider because the code does not record which one showed the
            // banner.
            foreach (var item in _advert_dict.Values)
            {
                item.HideBanner("Banner");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }

    // 可以插屏
    public bool CanInsert()
    {
        try
        {
            // conf
            List<string> platform_list = InfoControl.Instance.AdsList1;
            // Checks use AdsList1 while ShowInsert and ShowReward use AdsList2, so this can return
            // true for a provider that the show call never tries.
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.CanInsert())
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].CanInsert())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        // Reached both when no provider is ready and after a caught exception.
        return false;
    }

    // 可以激励
    public bool CanReward()
    {
        try
        {
            // conf
            List<string> platform_list = InfoControl.Instance.AdsList1;
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.CanReward())
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].CanReward())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return false;
    }

    // 显示插屏
    public bool ShowInsert(AdCallback call)
    {
        // AdGain is counted once per request before any provider is tried, and AdShow only when a
        // provider accepts. The gap between the two counts is the number of failed requests.
        try
        {
            // count
            CallUmeng.Instance.AdGain((int)AdvertType.Insert);

            // conf
            List<string> platform_list = InfoControl.Instance.AdsList2;
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    // Each provider gets a fresh delegate that forwards its name and type to the
                    // caller's callback through DoCallback.
                    if (advert.ShowInsert(delegate (string name, AdvertType type)
                    {
                        DoCallback(call, name, type);
                    }))
                    {
                        CallUmeng.Instance.AdShow((int)AdvertType.Insert);
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].ShowInsert(delegate (string name, AdvertType type)
                        {
                            DoCallback(call, name, type);
                        }))
                        {
                            CallUmeng.Instance.AdShow((int)AdvertType.Insert);
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        // callback
        DoCallback(call, string.Empty, AdvertType.None);
        // The failure callback with an empty name and AdvertType.None has just run, so the caller
        // hears back even when this returns false.
        return false;
    }

    // 显示激励
    public bool ShowReward(AdCallback call)
    {
        // Same flow as ShowInsert, but it calls each provider's ShowReward and counts under
        // AdvertType.Reward.
        try
        {
            // count
            CallUmeng.Instance.AdGain((int)AdvertType.Reward);

            // conf
            List<string> platform_list = InfoControl.Instance.AdsList2;
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.ShowReward(delegate (string name, AdvertType type)
                    {
                        DoCallback(call, name, type);
                    }))
                    {
                        CallUmeng.Instance.AdShow((int)AdvertType.Reward);
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].ShowReward(delegate (string name, AdvertType type)
                        {
                            DoCallback(call, name, type);
                        }))
                        {
                            CallUmeng.Instance.AdShow((int)AdvertType.Reward);
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        // callback
        DoCallback(call, string.Empty, AdvertType.None);
        return false;
    }

    /// <summary>
    /// Tries a rewarded ad across the AdsList2 providers first and falls back to an interstitial
    /// from the same list only if no reward shows. The Insert AdGain is counted only when the
    /// reward pass fails.
    /// </summary>
    public bool ShowAdvert(AdCallback call)
    {
        try
        {
            // 激励
            // count
            CallUmeng.Instance.AdGain((int)AdvertType.Reward);

            // conf
            List<string> platform_list = InfoControl.Instance.AdsList2;
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.ShowReward(delegate (string name, AdvertType type)
                    {
                        DoCallback(call, name, type);
                    }))
                    {
                        CallUmeng.Instance.AdShow((int)AdvertType.Reward);
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].ShowReward(delegate (string name, AdvertType type)
                        {
                            DoCallback(call, name, type);
                        }))
                        {
                            CallUmeng.Instance.AdShow((int)AdvertType.Reward);
                            return true;
                        }
                    }
                }
            }

            // 插屏
            // count
            CallUmeng.Instance.AdGain((int)AdvertType.Insert);

            // conf
            if (platform_list.Count == 0)
            {
                foreach (var advert in _advert_dict.Values)
                {
                    if (advert.ShowInsert(delegate (string name, AdvertType type)
                    {
                        DoCallback(call, name, type);
                    }))
                    {
                        CallUmeng.Instance.AdShow((int)AdvertType.Insert);
                        return true;
                    }
                }
            }
            else
            {
                foreach (var platform in platform_list)
                {
                    if (_advert_dict.ContainsKey(platform))
                    {
                        if (_advert_dict[platform].ShowInsert(delegate (string name, AdvertType type)
                        {
                            DoCallback(call, name, type);
                        }))
                        {
                            CallUmeng.Instance.AdShow((int)AdvertType.Insert);
                            return true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        // callback
        DoCallback(call, string.Empty, AdvertType.None);
        return false;
    }

    // 执行回调
    private void DoCallback(AdCallback call, string name, AdvertType type)
    {
        // The null check lets callers pass no callback to any show method.
        if (call != null)
        {
            call.Invoke(name, type);
        }
    }
}
