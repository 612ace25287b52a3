// Stand-in for the ad SDK wrappers (AdMob, Tencent GDT): no real ad is shown. Interstitial and
// rewarded ads are always ready, "play" at once, and report the ad type through the callback as
// the SDK does after a finished ad; banners print when shown and hidden.
using System;
using UnityEngine;

public abstract class CallAdvert : MonoBehaviour
{
    private string _name;
    private bool _banner;

    public void Init(string name)
    {
        _name = name;
    }

    public bool ShowBanner(int width, int height, int pos, string id)
    {
        if (!_banner)
        {
            _banner = true;
            Console.WriteLine("[ads] " + _name + " banner " + width + "x" + height + " shown");
        }
        return true;
    }

    public void HideBanner(string id)
    {
        if (_banner)
        {
            _banner = false;
            Console.WriteLine("[ads] " + _name + " banner hidden");
        }
    }

    public bool CanInsert()
    {
        return true;
    }

    public bool CanReward()
    {
        return true;
    }

    public bool ShowInsert(AdCallback call)
    {
        Console.WriteLine("[ads] " + _name + " interstitial ad played");
        call(_name, AdvertType.Insert);
        return true;
    }

    public bool ShowReward(AdCallback call)
    {
        Console.WriteLine("[ads] " + _name + " rewarded ad played");
        call(_name, AdvertType.Reward);
        return true;
    }
}
