/*
 * Lets the player pick offerings, limited to the offer_count of the tribe's current fortune tier,
 * with each pick costing one. Confirm turns each chosen id's effects into temporary entries
 * starting at the current surplus day. The confirmed ids are kept in _record_set, and on the next
 * show those rows are pre-checked while the count allows. The assist button shows the same tier
 * table as the help screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TribeMaster.Conf;
using TribeMaster.Data;

public class OfferControl : FormControl
{
    //总数文本
    public Text TotalText;
    //剩余文本
    public Text SurplusText;
    //提示文本
    public Text PromptText;
    //列表控件
    public ListControl ListControl;
    //辅助界面
    public AssistControl AssistControl;

    //总数量
    private int _total_count;
    //使用数量
    private int _use_count;
    //选择集合
    private HashSet<int> _choose_set;
    //记录集合
    private HashSet<int> _record_set;


    private void Awake()
    {
        _use_count = 0;
        _total_count = 0;
        _choose_set = new HashSet<int>();
        // _record_set lives across shows and holds the picks made at the last confirm.
        _record_set = new HashSet<int>();
    }

    //辅助点击
    public void OnAssistClick()
    {
        var cmanager = ConfManager.Instance;

        // One line per fortune tier, each starting with a newline, in the same text the help
        // screen builds for its Offer key.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        string tfmt = cmanager.ShowInfos["FortuneOffer"];
        foreach (var item in cmanager.TribeFortunes)
        {
            builder.Append("\n");
            builder.Append(string.Format(tfmt, item.down_fortune, item.up_fortune, item.offer_count));
        }
        this.AssistControl.Show(null);
        this.AssistControl.SetInfo("Offer", builder.ToString());
    }

    //确定点击
    public void OnConfirmClick()
    {
        //添加事件
        _record_set.Clear();
        // The record is cleared and refilled with the confirmed ids; closing in any other way
        // keeps the previous record.
        OfferItem conf;
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;
        // The current surplus day is the second argument for every temporary effect added below.
        int curr = info.TimeManager.GetSurplusDay();
        foreach (int oid in _choose_set)
        {
            //获取项目
            conf = cmanager.OfferItem1s[oid];
            //添加效果
            foreach (var item in conf.effects)
            {
                // Every key and value pair in the offering's effects becomes one temporary entry,
                // with -1 as the first argument.
                info.TempInfo.AddTemp(-1, curr, item.Key, item.Value);
            }
            //记录效果
            _record_set.Add(oid);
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
        // The budget is the offer_count of the fortune tier matching info.Fortune.Value.
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;

        //获取供奉数量
        _total_count = cmanager.GetTribeFortune(info.Fortune.Value).offer_count;
        this.TotalText.text = _total_count.ToString();

        //刷新使用数量
        _use_count = 0;
        // ChangeUse(0) only refreshes the remaining text. The choice set is then cleared before
        // the list loads, since ShowItem re-adds remembered picks.
        this.ChangeUse(0);

        //数据初始化
        _choose_set.Clear();

        //绑定列表控件
        this.ListControl.LoadData(this.LoadList);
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

    //显示数据
    private void ShowData(ref int index, ref float height)
    {
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;
        // An offering with figure_field above zero is listed only when the tribe has a figure of
        // that field; a value of zero always lists it.
        foreach (var conf in cmanager.OfferItem2s)
        {
            //检测人数
            if (conf.figure_field > 0 && !info.FigureInfo.ExistFigure(conf.figure_field))
            {
                continue;
            }
            //显示项目
            this.ShowItem(index, conf, ref height);
            //步进
            index++;
        }
    }

    //显示项目
    private void ShowItem(int index, OfferItem conf, ref float height)
    {
        //列表结构
        Transform form = this.ListControl.GetChild(index, "Prefab/OfferItem");
        //文本
        form.Find("Text").GetComponent<Text>().text = conf.name;

        //选择控件
        Toggle toggle = form.Find("Toggle").GetComponent<Toggle>();
        // The row's old handler is removed before isOn is restored, so it does not count the pick
        // again.
        toggle.onValueChanged.RemoveAllListeners();
        // No listener is attached at this point, so setting isOn fires nothing and the cost is
        // added here by hand. With a budget of 2 and three remembered rows, the first two are
        // checked and the third stays off.
        if (_use_count < _total_count && _record_set.Contains(conf.id))
        {
            //选中数值
            toggle.isOn = true;
            //加上消耗
            this.ChangeUse(1);
            _choose_set.Add(conf.id);
        }
        else
        {
            toggle.isOn = false;
        }
        // The listener reads toggle.isOn, and it runs again when it resets the toggle itself.
        toggle.onValueChanged.AddListener((a) =>
        {
            if (!toggle.isOn)
            {
                //取消使用
                if (_choose_set.Contains(conf.id))
                {
                    // The refund happens only for ids in the set, so the extra off event from a
                    // rejected pick is ignored.
                    this.ChangeUse(-1);
                    _choose_set.Remove(conf.id);
                }
            }
            else
            {
                //使用数量检测
                if (_use_count >= _total_count)
                {
                    // At the limit, the pick is switched back off and the OfferError3 prompt is
                    // shown; 2 used of 2 rejects a third.
                    toggle.isOn = false;
                    ShowPrompt(ConfManager.Instance.ShowInfos["OfferError3"]);
                }
                else
                {
                    //使用增加
                    this.ChangeUse(1);
                    _choose_set.Add(conf.id);
                }
            }
        });
        //显示项目
        form.gameObject.SetActive(true);

        //计算高度
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Callback for ListControl.LoadData; it forwards to ShowData.
    /// </summary>
    private void LoadList(ref int index, ref float height)
    {
        this.ShowData(ref index, ref height);
    }
}
