/*
 * Builds a reusable popup through chained calls that each return the same instance. StartShow
 * clears the buttons, the close label and the timer. SetTitle, SetContent, SetPrompt, AddButton
 * and SetClose fill the popup in, and FinishShow then sizes the panel and the button list from the
 * height that AddButton accumulated. _button_index and _button_height are the state shared between
 * AddButton and FinishShow, and ResetPanel zeroes both in Awake, StartShow and OnHide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using TribeMaster.Conf;

public class PopupControl : FormControl {

    /// <summary>
    /// Panel height when there are no buttons; FinishShow adds the accumulated button height to it.
    /// </summary>
    public float DefaultHeight;     //默认高度（按钮数为0时高度）
    public float DefaultYPoint;     //默认y轴位置

    public Text TitleText;  //标题文本
    public Text ContentText;    //内容文本
    public Text PromptText; //提示内容文本
    public Text CloseText;  //关闭文本

    public DownTimer DownTimer; //倒计时
    public ListControl ListControl; //表单列控件

    /// <summary>
    /// Also the next ListControl child index AddButton fills, so buttons take children 0, 1, 2 in
    /// order.
    /// </summary>
    private int _button_index;  //按钮数量
    private float _button_height;   //表单高度

    private string _head_str;   //话语起始
    private string _close_str;  //自动关闭显示


    /// <summary>
    /// 初始化(System Init)
    /// </summary>
    private void Awake(){
        ResetPanel();

        _button_index = 0;
        _button_height = 0;
        // Every content string is prefixed with this header, a line break and two indent
        // characters.
        _head_str = ConfManager.Instance.ShowInfos["PopupHead"] + "\n\u3000\u3000";
        _close_str = ConfManager.Instance.ShowInfos["PopupClose"];
    }

    private void ResetPanel() {
        _button_index = 0;
        _button_height = 0;

        ListControl.HideChild();
        CloseText.gameObject.SetActive(false);
        DownTimer.StopTimer();
    }

    /// <summary>
    /// Passed to DownTimer as its update callback; rewrites the close label with the remaining time
    /// through the PopupClose format.
    /// </summary>
    private void TimerUpdate() {
        CloseText.text = string.Format(_close_str, DownTimer.RestTime);
    }


    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        gameObject.SetActive(true);
        // The prompt starts hidden each time, and SetPrompt turns it back on.
        PromptText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 隐藏窗口时调用(override OnHide)
    /// </summary>
    protected override void OnHide() {
        gameObject.SetActive(false);
        ResetPanel();
    }



    /// <summary>
    /// 设置弹出音效
    /// </summary>
    public PopupControl PlaySound(string sound) {
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    /// <summary>
    /// 设置标题
    /// </summary>
    /// <param name="info">标题文本</param>
    public PopupControl SetTitle(string info) {
        TitleText.text = info;
        return this;
    }

    /// <summary>
    /// 设置内容
    /// </summary>
    /// <param name="info">内容文本</param>
    public PopupControl SetContent(string info) {
        ContentText.text = _head_str + info;
        return this;
    }

    /// <summary>
    /// 提示内容
    /// </summary>
    /// <param name="info">提示内容文本</param>
    public PopupControl SetPrompt(string info) {
        PromptText.gameObject.SetActive(true);
        PromptText.text = info;
        return this;
    }

    /// <summary>
    /// 自动关闭(必须调用，否则弹出窗口无法关闭)
    /// </summary>
    /// <param name="call">关闭回调</param>
    /// <param name="time">关闭时间，默认5s</param>
    public PopupControl SetClose(UnityAction call, int time = 5) {
        // The close label only appears once a timer is started here; call and the time in seconds
        // are handed to DownTimer.
        CloseText.gameObject.SetActive(true);
        DownTimer.StartTimer(time, TimerUpdate, call);
        return this;
    }

    /// <summary>
    /// 添加按钮
    /// </summary>
    /// <param name="name">按钮名称</param>
    /// <param name="call">按钮回调</param>
    public PopupControl AddButton(string name, UnityAction call) {
        Transform child_transform = ListControl.GetChild(_button_index, "Prefab/PopupItem");

        Button button = child_transform.GetComponent<Button>();
        // Children are reused across popups, so earlier listeners are removed first.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(call);

        child_transform.Find("Text").GetComponent<Text>().text = name;
        child_transform.gameObject.SetActive(true);

        _button_index++;    //按钮计数
        // Each button adds its own height plus the list spacing, so two buttons 60 high with
        // spacing 10 give 140.
        _button_height += child_transform.GetComponent<RectTransform>().sizeDelta.y + ListControl.Spacing;

        return this;
    }


    /// <summary>
    /// 开始显示(开始表单设计)
    /// </summary>
    public PopupControl StartShow() {
        ResetPanel();
        return this;
    }

    /// <summary>
    /// 完成显示(完成表单设计)
    /// </summary>
    public PopupControl FinishShow() {
        RectTransform panel_rt = ListControl.transform.parent.GetComponent<RectTransform>();
        RectTransform list_rt = ListControl.GetComponent<RectTransform>();

        //重写列表大小(当前高度 + 按钮底座高度 + 按钮占用高度 + 按钮间隔高度)
        panel_rt.sizeDelta = new Vector2(panel_rt.sizeDelta.x,DefaultHeight + _button_height);
        // With that 140, the list becomes 140 high and the panel DefaultHeight + 140.
        list_rt.sizeDelta = new Vector2(list_rt.sizeDelta.x, _button_height);


        //重新定位列表
        ListControl.transform.localPosition = new Vector3(ListControl.transform.localPosition.x, -DefaultYPoint, ListControl.transform.localPosition.z);

        return this;
    }

}
