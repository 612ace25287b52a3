/*
 * Declares the advert kinds, several names of which share one value, and the callback that reports
 * an advert by name and kind.
 */
using UnityEngine;
using UnityEngine.UI;

//广告类型
public enum AdvertType
{
    None = 1,
    Banner = 2,
    Insert = 3,
    Reward = 4,
    Native = 5,
    WRandom = 0,        //初始重开
    ZRandom = Insert,   //插屏重开
    TRandom = Reward,   //激励重开
    Failed = None,      //广告失败
}

//广告回调
public delegate void AdCallback(string name, AdvertType type);
