/*
 * Drives the main game screen's buttons. Each handler plays a click sound, usually hides the
 * tribe, collect and system menu panels, then opens a dialog control or runs a game action.
 * HidePanel snapshots which menus were visible before hiding them. Dialogs opened from a menu
 * receive OnPanelClose in Show, and when it is called ShowPanel reapplies that snapshot. Init sets
 * which optional entry buttons are visible from InfoControl flags. The reset and GodfControl
 * actions branch on whether the Advert activation has been bought.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class ActionControl : MonoBehaviour
{
    public GameObject AdvertObj;
    public GameObject GodfObj;
    public GameObject RankObj;
    public GameObject ForumObj;
    public GameObject RecomObj;
    public GameObject ActiveObj;
    public GameObject VersionObj;

    public GameObject TribePanel;
    public GameObject CollectPanel;
    public GameObject SystemPanel;

    public ResetControl ResetControl;
    public HelpControl HelpControl;
    public GodfControl GodfControl;
    public ActiveControl ActiveControl;
    public AllocControl AllocControl;
    public SocialControl SocialControl;
    public PolicyControl PolicyControl;
    public DetailControl DetailControl;
    public PeopleControl PeopleControl;
    public FigureControl FigureControl;
    public GoodsControl GoodsControl;
    public TechControl TechControl;
    public StudyControl StudyControl;
    public AchievControl AchievControl;
    public LegendControl LegendControl;
    public SetupControl SetupControl;
    public OnfileControl OnfileControl;
    public RankControl RankControl;
    public VersionControl VersionControl;
    public RecomControl RecomControl;
    public AssistControl AssistControl;
    public VerifyControl VerifyControl;
    public NoticeControl NoticeControl;

    /// <summary>
    /// Holds the visibility of the three menu panels as captured by the last HidePanel. Init
    /// empties it, and ShowPanel reapplies it.
    /// </summary>
    private Dictionary<GameObject, bool> _panel_record;

    void Awake()
    {
        _panel_record = new Dictionary<GameObject, bool>();
    }

    void Start()
    {
        HidePanel();
    }

    /// <summary>
    /// Clear is needed because Add throws on a key already present. Calling this twice in a row
    /// replaces the first snapshot with all-false, because by then the panels are already hidden.
    /// </summary>
    private void HidePanel()
    {
        _panel_record.Clear();
        _panel_record.Add(TribePanel, TribePanel.activeSelf);
        _panel_record.Add(CollectPanel, CollectPanel.activeSelf);
        _panel_record.Add(SystemPanel, SystemPanel.activeSelf);

        TribePanel.SetActive(false);
        CollectPanel.SetActive(false);
        SystemPanel.SetActive(false);
    }

    private void ShowPanel()
    {
        foreach (KeyValuePair<GameObject, bool> item in _panel_record)
        {
            item.Key.SetActive(item.Value);
        }
    }

    /// <summary>
    /// Toggles one menu. Its state is read before HidePanel hides all three, so clicking an open
    /// panel closes it and clicking a closed one shows it alone.
    /// </summary>
    private void SetPanel(GameObject panel)
    {
        bool state = panel.activeSelf;

        HidePanel();

        if (state)
        {
            panel.SetActive(false);
        }
        else
        {
            panel.SetActive(true);
        }
    }

    /// <summary>
    /// 设置广告物体
    /// </summary>
    private void SetAdvert()
    {
        // The button shows whenever payment is allowed. Activation only switches its scale
        // animation off.
        bool state = GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert);
        AdvertObj.SetActive(InfoControl.Instance.CanPay);
        AdvertObj.GetComponent<ScaleAnimate>().OpenState = !state;
    }

    private void Click1Sound()
    {
        SoundControl.Instance.PlayEffect("ui_btn1");
    }

    private void Click2Sound()
    {
        SoundControl.Instance.PlayEffect("ui_btn2");
    }

    /// <summary>
    /// Hides the panels without recording them, so ShowPanel restores nothing until HidePanel runs
    /// again.
    /// </summary>
    public void Init()
    {
        _panel_record.Clear();
        TribePanel.SetActive(false);
        CollectPanel.SetActive(false);
        SystemPanel.SetActive(false);

        InfoControl info = InfoControl.Instance;
        RankObj.SetActive(info.CanRank);
        ForumObj.SetActive(info.CanFrm);
        RecomObj.SetActive(info.CanRcm);
        ActiveObj.SetActive(info.CanPay);
        VersionObj.SetActive(info.CanUpd);

        //设置广告物体状态
        SetAdvert();
    }

    public void RefreshGodf(bool value)
    {
        GodfObj.SetActive(value);
    }

    /// <summary>
    /// With Advert active, a confirmation that triggers a reopen replaces the reset dialog.
    /// </summary>
    public void OnResetClick()
    {
        Click2Sound();

        HidePanel();

        //如果已激活
        if (GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert))
        {
            ConfManager conf = ConfManager.Instance;
            int born_level = GameControl.Instance.BornManager.GetLevel();
            // The born config key is level times 100 plus the advert kind's born value, e.g. level
            // 3 and born 2 give 302.
            BornItem born = conf.BornItems[born_level * 100 + conf.AdvertKinds[(int)ActiveType.Advert].born];

            // The first two count and talent entries fill the four placeholders of the
            // ReopenVerify text.
            string content = string.Format(conf.ShowInfos["ReopenVerify"],
                                           born.count[0],
                                           born.count[1],
                                           born.talent[0],
                                           born.talent[1]);

            VerifyControl.Show(null);
            VerifyControl.SetContent(content).SetConfirm(delegate
            {                
                StageManager.Instance.HandleReopen((int)ActiveType.Advert);
            });
        }
        else
        {
            ResetControl.Show(null);
        }
    }

    public void OnHelpClick()
    {
        Click1Sound();

        HidePanel();
        HelpControl.Show(null);
    }

    public void OnAdvertClick()
    {
        Click1Sound();

        HidePanel();
        // SetAdvert is passed to Show so the button can refresh. SetType runs after Show, whose
        // OnShow resets the shade and prompts.
        ActiveControl.Show(SetAdvert);
        ActiveControl.SetType(ActiveType.Advert);
    }

    /// <summary>
    /// With Advert active, a notice grants the advert kind's fortune instead of opening
    /// GodfControl.
    /// </summary>
    public void OnGodfClick()
    {
        Click1Sound();

        HidePanel();

        //如果已激活
        if (GameControl.Instance.ActiveManager.IsActive(ActiveType.Advert))
        {
            ConfManager conf = ConfManager.Instance;
            AdvertKind kind = conf.AdvertKinds[(int)ActiveType.Advert];
            string content = string.Format(conf.ShowInfos["GodfNofify"], kind.fortune);
            NoticeControl.Show(null);
            NoticeControl.SetContent(content).SetClose(delegate
            {
                // Fortune is added and Godf updated with false only inside the close delegate, so
                // nothing changes until that delegate runs.
                TribeInfo tribe = StageManager.Instance.TribeInfo;
                tribe.Fortune.Change(kind.fortune);
                tribe.Godf.Update(false);
            }, 5);
        }
        else
        {
            GodfControl.Show(null);
        }
    }

    public void OnWorkClick()
    {
        Click2Sound();

        HidePanel();
        StageManager.Instance.StartWork();
    }

    public void OnAllocClick()
    {
        Click1Sound();

        HidePanel();
        AllocControl.Show(null);
    }

    public void OnSocialClick()
    {
        Click1Sound();

        HidePanel();
        SocialControl.Show(null);
    }

    public void OnPolicyClick()
    {
        Click1Sound();

        HidePanel();
        PolicyControl.Show(null);
    }

    /// <summary>
    /// Menu buttons go through SetPanel instead of HidePanel, so a second click on the same button
    /// closes the menu.
    /// </summary>
    public void OnTribeClick()
    {
        Click1Sound();

        SetPanel(TribePanel);
    }

    public void OnDetailClick()
    {
        Click1Sound();

        HidePanel();
        // Dialogs reached from a menu get OnPanelClose, so the snapshot taken just above can bring
        // that menu back.
        DetailControl.Show(OnPanelClose);
    }

    public void OnPeopleClick()
    {
        Click1Sound();

        HidePanel();
        PeopleControl.Show(OnPanelClose);
    }

    public void OnFigureClick()
    {
        Click1Sound();

        HidePanel();
        FigureControl.Show(OnPanelClose);
    }

    public void OnGoodsClick()
    {
        Click1Sound();

        HidePanel();
        GoodsControl.Show(OnPanelClose);
    }

    public void OnTechClick()
    {
        Click1Sound();

        HidePanel();
        TechControl.Show(OnPanelClose);
    }

    public void OnStudyClick()
    {
        Click1Sound();

        HidePanel();
        StudyControl.Show(OnPanelClose);
    }

    public void OnCollectClick()
    {
        Click1Sound();

        SetPanel(CollectPanel);
    }

    public void OnAchievClick()
    {
        Click1Sound();

        HidePanel();
        AchievControl.Show(OnPanelClose);
    }

    public void OnLegendClick()
    {
        Click1Sound();

        HidePanel();
        LegendControl.Show(OnPanelClose);
    }

    public void OnSystemClick()
    {
        Click1Sound();

        SetPanel(SystemPanel);
    }

    public void OnSetupClick()
    {
        Click1Sound();

        HidePanel();
        SetupControl.Show(OnPanelClose);
    }

    public void OnOnfileClick()
    {
        Click1Sound();

        HidePanel();
        OnfileControl.Show(OnPanelClose);
        OnfileControl.SetMode(OnfileMode.Show).StartShow();
    }

    public void OnShareClick()
    {
    }

    public void OnRankClick()
    {
        Click1Sound();

        HidePanel();
        RankControl.Show(OnPanelClose);
    }

    public void OnActiveClick()
    {
        Click1Sound();

        HidePanel();
        ActiveControl.Show(OnPanelClose);
        ActiveControl.SetType(ActiveType.Advert);
    }

    public void OnVersionClick()
    {
        Click1Sound();

        HidePanel();
        VersionControl.Show(OnPanelClose);
    }

    public void OnRecomClick()
    {
        Click1Sound();

        HidePanel();
        RecomControl.Show(OnPanelClose);
    }

    /// <summary>
    /// There is no HidePanel here, so any open menus stay as they are while the forum URL opens.
    /// </summary>
    public void OnForumClick()
    {
        Click1Sound();

        Application.OpenURL(InfoControl.Instance.FrmUrl);
    }

    public void OnReturnClick()
    {
        Click1Sound();

        // Hides the ad banner before switching to the Start view.
        HidePanel();
        StageManager.Instance.HideBanner();
        GameControl.Instance.ChangeView(GameView.Start, null);
    }

    public void OnExitClick()
    {
        Click1Sound();
        PlatformTool.ExitApp();
    }

    public void OnHideClick()
    {
        HidePanel();
    }

    /// <summary>
    /// Fortune, Timpact and Power pass only the key. Cimpact, Repute, Physic and Wisdom also pass
    /// the tribe's current grow value.
    /// </summary>
    public void OnFortuneClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Fortune");
    }

    public void OnTimpactClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Timpact");
    }

    public void OnCimpactClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Cimpact", StageManager.Instance.TribeInfo.GetCimpactGrow());
    }

    public void OnReputeClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Repute", StageManager.Instance.TribeInfo.GetReputeGrow());
    }

    public void OnPhysicClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Physic", StageManager.Instance.TribeInfo.GetPhysicGrow());
    }

    public void OnWisdomClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Wisdom", StageManager.Instance.TribeInfo.GetWisdomGrow());
    }

    public void OnPowerClick()
    {
        Click1Sound();
        HidePanel();
        AssistControl.Show(null);
        AssistControl.SetInfo("Power");
    }

    /// <summary>
    /// Restores the visibility recorded by the last HidePanel.
    /// </summary>
    private void OnPanelClose()
    {
        ShowPanel();
    }
}
