/*
 * Shows an online leaderboard in three modes, total count, impact and power, fetched from a rank
 * service and cached per mode while the window is open. OnShow clears the cache and shows the
 * count mode, and each mode button calls ShowRank only when the mode changes. ShowRank highlights
 * the chosen button, then either redraws from _data_dict or sends an HTTP GET and shows ShadePanel
 * until Callback runs. Callback caches a successful list and draws it through ShowData and
 * ShowItem, or draws an empty list on any failure. The device identifier taken in Awake marks the
 * player's own row.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TribeMaster.Conf;

public class RankControl : FormControl {

    /// <summary>
    /// Degrees per second the loading image turns while the shade is shown.
    /// </summary>
    public float LoadSpeed = 20.0f;    //图片旋转速度

    public Text TitleText;  //当前标题
    public Text EmptyText;  //空文本

    public Image CountImage;    //总人数按钮
    public Image ImpactImage;   //影响人数按钮
    public Image PowerImage;    //势力按钮

    public Color ChooseColor;   //选中颜色
    public Color NormalColor;   //正常颜色
    public Color MyselfColor;   //自身颜色
    public Color OtherColor;    //其他颜色

    public GameObject LoadImage;    //加载图片
    public GameObject ShadePanel;   //模糊面板

    public ListControl ListControl; //表单列控件
    public AssistControl AssistControl; //辅助窗口

    /// <summary>
    /// Compared against each row's "key" field to find the player's own entries.
    /// </summary>
    private string _device_key; //设备key
    private RankType _rank_type; //排名类型

    /// <summary>
    /// Cached rank lists per type, filled only by successful responses and emptied in OnShow.
    /// </summary>
    private Dictionary<RankType, ArrayList> _data_dict;



    /// <summary>
    /// 初始化(System Init)
    /// </summary>
    private void Awake() {
        _rank_type = RankType.Count;
        _data_dict = new Dictionary<RankType, ArrayList>();

        _device_key = SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 系统刷新(System Loop)
    /// </summary>
    private void Update() {
        //模糊时图片旋转
        if (ShadePanel.activeSelf) {
            // At the default 20, a frame of 0.05 s turns the image by 1 degree.
            LoadImage.transform.Rotate(0, 0, Time.deltaTime * LoadSpeed);
        }
    }



    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnCloseClick(){
        Close();
    }

    /// <summary>
    /// 点击辅助
    /// </summary>
    public void OnAssistClick() {
        AssistControl.Show();
        AssistControl.SetInfo("Rank");
    }

    /// <summary>
    /// 点击排名类型--总人数
    /// </summary>
    public void OnCountClick() {
        // Clicking the active mode does nothing, so it neither redraws nor sends a new request.
        if (_rank_type == RankType.Count) {
            return;
        }

        _rank_type = RankType.Count;
        ShowRank(_rank_type);
    }

    /// <summary>
    /// 点击排名类型--影响人数
    /// </summary>
    public void OnImpactClick() {
        if (_rank_type == RankType.Impact) {
            return;
        }

        _rank_type = RankType.Impact;
        ShowRank(_rank_type);
    }

    /// <summary>
    /// 点击排名类型--势力
    /// </summary>
    public void OnPowerClick() {
        if (_rank_type == RankType.Power) {
            return;
        }

        _rank_type = RankType.Power;
        ShowRank(_rank_type);
    }




    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        base.OnShow();  //父类方法


        _rank_type = RankType.Count;
        _data_dict.Clear();

        ShadePanel.SetActive(false);
        ShowRank(_rank_type);
    }


    /// <summary>
    /// 显示排名
    /// </summary>
    private void ShowRank(RankType type) {
        switch (type) {
            case RankType.Count:
                CountImage.color = ChooseColor;
                ImpactImage.color = NormalColor;
                PowerImage.color = NormalColor;
                // The title is the button's label text with all spaces removed.
                TitleText.text = CountImage.transform.GetChild(0).GetComponent<Text>().text.Replace(" ",string.Empty);
                break;
            case RankType.Impact:
                CountImage.color = NormalColor;
                ImpactImage.color = ChooseColor;
                PowerImage.color = NormalColor;
                TitleText.text = ImpactImage.transform.GetChild(0).GetComponent<Text>().text.Replace(" ", string.Empty);
                break;
            default:
                CountImage.color = NormalColor;
                ImpactImage.color = NormalColor;
                PowerImage.color = ChooseColor;
                TitleText.text = PowerImage.transform.GetChild(0).GetComponent<Text>().text.Replace(" ", string.Empty);
                break;
        }

        // A cached list is redrawn without a request; the delegate captures type, so the lookup
        // uses this mode.
        if (_data_dict.ContainsKey(type)) {
            ListControl.LoadData(delegate (ref int index, ref float height) {
                ShowData(_data_dict[type], type, ref index, ref height);
            });
            return;
        }

        //请求数据
        StringBuilder url = new StringBuilder();
        // The query carries platform, channel, game id, game mode and rank type, with the enums
        // sent as integers, appended to InfoControl's RankUrl.
        url.Append(InfoControl.Instance.RankUrl);
        url.Append("?plat_id="); url.Append(GameConfig.PlatID);
        url.Append("&chnl_id="); url.Append(GameConfig.ChnlID);
        url.Append("&game_id="); url.Append(GameConfig.GameID);
        url.Append("&game_mode="); url.Append((int)GameControl.Instance.GameMode);
        url.Append("&rank_type="); url.Append((int)type);

        // The shade stays active, and the loading image keeps spinning, until Callback hides it.
        ShadePanel.SetActive(true);
        HttpService.Instance.AsyncGet(url.ToString(), delegate (bool flag, string data) {
            Callback(flag,type,data);
        });
    }

    /// <summary>
    /// 请求数据回调
    /// </summary>
    private void Callback(bool flag ,RankType type,string data) {
        ShadePanel.SetActive(false);
        if (flag) {
            try {
                Hashtable table = MiniJson.jsonDecode(data) as Hashtable;

                // The body must be a JSON object whose "code" is 0 and whose "rank_list" is a
                // list; a missing field or a bad number throws and is only logged.
                if (int.Parse(table["code"].ToString()) == 0) {
                    ArrayList list = table["rank_list"] as ArrayList;

                    if (list != null) {
                        // Only valid lists are cached, so a failed mode is requested again the
                        // next time it is chosen.
                        _data_dict[type] = list;
                        ListControl.LoadData(delegate (ref int index, ref float height) {
                            ShowData(list, type, ref index, ref height);
                        });
                        return;
                    }
                }
            } catch (Exception e) {
                Debug.LogError(e.Message);
            }
        }

        // Reached on transport failure, a nonzero code, a missing list or an exception; the empty
        // list makes ShowData show EmptyText.
        ListControl.LoadData(delegate (ref int index, ref float height) {
            ShowData(new ArrayList(), type, ref index, ref height);
        });
    }

    /// <summary>
    /// 显示排名数据
    /// </summary>
    /// <param name="index">项下标（引用类型）</param>
    /// <param name="height">列表高度（引用)类型</param>
    private void ShowData(ArrayList list, RankType type, ref int index, ref float height) {
        // Picks which field of each row table holds the value for this mode.
        string key = string.Empty;
        switch (type) {
            case RankType.Count:
                key = "count";
                break;
            case RankType.Impact:
                key = "impact";
                break;
            default:
                key = "power";
                break;
        }

        foreach (var tmp in list) {
            ShowItem(index, tmp as Hashtable,key, ref height);
            index++;
        }

        // If index is still 0 after the loop, no row was drawn and EmptyText appears.
        if (index == 0) {
            EmptyText.gameObject.SetActive(true);
        } else {
            EmptyText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示列表项
    /// </summary>
    private void ShowItem(int index, Hashtable table, string key, ref float height) {
        Transform item_transform = ListControl.GetChild(index,"Prefab/RankItem");
        // Rank numbers are 1-based, so index 0 shows "1".
        item_transform.GetChild(0).GetComponent<Text>().text = (index + 1).ToString();  //设置排名
        item_transform.GetChild(1).GetComponent<Text>().text = table["name"].ToString() + ConfManager.Instance.ShowInfos["Tribe"];    //设置部落名称
        item_transform.GetChild(2).GetComponent<Text>().text = table[key].ToString();   //设置指定数据
        // A row is marked as the player's when its key contains this device's identifier.
        if (table["key"].ToString().Contains(_device_key)) {
            item_transform.GetComponent<Image>().color = MyselfColor;
        } else {
            item_transform.GetComponent<Image>().color = OtherColor;
        }
        item_transform.gameObject.SetActive(true);
        height += item_transform.GetComponent<RectTransform>().sizeDelta.y;
    }

}
