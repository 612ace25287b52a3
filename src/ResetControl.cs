/*
 * Lets the player restart the game in one of three ways, directly or after an interstitial or
 * rewarded advert, and shows what each way grants. ShowData builds the description from BornItems,
 * looked up by the current level and each advert kind's born value. Every path ends in DoReopen,
 * which rejects a Failed advert result and otherwise closes the window and calls HandleReopen a
 * moment later.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TribeMaster.Conf;

public class ResetControl : FormControl {

    public Text ContentText;
    public Text PromptText; //提示词文本



    /// <summary>
    /// 点击关闭
    /// </summary>
    public void OnCloseClick() {
        Close();
    }

    /// <summary>
    /// 点击初始荒岛重开
    /// </summary>
    public void OnWRandomClick() {
        DoReopen((int)AdvertType.WRandom);
    }

    /// <summary>
    /// 点击随机插屏重开
    /// </summary>
    public void OnZRandomClick() {
        // Without an interstitial ready, the player sees ReopenError1 and no advert is shown.
        if (!AdsControl.Instance.CanInsert()) {
            ShowPrompt(ConfManager.Instance.ShowInfos["ReopenError1"]);
            return;
        }

        // The advert callback supplies the advert type to reopen with; DoReopen turns a Failed
        // type into an error prompt.
        AdsControl.Instance.ShowInsert(delegate (string name ,AdvertType type) {
            DoReopen((int)type);
        });
    }

    /// <summary>
    /// 点击随机视频重开
    /// </summary>
    public void OnTRandomClick() {
        if (!AdsControl.Instance.CanReward()) {
            ShowPrompt(ConfManager.Instance.ShowInfos["ReopenError1"]);
            return;
        }

        AdsControl.Instance.ShowReward(delegate (string name, AdvertType type) {
            DoReopen((int)type);
        });
    }




    /// <summary>
    /// 显示窗口时调用(override OnShow)
    /// </summary>
    protected override void OnShow() {
        gameObject.SetActive(true);
        PromptText.gameObject.SetActive(false);

        ShowData();
    }

    /// <summary>
    /// 隐藏窗口时调用(override OnHide)
    /// </summary>
    protected override void OnHide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    private void ShowData() {
        ConfManager cm = ConfManager.Instance;
        int level = GameControl.Instance.BornManager.GetLevel();
        // Keys are the level times 100 plus the kind's born value, so level 2 and born 3 give 203;
        // each key must exist in BornItems.
        BornItem w_conf = cm.BornItems[level * 100 + cm.AdvertKinds[(int)AdvertType.WRandom].born];
        BornItem z_conf = cm.BornItems[level * 100 + cm.AdvertKinds[(int)AdvertType.ZRandom].born];
        BornItem t_conf = cm.BornItems[level * 100 + cm.AdvertKinds[(int)AdvertType.TRandom].born];
        // ReopenDesc takes twelve arguments: the count and talent ranges for the direct,
        // interstitial and rewarded paths, in that order.
        ContentText.text = string.Format(cm.ShowInfos["ReopenDesc"], w_conf.count[0], w_conf.count[1], w_conf.talent[0], w_conf.talent[1],
            z_conf.count[0], z_conf.count[1], z_conf.talent[0], z_conf.talent[1],
            t_conf.count[0], t_conf.count[1], t_conf.talent[0], t_conf.talent[1]);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    private void ShowPrompt(string info) {
        PromptText.gameObject.SetActive(true);
        PromptText.text = info;
    }

    /// <summary>
    /// 执行重开
    /// </summary>
    private void DoReopen(int ad_kind) {
        if (ad_kind == (int)AdvertType.Failed) {
            ShowPrompt(ConfManager.Instance.ShowInfos["ReopenError2"]);
            return;
        }
        StartCoroutine(AsyncHandle(ad_kind));
    }

    /// <summary>
    /// 异步处理
    /// </summary>
    private IEnumerator AsyncHandle(int ad_kind) {
        // WaitForSeconds counts scaled time, so Close and HandleReopen run 0.1 s later in game
        // time, and never while Time.timeScale is 0.
        yield return new WaitForSeconds(0.1f);
        Close();
        StageManager.Instance.HandleReopen(ad_kind);
    }

}
