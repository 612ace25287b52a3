/*
 * Holds feature flags, links, version data, an advert table and a recommendation list for the app,
 * read from JSON. Start parses a bundled "info" text asset synchronously, then requests a remote
 * copy; when that request succeeds, ParseData runs again and overwrites the bundled values. The
 * Can* properties combine each flag with the presence of its link or list. AdsList2 returns the
 * advert names in a weighted random order, and ParseData sets NeedUpd from a major/minor version
 * comparison. Other code reads these values through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TribeMaster.Base;

/// <summary>
/// An immutable recommendation entry; Wij is the key used to sort the list.
/// </summary>
public class RecomData
{
    private int _id;
    private string _name;
    private string _icon;
    private string _desc;
    private string _url;
    private int _wij;

    public RecomData(int id, string name, string icon, string desc, string url, int wij)
    {
        _id = id;
        _name = name;
        _icon = icon;
        _desc = desc;
        _url = url;
        _wij = wij;
    }

    public int ID
    {
        get { return _id; }
    }

    public string Name
    {
        get { return _name; }
    }

    public string Icon
    {
        get { return _icon; }
    }

    public string Desc
    {
        get { return _desc; }
    }

    public string Url
    {
        get { return _url; }
    }

    public int Wij
    {
        get { return _wij; }
    }

    // 解析推荐数据
    public static RecomData Parse(Hashtable table)
    {
        // Returns null for a missing table, for any missing required key, or when a number fails
        // to parse.
        if(table == null)
        {
            return null;
        }

        try
        {
            int id;
            string name;
            string icon;
            string desc;
            string url;
            // wij is optional and defaults to 0 when the key is absent.
            int wij = 0;

            if (table.ContainsKey("id") == false)
            {
                return null;
            }

            id = int.Parse(table["id"].ToString());

            if (table.ContainsKey("name") == false)
            {
                return null;
            }

            name = table["name"].ToString();

            if (table.ContainsKey("icon") == false)
            {
                return null;
            }

            icon = table["icon"].ToString();

            if (table.ContainsKey("desc") == false)
            {
                return null;
            }

            desc = table["desc"].ToString();

            if (table.ContainsKey("url") == false)
            {
                return null;
            }

            url = table["url"].ToString();

            if(table.ContainsKey("wij") == true)
            {
                wij = int.Parse(table["wij"].ToString());
            }

            return new RecomData(id, name, icon, desc, url, wij);
        }
        catch (Exception e)
        {
            // Errors such as a non-numeric id are logged, and the entry is skipped.
            Debug.LogError(e.Message);

            return null;
        }
    }
}

// 信息管理类
public class InfoControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static InfoControl Instance = null;      // 静态单例

    private int _pay_flag;                          // 付费标志
    private int _ads_flag;                          // 广告标志
    private int _rcm_flag;                          // 推荐标志
    private int _upd_flag;                          // 更新标志
    private int _frm_flag;                          // 社区标志
    private int _save_flag;                         // 存档标志
    private int _rank_flag;                         // 排行榜标志

    private string _ver_new;                        // 最新版本
    private string _ver_now;                        // 现在版本
    private string _upd_url;                        // 更新链接
    private string _frm_url;                        // 社区链接
    private string _save_url;                       // 存档链接
    private string _rank_url;                       // 排行榜链接
    private string _qq_group;                       // QQ群

    private List<string> _ads_list;                 // 广告列表
    private Dictionary<string, int> _ads_dict;      // 广告字典

    private List<RecomData> _rcm_list;              // 推荐列表

    private bool _need_upd;                         // 是否需要更新

    // 是否能付费
    public bool CanPay
    {
        get { return _pay_flag > 0; }
    }

    // 是否能广告
    public bool CanAds
    {
        get { return _ads_flag > 0; }
    }

    // 是否能推荐
    public bool CanRcm
    {
        get
        {
            // A nonzero flag alone is not enough; at least one parsed recommendation must also
            // exist.
            if(_rcm_flag == 0)
            {
                return false;
            }

            return _rcm_list.Count > 0;
        }
    }

    // 是否能更新
    public bool CanUpd
    {
        get
        {
            if(_upd_flag == 0)
            {
                return false;
            }

            // The link must also be non-empty; Awake and ParseData keep it as string.Empty rather
            // than null.
            return _upd_url != string.Empty;
        }
    }

    // 是否能社区
    public bool CanFrm
    {
        get
        {
            if(_frm_flag == 0)
            {
                return false;
            }

            return _frm_url != string.Empty;
        }
    }

    // 是否能存档
    public bool CanSave
    {
        get
        {
            if(_save_flag == 0)
            {
                return false;
            }

            return _save_url != string.Empty;
        }
    }

    // 是否能排行
    public bool CanRank
    {
        get
        {
            if(_rank_flag == 0)
            {
                return false;
            }

            return _rank_url != string.Empty;
        }
    }

    public string VerNew
    {
        get { return _ver_new; }
    }

    public string VerNow
    {
        get { return _ver_now; }
    }

    public string UpdUrl
    {
        get { return _upd_url; }
    }

    public string FrmUrl
    {
        get { return _frm_url; }
    }

    public string SaveUrl
    {
        get { return _save_url; }
    }

    public string RankUrl
    {
        get { return _rank_url; }
    }

    public string QqGroup
    {
        get { return _qq_group; }
    }

    public List<string> AdsList1
    {
        // Returns the live list in dictionary key order, so callers that change it also change the
        // stored list.
        get { return _ads_list; }
    }

    public List<string> AdsList2
    {
        get
        {
            // Works on a copy of the weights so the stored dictionary is left unchanged.
            int total = 0;
            List<string> list = new List<string>();
            Dictionary<string, int> dict = new Dictionary<string, int>();

            foreach(KeyValuePair<string, int> kvp in _ads_dict)
            {
                total += kvp.Value;
                dict[kvp.Key] = kvp.Value;
            }

            // Draws names without replacement, each with chance weight/total. For example, with
            // A=3 and B=1 the total is 4, a roll of 0–2 picks A and a roll of 3 picks B; the
            // winner is removed and the next draw uses the remaining total.
            while(total > 0 && dict.Count > 0)
            {
                int rand = 0;
                string name = null;

                rand = UnityEngine.Random.Range(0, total);

                foreach(KeyValuePair<string, int> kvp in dict)
                {
                    // A name with weight 0 can never satisfy this test, so once the total reaches
                    // 0 the loop ends and such names are left out.
                    if(rand < kvp.Value)
                    {
                        name = kvp.Key;
                        total -= kvp.Value;
                        break;
                    }

                    rand -= kvp.Value;
                }

                if(name != null)
                {
                    list.Add(name);
                    dict.Remove(name);
                }
            }

            // When every weight is 0, or the dictionary is empty, this falls back to the
            // unshuffled list.
            if(list.Count == 0)
            {
                return _ads_list;
            }

            return list;
        }
    }

    public List<RecomData> RcmList
    {
        get { return _rcm_list; }
    }

    public bool NeedUpd
    {
        get { return _need_upd; }
    }

    // 默认函数
    private void Awake()
    {
        // Defaults leave every feature off and every link empty until ParseData supplies values.
        Instance = this;                                // 静态全局

        _pay_flag = 0;                                  // 付费标志
        _ads_flag = 0;                                  // 广告标志
        _rcm_flag = 0;                                  // 推荐标志
        _upd_flag = 0;                                  // 更新标志
        _frm_flag = 0;                                  // 社区标志
        _save_flag = 0;                                 // 存档标志
        _rank_flag = 0;                                 // 排行榜标志

        _frm_url = string.Empty;                        // 社区链接
        _upd_url = string.Empty;                        // 更新链接
        _save_url = string.Empty;                       // 存档链接
        _rank_url = string.Empty;                       // 排行榜链接
        _qq_group = string.Empty;                       // QQ群

        _ver_now = Application.version;                 // 现在版本号
        // Starting the newest version equal to the current one means no update is flagged unless
        // the config lists a later version.
        _ver_new = _ver_now;                            // 最新版本号

        _ads_list = new List<string>();                 // 广告列表
        _ads_dict = new Dictionary<string, int>();      // 广告字典

        _rcm_list = new List<RecomData>();              // 推荐列表

        _need_upd = false;                              // 是否需要更新
    }

    // 启动调用
    private void Start()
    {
        Load();
    }

    // 加载数据
    private void Load()
    {
        // 同步加载本地数据
        TextAsset asset = Resources.Load<TextAsset>("info");
        // The bundled data is applied first, so values exist even if the remote request fails or
        // never returns.
        ParseData(asset.text);

        // 异步加载远程数据
        HttpService.Instance.AsyncGet("http://config.example:8080/ygbl1/info.txt", Callback);
    }

    // 列表回调
    private void Callback(bool flag, string data)
    {
        // A failed request leaves the bundled values in place.
        if (flag == true)
        {
            ParseData(data);
        }
    }

    // 解析数据
    private bool ParseData(string data)
    {
        try
        {
            // Only the entry under the key "10001" in the top-level JSON object is used.
            string cur_app_key = 10001.ToString();
            Hashtable table = MiniJson.jsonDecode(data) as Hashtable;

            // A missing or non-object entry rejects the data before any stored field changes.
            if (table.ContainsKey(cur_app_key) == false)
            {
                return false;
            }

            table = table[cur_app_key] as Hashtable;

            if (table == null)
            {
                return false;
            }

            // 数据有效才替换旧列表
            _ads_list.Clear();
            _ads_dict.Clear();
            _rcm_list.Clear();

            // Each scalar is overwritten only when its key is present, so keys missing from the
            // remote data keep their bundled values, while the lists above are always rebuilt.
            if (table.ContainsKey("payflag") == true)
            {
                // int.Parse throws on a non-numeric flag; the catch then leaves the lists cleared
                // and any earlier fields already updated.
                _pay_flag = int.Parse(table["payflag"].ToString());
            }

            if (table.ContainsKey("adsflag") == true)
            {
                _ads_flag = int.Parse(table["adsflag"].ToString());
            }

            if (table.ContainsKey("rcmflag") == true)
            {
                _rcm_flag = int.Parse(table["rcmflag"].ToString());
            }

            if (table.ContainsKey("updflag") == true)
            {
                _upd_flag = int.Parse(table["updflag"].ToString());
            }

            if (table.ContainsKey("frmflag") == true)
            {
                _frm_flag = int.Parse(table["frmflag"].ToString());
            }

            if (table.ContainsKey("saveflag") == true)
            {
                _save_flag = int.Parse(table["saveflag"].ToString());
            }

            if (table.ContainsKey("rankflag") == true)
            {
                _rank_flag = int.Parse(table["rankflag"].ToString());
            }

            if (table.ContainsKey("version") == true)
            {
                _ver_new = table["version"].ToString();
            }

            if(table.ContainsKey("qqgroup") == true)
            {
                _qq_group = table["qqgroup"].ToString();
            }

            if (table.ContainsKey("updurl") == true)
            {
                _upd_url = table["updurl"].ToString();
            }

            if (table.ContainsKey("frmurl") == true)
            {
                _frm_url = table["frmurl"].ToString();
            }

            if (table.ContainsKey("saveurl") == true)
            {
                _save_url = table["saveurl"].ToString();
            }

            if (table.ContainsKey("rankurl") == true)
            {
                _rank_url = table["rankurl"].ToString();
            }

            if (table.ContainsKey("adsdict") == true)
            {
                // Fills _ads_dict from the "adsdict" table, and the loop below copies its keys
                // into the ordered name list.
                HashCodeTool.Decode(table["adsdict"] as Hashtable, _ads_dict);

                foreach(string name in _ads_dict.Keys)
                {
                    _ads_list.Add(name);
                }
            }

            if(table.ContainsKey("rcmlist") == true)
            {
                RecomData data2;
                ArrayList list = table["rcmlist"] as ArrayList;

                if(list != null)
                {
                    foreach (object obj in list)
                    {
                        // Entries that are not tables, or that fail to parse, are dropped
                        // silently.
                        data2 = RecomData.Parse(obj as Hashtable);

                        if (data2 != null)
                        {
                            _rcm_list.Add(data2);
                        }
                    }

                    // Sorts by Wij in descending order; List.Sort is not stable, so entries with
                    // equal Wij may appear in any order.
                    _rcm_list.Sort((RecomData x, RecomData y) => {
                        if(x.Wij > y.Wij)
                        {
                            return -1;
                        }
                        else
                        {
                            return x.Wij < y.Wij ? 1 : 0;
                        }
                    });
                }
            }

            // Compares only the first two dot-separated numbers; for example, new "1.3" against
            // current "1.2.5" sets the flag, while "1.2.9" against "1.2.5" does not.
            string[] new_vers = _ver_new.Split('.');
            string[] now_vers = _ver_now.Split('.');

            if(int.Parse(new_vers[0]) > int.Parse(now_vers[0]))
            {
                // The flag is only ever set to true here, so a later parse cannot clear it.
                _need_upd = true;
            }
            else if(int.Parse(new_vers[0]) == int.Parse(now_vers[0]) && int.Parse(new_vers[1]) > int.Parse(now_vers[1]))
            {
                _need_upd = true;
            }

            return true;
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);

            return false;
        }
    }
}
