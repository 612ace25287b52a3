/*
 * Fills a detail panel with the current tribe's stats each time the form is shown. OnShow runs the
 * base show logic and then ShowData, which reads StageManager's TribeInfo and writes each value
 * into its Text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailControl : FormControl {
    public Text NameText;
    public Text ScaleText;
    public Text ForuneText;
    public Text TimpactText;
    public Text CimpactText;
    public Text ReputeText;
    public Text PhysicText;
    public Text WisdomText;
    public Text PowerText;

    public void OnCloseClick() {
        Close();
    }

    protected override void OnShow() {
        base.OnShow();
        ShowData();
    }

    private void ShowData() {
        TribeMaster.Data.TribeInfo tribe = StageManager.Instance.TribeInfo;
        int count = tribe.TotalCount;
        // The scale label comes from the tribe level config, looked up by the tribe's total member
        // count.
        TribeMaster.Conf.TribeLevel level_info = TribeMaster.Conf.ConfManager.Instance.GetTribeLevel(count);

        NameText.text = tribe.Name.Value + TribeMaster.Conf.ConfManager.Instance.ShowInfos["Tribe"];
        ScaleText.text = level_info.name;
        ForuneText.text = tribe.Fortune.Value.ToString();
        TimpactText.text = tribe.Timpact.Value.ToString();
        // Fortune and Timpact show their Value, while this and the remaining fields show Intv.
        CimpactText.text = tribe.Cimpact.Intv.ToString();
        ReputeText.text = tribe.Repute.Intv.ToString();
        PhysicText.text = tribe.Physic.Intv.ToString();
        WisdomText.text = tribe.Wisdom.Intv.ToString();
        PowerText.text = tribe.Power.Intv.ToString();
    }
}
