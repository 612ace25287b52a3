/*
 * Shows a popup notice with a title, content and an optional countdown close. The setters return
 * the instance, so calls can be chained. SetClose shows the close text and starts DownTimer with
 * the given seconds, refreshing the text through TimerUpdate and running the callback at the end.
 * Hiding deactivates the object and stops the timer, so the next notice starts with no countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class NoticeControl : FormControl
{
    //标题文本
    public Text TitleText;
    //内容文本
    public Text ContentText;
    //关闭文本
    public Text CloseText;
    //倒计时器
    public DownTimer DownTimer;

    //关闭格式
    private string _close_str;

    private void Awake()
    {
        // The countdown text is hidden and any timer is stopped before the close format is read.
        this.ResetPanel();

        // Format whose first placeholder receives the timer's RestTime on each update.
        _close_str = ConfManager.Instance.ShowInfos["PopupClose"];
    }

    //重置面板
    private void ResetPanel()
    {
        this.CloseText.gameObject.SetActive(false);
        this.DownTimer.StopTimer();
    }

    //计时更新
    private void TimerUpdate()
    {
        this.CloseText.text = string.Format(_close_str, this.DownTimer.RestTime);
    }

    //确定点击
    public void OnOKClick()
    {
        this.Close();
    }

    //显示开始
    protected override void OnShow()
    {
        // Shows by activating the object directly, without calling the base OnShow.
        this.gameObject.SetActive(true);
    }

    //隐藏开始
    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
        // Resetting after hiding stops a running countdown, so its close callback cannot fire for
        // a notice that is already gone.
        this.ResetPanel();
    }

    //播放声音
    public NoticeControl PlaySound(string sound)
    {
        //播放声音效果
        SoundControl.Instance.PlayEffect(sound);

        return this;
    }

    //设置标题
    public NoticeControl SetTitle(string info)
    {
        //标题文本
        this.TitleText.text = info;
        return this;
    }

    //设置内容
    public NoticeControl SetContent(string info)
    {
        //内容文本
        this.ContentText.text = info;
        return this;
    }

    //设置关闭
    public NoticeControl SetClose(UnityEngine.Events.UnityAction call, int time = 5)
    {
        //关闭文本
        this.CloseText.gameObject.SetActive(true);
        // time defaults to 5; TimerUpdate refreshes the text during the countdown and call runs
        // when it ends.
        this.DownTimer.StartTimer(time, this.TimerUpdate, call);

        return this;
    }
}
