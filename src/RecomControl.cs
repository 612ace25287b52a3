/*
 * Lists recommended items from InfoControl's RcmList. Each row reuses the TechItem prefab with a
 * fixed default icon and a button that opens the item's link. LoadData drives ShowData, which adds
 * one row per entry and advances the shared index.
 */
using UnityEngine;
using UnityEngine.UI;


public class RecomControl : FormControl {

    public Sprite DefaultIcon;	//默认图标

    public ListControl ListControl; //表单列控件



    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnCloseClick() {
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
    /// 显示列表
    /// </summary>
    /// <param name="index">项下标（引用类型）</param>
    /// <param name="height">列表高度（引用)类型</param>
    private void ShowData(ref int index, ref float height) {
        foreach (var data in InfoControl.Instance.RcmList) {
            ShowItem(index, data, ref height);

            index++;
        }
    }

    private void ShowItem(int index, RecomData data,ref float height) {
        Transform item_transform = ListControl.GetChild(index, "Prefab/TechItem");  //显示的内容预设为TechItem

        item_transform.Find("Image").GetComponent<Image>().sprite = DefaultIcon;
        item_transform.Find("Text1").GetComponent<Text>().text = data.Name;
        item_transform.Find("Text2").GetComponent<Text>().text = data.Desc;
        Button but = item_transform.Find("Button").GetComponent<Button>();
        // Rows are reused, so earlier listeners are cleared; the click reports data.ID through
        // RcClick before opening data.Url.
        but.onClick.RemoveAllListeners();
        but.onClick.AddListener(() => {
            CallUmeng.Instance.RcClick(data.ID);
            Application.OpenURL(data.Url);
        });

        item_transform.gameObject.SetActive(true);
        // Each row's height is added to the total the list uses.
        height += item_transform.GetComponent<RectTransform>().sizeDelta.y;
    }
}
