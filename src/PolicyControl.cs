/*
 * Shows every configured policy as a row with up to three option buttons and lets the player
 * choose one. ShowData rebuilds _image_dict each time the list is loaded. ShowItem registers each
 * row's button images under its policy id and wires each shown button to OnOptClick. OnOptClick
 * uses that map to reset the row's colors, stores the choice in PolicyInfo and highlights the
 * clicked button.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TribeMaster.Conf;
using TribeMaster.Data;

public class PolicyControl : FormControl {

    public ListControl ListControl; //表单列控件

    public Color ChooseColor;
    public Color NormalColor;

    /// <summary>
    /// Maps a policy id to the images of its Button1 to Button3, including hidden ones.
    /// </summary>
    private Dictionary<int, List<Image>> _image_dict;



    /// <summary>
    /// 初始化(System Init)
    /// </summary>
    private void Awake() {
        _image_dict = new Dictionary<int, List<Image>>();
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnCloseClick(){
        Close();
    }

    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        base.OnShow();  //父类方法

        ListControl.LoadData(ShowData);
    }

    /// <summary>
    /// 显示政策列表
    /// </summary>
    /// <param name="index">项下标（引用类型）</param>
    /// <param name="height">列表高度（引用)类型</param>
    private void ShowData(ref int index, ref float height) {
        // Cleared first because rows are reused by index and their images are registered again
        // below.
        _image_dict.Clear();
        foreach (var conf in ConfManager.Instance.PolicyItem2s) {
            ShowItem(index, conf, ref height);
            index++;
        }
    }

    private void ShowItem(int index, PolicyItem conf, ref float height) {
        _image_dict[conf.id] = new List<Image>();

        Transform item_transform = ListControl.GetChild(index, "Prefab/PolicyItem");
        item_transform.Find("Text1").GetComponent<Text>().text = conf.name;
        Text text = item_transform.Find("Text2").GetComponent<Text>();   //政策描述
        Dictionary<int, PolicyOpt> opt_dict = ConfManager.Instance.PolicyOpts[conf.id];

        int choose = StageManager.Instance.TribeInfo.PolicyInfo.GetPolicy(conf.id);
        // Option keys 1 to 3 map to Button1 to Button3; a missing key hides that button.
        for (int i = 1;i < 4;++i) {
            Transform but_trans = item_transform.Find("Button" + i);
            Button but = but_trans.GetComponent<Button>();
            Image im = but_trans.GetComponent<Image>();

            if (!opt_dict.ContainsKey(i)){
                but.gameObject.SetActive(false);
                _image_dict[conf.id].Add(im);
                continue;
            }

            PolicyOpt opt_conf = opt_dict[i];

            but.gameObject.SetActive(true);
            // Rows are reused, so old listeners are removed before the new one is added; opt_conf
            // and im are declared inside the loop, so each lambda keeps its own option and image.
            but.onClick.RemoveAllListeners();
            but.onClick.AddListener(() => OnOptClick(conf.id, opt_conf, text, im));
            but.transform.GetChild(0).GetComponent<Text>().text = opt_conf.name;

            // The stored choice from GetPolicy gets ChooseColor and supplies the row's description
            // text.
            if (i == choose) {
                im.color = ChooseColor;
                text.text = opt_conf.desc;
            } else {
                im.color = NormalColor;
            }

            _image_dict[conf.id].Add(im);
        }
        
        item_transform.gameObject.SetActive(true);
        height += item_transform.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// 政策选项点击
    /// </summary>
    private void OnOptClick(int id, PolicyOpt conf, Text text, Image image) {
        // All images of this policy are reset before the clicked one is highlighted, so only one
        // looks selected.
        foreach (var im in _image_dict[id]) {
            im.color = NormalColor;
        }

        TribeInfo info = StageManager.Instance.TribeInfo;
        info.PolicyInfo.SetPolicy(id, conf.opt);

        text.text = conf.desc;
        image.color = ChooseColor;
    }
}
