/*
 * Lists every legend from config and shows the details of a clicked one in a separate info panel.
 * Achieved legends, as reported by LegendManager.IsExist, are listed before unachieved ones, and
 * each group keeps config order. An achieved row shows Text3 and an unachieved row shows Text2. A
 * click fills the panel's title with the legend name and its content with the population and
 * technology requirements.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class LegendControl : FormControl
{
    //标题文本
    public Text TitleText;
    //内容文本
    public Text ContentText;
    //信息面板
    public GameObject InfoPanel;
    //列表控件
    public ListControl ListControl;

    //列表关闭点击
    public void OnListCloseClick()
    {
        this.Close();
    }

    //信息关闭点击
    public void OnInfoCloseClick()
    {
        this.InfoPanel.SetActive(false);
    }

    //显示开始
    protected override void OnShow()
    {
        // The info panel is hidden on each show, so a panel left open from an earlier visit does
        // not cover the fresh list.
        base.OnShow();

        //信息面板
        this.InfoPanel.SetActive(false);

        //绑定列表控件
        this.ListControl.LoadData(this.LoadList);
    }

    //显示数据
    private void ShowData(ref int index, ref float height)
    {
        var cmanager = ConfManager.Instance;
        var manager = GameControl.Instance.LegendManager;

        //达成记录
        foreach (var conf in cmanager.LegendItem1s)
        {
            // The list is walked twice with one shared index so the second group continues after
            // the first; with A, B and C where only C is achieved, the rows come out C, A, B.
            if (manager.IsExist(conf.id))
            {
                //显示项目
                this.ShowItem(index, conf, true, ref height);
                //步进
                index++;
            }
        }

        //尚未达成
        foreach (var conf in cmanager.LegendItem1s)
        {
            if (!manager.IsExist(conf.id))
            {
                //显示项目
                this.ShowItem(index, conf, false, ref height);
                //步进
                index++;
            }
        }
    }

    //显示项目
    private void ShowItem(int index, LegendItem conf, bool unlocked, ref float height)
    {
        //列表结构
        Transform form = this.ListControl.GetChild(index, "Prefab/LegendItem");
        //文本1
        form.Find("Text1").GetComponent<Text>().text = conf.name;
        //文本2
        if (unlocked)
        {
            // Exactly one of Text2 and Text3 is visible on each row, which matters because a
            // reused row may still carry the other state from an earlier fill.
            form.Find("Text2").gameObject.SetActive(false);
            form.Find("Text3").gameObject.SetActive(true);
        }
        else
        {
            form.Find("Text2").gameObject.SetActive(true);
            form.Find("Text3").gameObject.SetActive(false);
        }

        //事件按钮
        Button button = form.GetComponent<Button>();
        // Old handlers are dropped so a click opens only this row's legend.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { this.ShowInfo(conf); });
        //显示项目
        form.gameObject.SetActive(true);

        //计算高度
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }

    //显示信息
    private void ShowInfo(LegendItem conf)
    {
        //信息面板
        InfoPanel.SetActive(true);

        ///标题部分
        //大标题
        TitleText.text = conf.name;

        var cmanager = ConfManager.Instance;
        // One requirement line is written per technology id in tech_limit.
        int count = conf.tech_limit.Count;
        // fmt1 takes the population limit and fmt2 takes a technology name.
        string fmt1 = cmanager.ShowInfos["LegendCDesc"];
        string fmt2 = cmanager.ShowInfos["LegendTDesc"];

        //文本动作
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        //人口数量
        builder.Append(string.Format(fmt1, conf.count_limit));
        builder.Append("\n");
        // Every tech line except the last is followed by a newline, so two techs give "P\nT1\nT2".
        // With no techs, the loop is skipped and the text ends with the newline after the
        // population line.
        for (int i = 0; i < count; i++)
        {
            if (i < count -1)
            {
                // Tech ids are resolved to display names through FieldTech1s.
                builder.Append(string.Format(fmt2, cmanager.FieldTech1s[conf.tech_limit[i]].name));
                builder.Append("\n");
            }
            else
            {
                builder.Append(string.Format(fmt2, cmanager.FieldTech1s[conf.tech_limit[i]].name));
            }
        }
        
        //内容部分
        ContentText.text = builder.ToString();
    }

    /// <summary>
    /// Callback handed to ListControl.LoadData; it forwards to ShowData.
    /// </summary>
    private void LoadList(ref int index, ref float height)
    {
        this.ShowData(ref index, ref height);
    }
}
