/*
 * Fills the population window with the tribe's totals per age group and, on demand, a list of
 * per-age rows. Awake reads two format strings from ShowInfos. OnShow hides the detail panel and
 * writes the group summary from StageManager's TribeInfo and the young, adult and old SectionAge
 * entries. OnDetailClick opens the panel and hands ShowListData to ListControl.LoadData, which
 * receives back the next row index and the accumulated height.
 */
using UnityEngine;
using UnityEngine.UI;

using TribeMaster.Conf;
using TribeMaster.Data;

public class PeopleControl : FormControl {

    public ListControl ListControl; //表单列控件
    public Text TCountText; //总人口文本
    public Text YDivideText;    //幼童划分文本
    public Text YTCountText;    //幼童总数文本
    public Text YSCountText;    //幼童人口文本
    public Text MDivideText;    //壮年划分文本
    public Text MTCountText;    //壮年总数文本
    public Text MSCountText;    //壮年人口文本
    public Text ODivideText;    //老年划分文本
    public Text OTCountText;    //老年总数文本
    public Text OSCountText;    //老年人口文本

    public GameObject ListPanel;    //人口详情面板

    private string _t_desc; //部落总数中描述
    private string _s_desc; //部落男女人口中描述


    /// <summary>
    /// 初始化(System Init)
    /// </summary>
    private void Awake() {
        
        // Both keys must exist in ShowInfos, or the dictionary indexer throws when the window
        // wakes; _t_desc is later formatted with one count and _s_desc with the two split counts.
        _t_desc = ConfManager.Instance.ShowInfos["PeopleTDesc"];
        _s_desc = ConfManager.Instance.ShowInfos["PeopleSDesc"];
        
    }

    /// <summary>
    /// 点击信息关闭
    /// </summary>
    public void OnInfoCloseClick() {
        Close();
    }

    /// <summary>
    /// 点击列表关闭
    /// </summary>
    public void OnListCloseClick() {
        ListPanel.SetActive(false);
    }

    /// <summary>
    /// 点击查看详情
    /// </summary>
    public void OnDetailClick() {
        ListPanel.SetActive(true);
        ListControl.LoadData(ShowListData);
    }

    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        base.OnShow();  //父类方法

        ListPanel.SetActive(false);
        
        ShowInfoData();
    }

    /// <summary>
    /// 显示人口数据
    /// </summary>
    private void ShowInfoData() {
        int count = 0;
        int more = 0;
        int less = 0;
        // more and less are passed by ref, so each section's split is read from them after
        // GetCount returns that section's total.
        TribeInfo info = StageManager.Instance.TribeInfo;
        
        TCountText.text = info.TotalCount.ToString();   //显示总人口

        // Sections are looked up by the young, adult and old keys; each key must exist in
        // SectionAges or the indexer throws.
        SectionAge section = ConfManager.Instance.SectionAges[(int)AgeType.Young];
        count = info.GetCount(section, ref more, ref less);
        YDivideText.text = section.down_limit + "~" + section.up_limit;
        YTCountText.text = string.Format(_t_desc, count);
        YSCountText.text = string.Format(_s_desc, more, less);

        section = ConfManager.Instance.SectionAges[(int)AgeType.Adult];
        // Reset so the adult values start from zero rather than from the young section's results;
        // the old section is reset the same way below.
        more = 0;
        less = 0;
        count = info.GetCount(section, ref more, ref less);
        MDivideText.text = section.down_limit + "~" + section.up_limit;
        MTCountText.text = string.Format(_t_desc, count);
        MSCountText.text = string.Format(_s_desc, more, less);

        section = ConfManager.Instance.SectionAges[(int)AgeType.Old];
        more = 0;
        less = 0;
        count = info.GetCount(section, ref more, ref less);
        ODivideText.text = section.down_limit + "~" + section.up_limit;
        OTCountText.text = string.Format(_t_desc, count);
        OSCountText.text = string.Format(_s_desc, more, less);
    }

    /// <summary>
    /// 显示部落详情列表数据
    /// </summary>
    /// <param name="index">项下标（引用类型）</param>
    /// <param name="height">列表高度（引用)类型</param>
    private void ShowListData(ref int index, ref float height) {
        int limit_age = ConfManager.Instance.GlobalInfos["AgeLimit"];

        // Ages run from 0 to AgeLimit inclusive, and index only advances when a row is shown, so
        // empty ages leave no gap. For example, with AgeLimit 3 and people only at ages 1 and 3,
        // rows 0 and 1 are filled.
        for (int age = 0; age <= limit_age; ++age) {
            if (ShowItem(index, age, ref height)) {
                index++;
            }
        }
    }

    private bool ShowItem(int index, int age, ref float height) {
        int male;
        int female;

        TribeInfo info = StageManager.Instance.TribeInfo;
        // The per-age count comes from FigureInfo plus, if present, the member record looked up by
        // CurrentYear minus age, so year 50 and age 10 look up 40.
        int count = info.FigureInfo.GetCount(age,out male,out female);
        MemberData member =  info.MemberInfo.GetMember(info.TimeManager.CurrentYear - age);
        if (member != null) {
            count += member.TotalCount;
            male += member.MaleCount;
            female += member.FemaleCount;
        }

        // An age with nobody returns false, so the caller does not advance the index.
        if (count == 0) {
            return false;
        }

        Transform item_transform = ListControl.GetChild(index,"Prefab/PeopleItem");
        item_transform.Find("Text1").GetComponent<Text>().text = age.ToString();
        item_transform.Find("Text2").GetComponent<Text>().text = count.ToString();
        item_transform.Find("Text3").GetComponent<Text>().text = male.ToString();
        item_transform.Find("Text4").GetComponent<Text>().text = female.ToString();
        item_transform.gameObject.SetActive(true);
        // The row's own height is added to the running list height that LoadData receives.
        height += item_transform.GetComponent<RectTransform>().sizeDelta.y;

        return true;
    }
}
