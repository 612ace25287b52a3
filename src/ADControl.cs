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
}

//广告回调
public delegate void AdCallback(string name, AdvertType type);
