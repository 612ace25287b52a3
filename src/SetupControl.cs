using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Sound settings; the On/Off buttons show the current state, and clicking one flips it.
/// </summary>
public class SetupControl : FormControl {

    public GameObject EffctOnBtn;   //音效开启按钮
    public GameObject EffctOffBtn;  //音效关闭按钮
    public GameObject MusicOnBtn;   //音乐开启按钮
    public GameObject MusicOffBtn;  //音乐关闭按钮


    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        gameObject.SetActive(true);

        SetEffctButton(SoundControl.Instance.CanEffct);
        SetMusicButton(SoundControl.Instance.CanMusic);
    }

    /// <summary>
    /// 隐藏窗口时调用(override OnHide)
    /// </summary>
    protected override void OnHide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击音效开启按钮(立即生效并且保存)
    /// </summary>
    public void OnEffctOnClick() {
        // The "on" button is shown while effects are enabled, so clicking it turns them off; the
        // second argument is per this method's own comment (take effect at once and save).
        SoundControl.Instance.SetEffct(false,true);
        SetEffctButton(false);
    }

    /// <summary>
    /// 点击音效关闭按钮(立即生效并且保存)
    /// </summary>
    public void OnEffctOffClick() {
        // The "off" button is shown while effects are disabled, so clicking it turns them on.
        SoundControl.Instance.SetEffct(true, true);
        SetEffctButton(true);
    }

    /// <summary>
    /// 点击音乐开启按钮(立即生效并且保存)
    /// </summary>
    public void OnMusicOnClick() {
        // Same inversion as effects: clicking the visible "on" button disables music.
        SoundControl.Instance.SetMusic(false, true);
        SetMusicButton(false);
    }

    /// <summary>
    /// 点击音乐关闭按钮(立即生效并且保存)
    /// </summary>
    public void OnMusicOffClick() {
        SoundControl.Instance.SetMusic(true, true);
        SetMusicButton(true);
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void OnCloseClick(){
        Close();
    }



    /// <summary>
    /// 显示音效开启设置
    /// </summary>
    /// <param name="can_play">是否能播放音效</param>
    private void SetEffctButton(bool can_play) {
        // Exactly one of the two buttons is active at any time.
        EffctOnBtn.SetActive(can_play);
        EffctOffBtn.SetActive(!can_play);
    }

    /// <summary>
    /// 显示音乐开启设置
    /// </summary>
    /// <param name="can_play">是否能播放音乐</param>
    private void SetMusicButton(bool can_play) {
        MusicOnBtn.SetActive(can_play);
        MusicOffBtn.SetActive(!can_play);
    }
}
