/*
 * Panel that offers fortune for watching an ad. The small button plays an insert ad and the big
 * button a reward ad, each only if AdsControl reports one is available; otherwise it prompts
 * GodfError1. The ad's result type goes to Callback. Failed shows GodfError2. Any other type
 * starts AsyncHandle, which closes the panel and adds that advert kind's configured fortune to the
 * tribe. The content text shows both kinds' fortune and the tribe's current and maximum fortune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class GodfControl : FormControl 
{
    public Text ContentText;
    public Text PromptText;

    public void OnCloseClick()
    {
        Close();
    }

    public void OnSmaClick()
    {
        if (!AdsControl.Instance.CanInsert())
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError1"]);
        }
        else
        {
            AdsControl.Instance.ShowInsert((string name, AdvertType type) => {
                // The ad type comes back as an int; Failed means failure, and any other kind
                // grants that kind's fortune.
                Callback((int)type);
            });
        }
    }

    public void OnBigClick()
    {
        if (!AdsControl.Instance.CanReward())
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError1"]);
        }
        else
        {
            AdsControl.Instance.ShowReward((string name, AdvertType type) => {
                Callback((int)type);
            });
        }
    }

    protected override void OnShow()
    {
        gameObject.SetActive(true);
        // The prompt is hidden each time the panel opens, so an earlier error does not carry over.
        PromptText.gameObject.SetActive(false);
        ShowData();
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    private void ShowData()
    {
        ConfManager cmanager = ConfManager.Instance;
        var tinfo = StageManager.Instance.TribeInfo;
        // The Insert and Reward advert kinds hold the fortune shown for the small and big ads.
        AdvertKind conf1 = cmanager.AdvertKinds[(int)AdvertType.Insert];
        AdvertKind conf2 = cmanager.AdvertKinds[(int)AdvertType.Reward];
        ContentText.text = string.Format(cmanager.ShowInfos["GodfDesc"], conf1.fortune, conf2.fortune, 
                                         tinfo.Fortune.Value, tinfo.Fortune.Max);
    }

    private void ShowPrompt(string info)
    {
        PromptText.gameObject.SetActive(true);
        PromptText.text = info;
    }

    private void Callback(int ad_kind)
    {
        if (ad_kind == (int)AdvertType.Failed)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["GodfError2"]);
        }
        else
        {
            StartCoroutine(AsyncHandle(ad_kind));
        }
    }

    private IEnumerator AsyncHandle(int ad_kind)
    {
        // After a 0.1 second wait, the panel closes and then the reward is applied.
        yield return new WaitForSeconds(0.1f);
        Close();
        // The ad type is the key into AdvertKinds, so an insert ad grants the same fortune
        // ShowData listed first and a reward ad the second.
        AdvertKind conf = ConfManager.Instance.AdvertKinds[ad_kind];
        TribeInfo info = StageManager.Instance.TribeInfo;
        info.Fortune.Change(conf.fortune);
        info.Godf.Update(false);
    }
}
