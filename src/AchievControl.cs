using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

/// <summary>
/// Achievement screen; every kind in use is listed in grade order with the item reached in it.
/// </summary>
public class AchievControl : FormControl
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
        base.OnShow();

        //信息面板
        this.InfoPanel.SetActive(false);

        //绑定列表控件
        this.ListControl.LoadData(this.LoadList);
    }

    //显示数据
    private void LoadList(ref int index, ref float height)
    {
        var manager = GameControl.Instance.AchievManager;

        foreach (var kind in ConfManager.Instance.AchievKind3s)
        {
            // Kinds not in use are never reached, so they are not listed.
            if (kind.use == 0)
            {
                continue;
            }

            //显示项目
            this.ShowItem(index, kind, manager.GetAchiev(kind.kind), ref height);
            //步进
            index++;
        }
    }

    //显示项目
    private void ShowItem(int index, AchievKind kind, int reach, ref float height)
    {
        //列表结构
        Transform form = this.ListControl.GetChild(index, "Prefab/AchievItem");
        //文本1
        form.Find("Text1").GetComponent<Text>().text = kind.name;
        // Text2 names the item reached and Text3 marks a kind with none; both are set each time
        // because rows are reused.
        if (reach >= 0)
        {
            form.Find("Text2").GetComponent<Text>().text = ConfManager.Instance.AchievItem1s[reach].name;
            form.Find("Text2").gameObject.SetActive(true);
            form.Find("Text3").gameObject.SetActive(false);
        }
        else
        {
            form.Find("Text2").gameObject.SetActive(false);
            form.Find("Text3").gameObject.SetActive(true);
        }

        //事件按钮
        Button button = form.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { this.ShowInfo(kind); });
        //显示项目
        form.gameObject.SetActive(true);

        //计算高度
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }

    //显示信息
    private void ShowInfo(AchievKind kind)
    {
        //信息面板
        InfoPanel.SetActive(true);

        //大标题
        TitleText.text = kind.name;

        var cmanager = ConfManager.Instance;
        int stat = GameControl.Instance.AchievManager.GetStat(kind.stat);
        string fmt = cmanager.ShowInfos["AchievDesc"];

        // One line per item of the kind: its name, description and the stat against its limit.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        if (cmanager.AchievItem2s.ContainsKey(kind.kind))
        {
            foreach (var item in cmanager.AchievItem2s[kind.kind])
            {
                if (builder.Length > 0)
                {
                    builder.Append("\n");
                }
                builder.Append(string.Format(fmt, item.name, item.desc, stat, item.limit));
            }
        }

        //内容部分
        ContentText.text = builder.ToString();
    }
}
