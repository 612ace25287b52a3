/*
 * Lets the player take in Wife-type figures, paying for them with tribe influence. Each show
 * clears earlier picks and rolls a talent for every Wife figure; the range comes from the BornItem
 * for the tribe's Ident, or 20 to 100 when there is none. Rows are the existing children of
 * ListPanel taken by position. Toggling a row adds or refunds its need_impact against a budget of
 * Cimpact.Intv. Confirm adds each chosen figure with its rolled talent, subtracts its cost and
 * adjusts the relation with its home tribe.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

public class MarryControl : FormControl
{
    //总数文本
    public Text TotalText;
    //剩余文本
    public Text SurplusText;
    //提示文本
    public Text PromptText;
    //列表面板
    public GameObject ListPanel;

    //总数量
    private int _total_count;
    //使用数量
    private int _use_count;
    //选择集合
    private HashSet<int> _choose_set;
    //天赋记录
    private Dictionary<int, int> _talent_dict;

    private void Awake()
    {
        // The collections are created once here and only cleared in OnShow, so the toggle lambdas
        // always refer to the same instances.
        _use_count = 0;
        _total_count = 0;
        _choose_set = new HashSet<int>();
        _talent_dict = new Dictionary<int, int>();
    }

    //确定点击
    public void OnConfirmClick()
    {
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;

        //迁入人才
        FigureItem conf;
        // Each chosen figure is added and paid for with its need_impact from the influence.
        foreach (int fid in _choose_set)
        {
            conf = cmanager.FigureItems[fid];
            info.FigureInfo.AddFigure(conf, _talent_dict[fid]);
            // Each pick costs its own need_impact; picking costs 3 and 4 lowers influence by 7.
            info.Cimpact.Change(-conf.need_impact);

            //调整部落关系
            SocialData item = info.SocialInfo.GetSocial(conf.tribe);
            // The relation is only changed when the figure's tribe has a social entry whose Status
            // is above zero.
            if (item != null && item.Status > 0)
            {
                item.ChangeRelation(conf.add_relation);
            }
        }

        //关闭界面
        this.Close();
    }

    //显示开始
    protected override void OnShow()
    {
        base.OnShow();

        //界面显示
        this.PromptText.gameObject.SetActive(false);

        int index = 0;
        BornItem born = null;
        //数据初始化
        _use_count = 0;
        // Picks and talents from an earlier show are discarded, so talents are rolled again each
        // time the panel opens.
        _choose_set.Clear();
        _talent_dict.Clear();

        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;

        //获取影响力数量
        _total_count = info.Cimpact.Intv;
        // The budget is fixed for this show; later changes to influence are not reflected until
        // the panel is shown again.
        this.TotalText.text = _total_count.ToString();

        //刷新使用数量
        this.ChangeUse(0);

        int ftype = (int)FigureKind.Wife;
        if (cmanager.BornItems.ContainsKey(info.Ident))
        {
            born = cmanager.BornItems[info.Ident];
        }

        //刷新数据
        foreach (var conf in cmanager.FigureItems.Values)
        {
            if (conf.type == ftype)
            {
                if (born == null)
                {
                    // Without a born entry the fixed arguments 20 and 100 are used; the born path
                    // passes talent[1] + 1 as the upper argument, so talent [30, 60] calls
                    // Random(30, 61).
                    _talent_dict[conf.id] = cmanager.Random(20, 100);
                }
                else
                {
                    _talent_dict[conf.id] = cmanager.Random(born.talent[0], born.talent[1] + 1);
                }
                //显示项目
                this.ShowItem(index, conf);
                //索引递进
                index++;
            }
        }
    }

    //改变使用
    private void ChangeUse(int count)
    {
        //计算使用数量
        _use_count += count;

        //刷新文本
        this.SurplusText.text = (_total_count - _use_count).ToString();
    }

    //显示提示
    private void ShowPrompt(string info)
    {
        this.PromptText.text = info;
        this.PromptText.gameObject.SetActive(true);
    }

    //显示项目
    private void ShowItem(int index, FigureItem conf)
    {
        //天赋数值
        int talent_value = this._talent_dict[conf.id];
        // The field name labels the talent value, for example "name:57". Rows are taken by
        // position from ListPanel, which must have a child for every Wife figure.
        FieldItem field = ConfManager.Instance.FieldItems[conf.field];

        //列表结构
        Transform form = ListPanel.transform.GetChild(index);
        //文本1
        form.Find("Text1").GetComponent<Text>().text = conf.name;
        //文本2
        form.Find("Text2").GetComponent<Text>().text = field.name + ":" + talent_value;
        //文本3
        form.Find("Text3").GetComponent<Text>().text = conf.need_impact.ToString();

        //选择控件
        Toggle toggle = form.Find("Toggle").GetComponent<Toggle>();
        // isOn is reset while the previous listener is still attached; that listener finds nothing
        // to refund because _choose_set was cleared in OnShow.
        toggle.isOn = false;
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener((a) =>
        {
            // The listener reads toggle.isOn rather than its argument, and it also runs again when
            // it sets isOn itself.
            if (!toggle.isOn)
            {
                //取消使用
                if (_choose_set.Contains(conf.id))
                {
                    // A refund only happens for ids actually in the set, so the extra off event
                    // from a rejected pick changes nothing.
                    this.ChangeUse(-conf.need_impact);
                    _choose_set.Remove(conf.id);
                }
            }
            else
            {
                //使用数量检测
                if (_use_count + conf.need_impact > _total_count)
                {
                    // A rejected pick is switched back off; with a budget of 10, 6 used and a cost
                    // of 5, 11 exceeds 10 and the prompt is shown.
                    toggle.isOn = false;
                    ShowPrompt(ConfManager.Instance.ShowInfos["MarryError1"]);
                }
                else
                {
                    //使用增加
                    this.ChangeUse(conf.need_impact);
                    // Adds the cost first, then records the id so confirm can add this figure.
                    _choose_set.Add(conf.id);
                }
            }
        });
        //显示项目
        form.gameObject.SetActive(true);
    }
}
