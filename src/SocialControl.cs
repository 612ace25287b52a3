/*
 * Runs the social screen for the player's tribe. It lists every known tribe, opens a detail panel
 * for the one picked, and carries out ally, break-alliance and attack actions from that panel.
 * Awake caches three action configs, and the click handlers read their limits, confirmation texts,
 * relation and fortune changes, and record formats. An attack runs HandleAttack, then
 * BattleControl, then OnSettleClick, then SettleSelf; a helper tribe may join the defense, and
 * each side's losses and gains are written back to tribe data. After every action the detail panel
 * and the clicked row are redrawn from the same SocialData object.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;


// 社群
public class SocialControl : FormControl
{
    public ListControl ListControl;
    public AssistControl AssistControl;
    public NoticeControl NoticeControl;
    public VerifyControl VerifyControl;
    public BattleControl BattleControl;
    public GameObject InfoPanel;
    public Button UnAllyButton;
    public Button DoAllyButton;
    public Button AttackButton;
    public Text DescText;
    public Text NameText;
    public Text CountText;
    public Text ScaleText;
    public Text ReputeText;
    public Text RelationText;
    public Text StatusText;

    /// <summary>
    /// Action configs looked up once in Awake by the keys "Attack", "Ally" and "UnAlly"; every
    /// later handler reads them, so the config must already be loaded before this component wakes.
    /// </summary>
    private SocialHandle _attack_conf;
    private SocialHandle _ally_conf;
    private SocialHandle _unally_conf;



    #region 系统函数

    // Use this for initialization
    void Awake()
    {
        _attack_conf = ConfManager.Instance.SocialHandles["Attack"];
        _ally_conf = ConfManager.Instance.SocialHandles["Ally"];
        _unally_conf = ConfManager.Instance.SocialHandles["UnAlly"];
        // The description's format slot is filled with the attack limit, the same value
        // OnAttackClick compares against FightCount.
        DescText.text = string.Format(ConfManager.Instance.ShowInfos["SocialDesc"], _attack_conf.limit);
    }
    #endregion

    /// <summary>
    /// 接口: 辅助按钮点击事件
    /// </summary>
    public void OnAssistClick()
    {
        AssistControl.Show();
        AssistControl.SetInfo("Social");
    }

    /// <summary>
    /// 接口: 列表关闭按钮点击事件
    /// </summary>
    public void OnListCloseClick()
    {
        Close();
    }

    /// <summary>
    /// 接口: 信息关闭按钮点击事件
    /// </summary>
    public void OnInfoClostClick()
    {
        InfoPanel.SetActive(false);
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The detail panel is hidden on every open, so it never shows a tribe from an earlier
        // visit.
        InfoPanel.SetActive(false);
        // ShowData is handed to the list as a callback that fills rows and reports the used index
        // and total height back through its ref parameters.
        ListControl.LoadData(ShowData);
    }

    void ShowData(ref int index, ref float height)
    {
        // The dictionary values are copied into a list because a dictionary cannot be sorted in
        // place; the copy also leaves SocialDict untouched.
        List<SocialData> list = new List<SocialData>();
        foreach (SocialData data in StageManager.Instance.TribeInfo.SocialInfo.SocialDict.Values)
        {
            list.Add(data);
        }
        // Dead tribes (Status 0) sink to the bottom, then allies come first, then higher Relation,
        // then larger Count; tribes equal in all four compare as equal.
        list.Sort((SocialData x, SocialData y) => {
            // Example: an ally with Relation 10 sorts above a non-ally with Relation 50, because
            // the ally test runs before the relation test. Any dead tribe sorts below both.
            if (x.Status == 0 && y.Status != 0)
            {
                return 1;
            }
            if (x.Status != 0 && y.Status == 0)
            {
                return -1;
            }
            if (x.IsAlly > 0 && y.IsAlly == 0)
            {
                return -1;
            }
            if (x.IsAlly == 0 && y.IsAlly > 0)
            {
                return 1;
            }
            if (x.Relation > y.Relation)
            {
                return -1;
            }
            if (x.Relation < y.Relation)
            {
                return 1;
            }
            if (x.Count > y.Count)
            {
                return -1;
            }
            return x.Count < y.Count ? 1 : 0;
        });
        // Each tribe gets the next index, so rows fill from the starting index in sorted order,
        // and height grows by each row's own height.
        foreach (SocialData data in list)
        {
            ShowItem(index, data, ref height);
            ++index;
        }

    }

    void ShowItem(int index, SocialData data, ref float height)
    {
        Transform child = ListControl.GetChild(index, "Prefab/TribeItem");
        Button button = child.GetComponent<Button>();
        // Old listeners are removed before the new one is added, so a row object obtained again
        // for this index does not also fire handlers for a tribe it showed before.
        button.onClick.RemoveAllListeners();
        // The closure captures both the data and the row, so later actions can redraw exactly this
        // row.
        button.onClick.AddListener(()=> { 
            OnDetailClick(data, child);
        });
        ShowItem(data, child);
        child.gameObject.SetActive(true);
        // The row's RectTransform height is added to the running total the list control uses to
        // size its content.
        height += child.GetComponent<RectTransform>().sizeDelta.y;
    }

    void ShowItem(SocialData data, Transform form)
    {
        ConfManager cm = ConfManager.Instance;
        form.Find("Text1").GetComponent<Text>().text = data.Name + cm.ShowInfos["Tribe"];
        form.Find("Text2").GetComponent<Text>().text = data.Count.ToString();
        form.Find("Text3").GetComponent<Text>().text = data.Repute.ToString();
        // Status text follows the same priority as the sort: dead first, then ally, then non-ally.
        if (data.Status == 0)
        {
            form.Find("Text4").GetComponent<Text>().text = cm.ShowInfos["TribeDeath"];
        }
        else if (data.IsAlly != 0)
        {
            form.Find("Text4").GetComponent<Text>().text = cm.ShowInfos["TribeInAlly"];
        }
        else
        {
            form.Find("Text4").GetComponent<Text>().text = cm.ShowInfos["TribeUnAlly"];
        }
    }

    /// <summary>
    /// Fills the shared info panel and sets which action buttons are visible. Only the buttons
    /// shown for the current state get fresh listeners bound to this tribe and row. The action
    /// handlers call this method again, so after an action the panel switches to the tribe's new
    /// state.
    /// </summary>
    void OnDetailClick(SocialData data, Transform form)
    {
        InfoPanel.SetActive(true);
        ConfManager cm = ConfManager.Instance;
        TribeLevel level = cm.GetTribeLevel(data.Count);
        NameText.text = data.Name + cm.ShowInfos["Tribe"];
        CountText.text = data.Count.ToString();
        ScaleText.text = level.name;
        ReputeText.text = data.Repute.ToString();
        RelationText.text = data.Relation.ToString();
        // A dead tribe gets no actions: all three buttons are hidden.
        if (data.Status == 0)
        {
            StatusText.text = cm.ShowInfos["TribeDeath"];
            UnAllyButton.gameObject.SetActive(false);
            DoAllyButton.gameObject.SetActive(false);
            AttackButton.gameObject.SetActive(false);
        }
        else if (data.IsAlly != 0)
        {
            StatusText.text = cm.ShowInfos["TribeInAlly"];
            UnAllyButton.gameObject.SetActive(true);
            DoAllyButton.gameObject.SetActive(false);
            AttackButton.gameObject.SetActive(true);

            // Listeners are cleared first so a click acts only on the tribe now shown, not on
            // every tribe opened before.
            UnAllyButton.onClick.RemoveAllListeners();
            AttackButton.onClick.RemoveAllListeners();

            UnAllyButton.onClick.AddListener(() => {
                OnUnAllyClick(data, form);
            });
            AttackButton.onClick.AddListener(() => {
                OnAttackClick(data, form);
            });
        }
        else
        {
            StatusText.text = cm.ShowInfos["TribeUnAlly"];
            UnAllyButton.gameObject.SetActive(false);
            DoAllyButton.gameObject.SetActive(true);
            AttackButton.gameObject.SetActive(true);

            DoAllyButton.onClick.RemoveAllListeners();
            AttackButton.onClick.RemoveAllListeners();

            DoAllyButton.onClick.AddListener(() =>
            {
                OnDoAllyClick(data, form);
            });
            AttackButton.onClick.AddListener(() =>
            {
                OnAttackClick(data, form);
            });
        }
    }

    void OnUnAllyClick(SocialData data, Transform form)
    {
        // When the configured confirmation text is empty, the alliance is broken at once;
        // otherwise the change waits for the player's confirm in the verify dialog.
        if (string.Empty == _unally_conf.verify)
        {
            HandleUnAlly(data, form);
        }
        else
        {
            VerifyControl.Show();
            VerifyControl.SetContent(_unally_conf.verify).SetConfirm(()=> {
               HandleUnAlly(data, form);
            });
        }
    }

    void OnDoAllyClick(SocialData data, Transform form)
    {
        // Example: with an ally limit of 60, a tribe at Relation 55 is refused and the notice
        // shows its name and the limit. At 60 or more the alliance goes ahead.
        if (data.Relation < _ally_conf.limit)
        {
            NoticeControl.Show();
            NoticeControl.SetContent(string.Format(ConfManager.Instance.ShowInfos["AllyError1"], data.Name, _ally_conf.limit));
            return;
        }
        if (string.Empty == _ally_conf.verify)
        {
            HandleAlly(data, form);
        }
        else
        {
            VerifyControl.Show();
            VerifyControl.SetContent(_ally_conf.verify).SetConfirm(() => {
                HandleAlly(data, form);
            });
        }
    }

    void OnAttackClick(SocialData data, Transform form)
    {
        // An allied tribe cannot be attacked, even though the ally panel offers the attack button;
        // the player must break the alliance first.
        if (data.IsAlly > 0)
        {
            NoticeControl.Show();
            NoticeControl.SetContent(string.Format(ConfManager.Instance.ShowInfos["AttackError1"]));
            return;
        }
        // FightCount on the social info counts attacks already made and is raised by AddFight in
        // HandleAttack. Once it reaches the limit shown in DescText, no further attack is allowed.
        if (StageManager.Instance.TribeInfo.SocialInfo.FightCount >= _attack_conf.limit)
        {
            NoticeControl.Show();
            NoticeControl.SetContent(string.Format(ConfManager.Instance.ShowInfos["AttackError2"]));
            return;
        }
        // Unlike the ally actions, an attack always asks for confirmation, whatever the verify
        // text holds.
        VerifyControl.Show();
        VerifyControl.SetContent(_attack_conf.verify).SetConfirm(() => {
            HandleAttack(data, form);
        });
    }

    #region
    void HandleUnAlly(SocialData data, Transform form)
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        // State change, relation change and fortune change are applied first, so the panel and row
        // redrawn below show the new values.
        data.SetUnally();
        data.ChangeRelation(_unally_conf.relation);
        info.Fortune.Change(_unally_conf.fortune);
        OnDetailClick(data, form);
        ShowItem(data, form);
        // The record format receives the player's tribe name, then the other tribe's name.
        info.AppendRecord(string.Format(_unally_conf.record1, info.Name.Value, data.Name), true);
    }

    void HandleAlly(SocialData data, Transform form)
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        data.SetAlly();
        data.ChangeRelation(_ally_conf.relation);
        info.Fortune.Change(_ally_conf.fortune);
        OnDetailClick(data, form);
        ShowItem(data, form);
        info.AppendRecord(string.Format(_ally_conf.record1, info.Name.Value, data.Name), true);
    }

    void HandleAttack(SocialData data, Transform form)
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        // The attack outcome config is chosen by the defender's Repute; it gives the helper table
        // id and the repute change for the player.
        SocialAttack attack_conf = ConfManager.Instance.GetSocialAttack(data.Repute);
        // The helper is picked, and its repute and relation are changed, before the fight is
        // resolved.
        SocialData help_data = RandomHelper(attack_conf.help_id, data);
        // The costs of attacking (relation, fortune, repute and the fight counter) are paid before
        // the battle, so they apply whatever the result.
        data.ChangeRelation(_attack_conf.relation);
        info.Fortune.Change(_attack_conf.fortune);
        info.Repute.Change(attack_conf.repute);
        info.SocialInfo.AddFight();
        List<FightPack> attacks = new List<FightPack>();
        List<FightPack> defenses = new List<FightPack>();


        // Every defending tribe fights with the same share of its members as the player's own
        // fighter share. Example: 30 fighters out of 120 gives 0.25.
        float ratio = FightRatio();
        FightPack attack_pack = PackData();
        FightPack defense_pack = PackData(data, ratio);
        attacks.Add(attack_pack);
        defenses.Add(defense_pack);
        FightPack help_pack = null;
        if (help_data != null)
        {
            help_pack = PackData(help_data, ratio);
            defenses.Add(help_pack);
        }
        // CalcFight fills in each pack's losses and gains, which OnSettleClick and SettleSelf read
        // later; the packs are kept in locals so the settle closure sees those results.
        FightCalc calc_conf = info.FightInfo.CalcFight(attacks, defenses);
        // Settlement is deferred until the battle view calls back, so tribe data other than the
        // upfront costs changes only after the battle screen's callback.
        BattleControl.Show(() => {
            OnSettleClick(calc_conf, data, help_data, attack_pack, defense_pack, help_pack, form);
        });
        BattleControl.SetHelper(help_data).SetAttacks(attacks).SetDefenses(defenses).StartFight(calc_conf);     
    }

    /// <summary>
    /// Writes the battle results back: the player's people change through SettleData, while the
    /// defender and helper counts are adjusted directly. It logs a record, redraws the panel and
    /// row, and finally checks for the fight ending or rewards.
    /// </summary>
    void OnSettleClick(FightCalc calc_conf, SocialData defense_data, SocialData help_data, FightPack attack_pack, FightPack defense_pack, FightPack help_pack, Transform form)
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        string my_name = info.Name.Value;

        string attack_desc = SettleData(attack_pack, calc_conf.attack_desc);
        string defense_desc = SettleData(defense_data, defense_pack, calc_conf.defense_desc);
        if (help_data != null)
        {
            // The helper's line reuses the defense description format, since it fought on the
            // defending side.
            string help_desc = SettleData(help_data, help_pack, calc_conf.defense_desc);
            // record2 takes ten arguments (names, result, and each side's name with its loss/gain
            // line), while record1 takes seven, without the helper's pair.
            info.AppendRecord(string.Format(_attack_conf.record2, my_name, defense_data.Name, help_data.Name, calc_conf.result_desc,
               my_name, attack_desc, defense_data.Name, defense_desc, help_data.Name, help_desc), true);
        }
        else
        {
            info.AppendRecord(string.Format(_attack_conf.record1, my_name, defense_data.Name,
               calc_conf.result_desc, my_name, attack_desc, defense_data.Name, defense_desc), true);
        }
        OnDetailClick(defense_data, form);
        ShowItem(defense_data, form);
        // SettleSelf runs last because it may end the game; the record and redraw are already done
        // by then.
        SettleSelf(attack_pack);
    }

    /// <summary>
    /// Returns the first non-allied tribe other than the defender that passes the checks, in
    /// dictionary order, or null. Only the first config entry whose relation range contains a tribe
    /// is rolled for that tribe, because of the break after the test. A chosen helper gains repute
    /// and has its relation changed at once.
    /// </summary>
    SocialData RandomHelper(int help_id, SocialData defense_data)
    {
        ConfManager cm = ConfManager.Instance;
        if (!cm.SocialHelps.ContainsKey(help_id))
        {
            return null;
        }
        TribeInfo info = StageManager.Instance.TribeInfo;
        // The level difference compares the candidate's level, taken from its Count, with the
        // player's level, taken from TotalCount. other_limit is the minimum that difference must
        // reach.
        int my_level = cm.GetTribeLevel(info.TotalCount).level;
        foreach (SocialData social_data in info.SocialInfo.SocialDict.Values)
        {
            if (social_data.IsAlly > 0 || social_data == defense_data)
            {
                continue;
            }
            foreach (SocialHelp help_conf in cm.SocialHelps[help_id])
            {
                if (social_data.Relation < help_conf.down_limit || social_data.Relation > help_conf.up_limit)
                {
                    continue;
                }
                // The roll passes when the drawn number is greater than rate, and the level test
                // must also hold; a tribe in range that fails either test is dropped by the break
                // below.
                if (help_conf.rate < cm.Random(0, 100) && cm.GetTribeLevel(social_data.Count).level - my_level >= help_conf.other_limit)
                {
                    social_data.Repute += help_conf.repute;
                    social_data.ChangeRelation(help_conf.relation);
                    return social_data;
                }
                break;
            }
        }
        return null;
    }

    protected float FightRatio() {
        TribeInfo info = StageManager.Instance.TribeInfo;
        // The count is put in a float before dividing so the result is a fraction, not integer
        // division. With a TotalCount of zero, the floating division yields infinity or NaN
        // instead of throwing.
        float ratio = info.FightCount;
        return ratio/info.TotalCount;
    }


    /// <summary>
    /// Applies the player's net result only if some attackers survive (Count &gt; Loss). Example:
    /// Loss 10 and Gain 4 give -6, so six members up to AgeLimit are removed at random and
    /// allocations are reset. Loss 2 and Gain 5 give +3, and three people are added. The
    /// description is formatted with loss and gain in every case.
    /// </summary>
    protected string SettleData(FightPack pack, string desc)
    {
        if (pack.Count > pack.Loss)
        {
            int add = -pack.Loss + pack.Gain;
            if (add > 0)
            {
                HandlePeople(add);
            }
            else if (add < 0)
            {
                TribeInfo info = StageManager.Instance.TribeInfo;
                info.MemberInfo.RandReduce(0, ConfManager.Instance.GlobalInfos["AgeLimit"], -add);
                info.AllocInfo.ResetAlloc();
            }
        }
        return string.Format(desc, pack.Loss, pack.Gain);
    }

    protected string SettleData(SocialData data, FightPack pack, string desc)
    {
        // The defender's Count is changed by the pack's numbers with no lower clamp.
        data.Count -= pack.Loss;
        data.Count += pack.Gain;
        return string.Format(desc, pack.Loss, pack.Gain);
    }

    protected FightPack PackData()
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        int fight_count = info.FightCount;
        int total_count = info.TotalCount;
        // The player's pack uses ID 0 and passes the non-fighting remainder, the fighter count and
        // the current power value.
        FightPack pack = new FightPack(0, total_count - fight_count, fight_count, info.Power.Intv);
        return pack;
    }

    protected FightPack PackData(SocialData data)
    {
        return PackData(data, FightRatio());
    }

    protected FightPack PackData(SocialData data, float ratio)
    {
        // The share is truncated toward zero: Count 50 at ratio 0.25 gives 12, not 12.5, so the
        // pack holds 38, 12 and 12.
        int count = (int)(data.Count * ratio);
        FightPack pack = new FightPack(data.ID, data.Count - count, count, count);
        return pack;
    }

    /// <summary>
    /// With contain true, picks one of the tribe's owned goods that has a positive social value and
    /// is listed in GoodsItem1s. With contain false, picks a social good the tribe lacks. Returns
    /// null when no candidate exists. Only the false case adds the item, and that happens in
    /// HandleAsset.
    /// </summary>
    protected GoodsItem RandomGoods(bool contain)
    {

        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        Dictionary<int, GoodsItem> dict = cm.GoodsItem1s;
        if (contain)
        {
            List<int> list = new List<int>();
            foreach (int goods_id in info.GoodsInfo.GoodsSet)
            {
                if (dict.ContainsKey(goods_id))
                {
                    if (dict[goods_id].social > 0)
                    {
                        list.Add(goods_id);
                    }
                }
            }
            if (list.Count > 0)
            {
                return dict[list[cm.Random(0, list.Count)]];
            }
        } else {
            List<int> list = new List<int>();
            foreach (GoodsItem item in cm.GoodsItem1s.Values)
            {
                if (item.social > 0 && !info.GoodsInfo.IsExist(item.id))
                {
                    list.Add(item.id);
                }
            }
            if (list.Count > 0)
            {
                return dict[list[cm.Random(0, list.Count)]];
            }
        }
        return null;
    }

    /// <summary>
    /// Same selection rules as RandomGoods, applied to techs in FieldTech1s against the tribe's
    /// TechDict; HandleAsset adds the tech only when contain is false.
    /// </summary>
    protected FieldTech RandomTech(bool contain)
    {
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        Dictionary<int, FieldTech> dict = cm.FieldTech1s;
        if (contain)
        {
            List<int> list = new List<int>();
            foreach (int tech_id in info.TechInfo.TechDict.Keys)
            {
                if (dict.ContainsKey(tech_id))
                {
                    if (dict[tech_id].social > 0)
                    {
                        list.Add(tech_id);
                    }
                }
            }
            if (list.Count > 0)
            {
                return dict[list[cm.Random(0, list.Count)]];
            }
        }
        else
        {
            List<int> list = new List<int>();
            foreach (FieldTech item in cm.FieldTech1s.Values)
            {
                if (item.social > 0 && !info.TechInfo.IsExist(item.id))
                {
                    list.Add(item.id);
                }
            }
            if (list.Count > 0)
            {
                return dict[list[cm.Random(0, list.Count)]];
            }
        }
        return null;
    }

    /// <summary>
    /// With contain true, picks an existing People figure whose field item has a positive social
    /// value. With contain false, builds a new figure from the three weighted tables and returns
    /// null if any table gives nothing.
    /// </summary>
    protected FigureData RandomFigure(bool contain)
    {
        
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;

        if (contain)
        {

            List<FigureData> list = new List<FigureData>();
            foreach (FigureData figure_data in info.FigureInfo.GetFigures((int)FigureKind.People))
            {
                if (cm.FieldItems[figure_data.Fieldt].social > 0)
                {
                    list.Add(figure_data);
                }
            }
            if (list.Count > 0) {
                return list[cm.Random(0, list.Count)];
            }
        }
        else {
            RandomFigure1 figure1 = GetRandomFigure1();
            RandomFigure2 figure2 = GetRandomFigure2();
            RandomFigure3 figure3 = GetRandomFigure3();
            if (figure1 == null || figure2 == null || figure3 == null) {
                return null;
            }
            // Birth year is the current year minus the drawn age. The talent upper bound gets +1,
            // matching how the other range draws here call Random.
            FigureData figure_data = info.FigureInfo.AddFigure(info.TimeManager.CurrentYear - figure1.age,
                cm.RandPeopleSex((int)AgeType.Adult), (int)FigureKind.People, figure2.field, cm.Random(figure3.down_talent, figure3.up_talent + 1));
            return figure_data;
        }
        return null;
    }
    /// <summary>
    /// Weighted pick across all RandomFigure1 entries. Example: weights 3, 5 and 2 give a total of
    /// 10, and a roll of 6 skips the first (6 ≥ 3, leaving 3) and picks the second (3 &lt; 5). If
    /// every weight is zero, it returns null.
    /// </summary>
    protected RandomFigure1 GetRandomFigure1()
    {
        int total_weight = 0;
        ConfManager cm = ConfManager.Instance;
        foreach (RandomFigure1 randf1 in cm.RandomFigure1s)
        {
            total_weight += randf1.weight;
        }
        if (total_weight == 0)
        {
            return null;
        }
        int rand = cm.Random(0, total_weight);
        foreach (RandomFigure1 randf1 in cm.RandomFigure1s)
        {
            if (rand < randf1.weight)
            {
                return randf1;
            }
            rand -= randf1.weight;
        }
        return null;
    }

    /// <summary>
    /// Picks from the list for the tribe's fortune level, treating weights as shares of 100. If the
    /// weights sum to less than 100, a high roll falls through and null is returned.
    /// </summary>
    protected RandomFigure2 GetRandomFigure2()
    {
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int fortune = info.Fortune.Value;
        int fortune_level = cm.GetTribeFortune(fortune).level;
        if (!cm.RandomFigure2s.ContainsKey(fortune_level))
        {
            return null;
        }
        int rand = cm.Random(0, 100);
        foreach (RandomFigure2 randf2 in cm.RandomFigure2s[fortune_level])
        {
            if (rand < randf2.weight)
            {
                return randf2;
            }
            rand -= randf2.weight;
        }
        return null;
    }

    /// <summary>
    /// Same fortune-level pick out of 100 as GetRandomFigure2, on the RandomFigure3 table.
    /// </summary>
    protected RandomFigure3 GetRandomFigure3() {
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int fortune = info.Fortune.Value;
        int fortune_level = cm.GetTribeFortune(fortune).level;
        if (!cm.RandomFigure3s.ContainsKey(fortune_level))
        {
            return null;
        }
        int rand = cm.Random(0, 100);
        foreach (RandomFigure3 randf3 in cm.RandomFigure3s[fortune_level])
        {
            if (rand < randf3.weight)
            {
                return randf3;
            }
            rand -= randf3.weight;
        }
        return null;
    }

    /// <summary>
    /// Same fortune-level pick out of 100, on the RandomPeople2 table; HandlePeople calls it once
    /// per added person.
    /// </summary>
    protected RandomPeople2 GetRandomPeople2()
    {
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int fortune = info.Fortune.Value;
        int fortune_level = cm.GetTribeFortune(fortune).level;
        if (!cm.RandomPeople2s.ContainsKey(fortune_level))
        {
            return null;
        }
        int rand = cm.Random(0, 100);
        foreach (RandomPeople2 randp2 in cm.RandomPeople2s[fortune_level])
        {
            if (rand < randp2.weight)
            {
                return randp2;
            }
            rand -= randp2.weight;
        }
        return null;
    }

    protected void HandlePeople(int count)
    {
        RandomPeople2 data = null;
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int year = info.TimeManager.CurrentYear;
        int age = 0;
        // Each new member is drawn separately, so age and sex vary per person. If the table yields
        // nothing, the loop stops early and fewer than count are added.
        for (int i = 0; i < count; ++i)
        {
            data = GetRandomPeople2();
            if (data == null)
            {
                break;
            }
            age = cm.Random(data.down_age, data.up_age + 1);
            // The tribe member is male when male_rate beats the roll, so a male_rate of 100 or
            // more always adds a male.
            if (data.male_rate > cm.Random(0, 100))
            {
                info.MemberInfo.UpdMember(year - age, 1, 0);
            }
            else
            {
                info.MemberInfo.UpdMember(year - age, 0, 1);
            }
        }
        // The count change is signalled once, after all members are added.
        info.DoCountChange();
    }

    protected void SettleSelf(FightPack pack)
    {
        // Losing every fighter ends the game with the fight ending. Otherwise a positive gain
        // reports a win and a negative gain reports a loss; a gain of exactly zero shows nothing.
        if (pack.Count == pack.Loss)
        {
            StageManager.Instance.HandleEnd(EndingType.Fight);
        }
        else if (pack.Gain > 0)
        {
            NoticeControl.Show();
            // The notice is set to close on its own; SetClose gets null and 5.
            NoticeControl.SetContent(HandleGain(pack, true)).SetClose(null, 5);
        }
        else if (pack.Gain < 0)
        {
            NoticeControl.Show();
            NoticeControl.SetContent(HandleGain(pack, false)).SetClose(null, 5);
        }
    }

    /// <summary>
    /// Turns one reward config into text, choosing the asset kind by conf.type. Goods and techs are
    /// added only when contain is false. A new figure needs no add here because RandomFigure(false)
    /// already created it. It returns an empty string when nothing fits.
    /// </summary>
    private string HandleAsset(FightGain conf, bool contain)
    {
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        SocialAsset asset_conf = cm.SocialAssets[conf.type];
        switch ((AssetType)conf.type)
        {
            case AssetType.Goods:
                GoodsItem item = RandomGoods(contain);
                if (item == null)
                {
                    return string.Empty;
                }
                if (!contain)
                {
                    info.GoodsInfo.AddGoods(item.id, 0);
                }
                return string.Format(cm.ShowInfos["AssetDesc"], asset_conf.name, item.name);
            case AssetType.Tech:
                FieldTech tech = RandomTech(contain);
                if (tech == null)
                {
                    return string.Empty;
                }
                if (!contain)
                {
                    info.TechInfo.AddTech(tech.id, tech.field, SourceType.Snatch);
                }
                return string.Format(cm.ShowInfos["AssetDesc"], asset_conf.name, tech.name);
            case AssetType.Figure:
                FigureData figure = RandomFigure(contain);
                if (figure == null)
                {
                    return string.Empty;
                }
                return string.Format(cm.ShowInfos["AssetDesc"], asset_conf.name, figure.Name);     
        }
        return string.Empty;
    }

    private string HandleGain(FightPack pack, bool flag)
    {
        StringBuilder sb = new StringBuilder();
        ConfManager cm = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        int fortune = info.Fortune.Value;
        int fortune_level = cm.GetTribeFortune(fortune).level;
        // On a win each FightGain entry rolls against win_rate and may grant a new asset (contain
        // false). On a loss it rolls against fail_rate and only picks an owned asset (contain
        // true).
        if (flag)
        {
            sb.Append(string.Format(cm.ShowInfos["FightGain1"], pack.Gain));
            if (cm.FightGains.ContainsKey(fortune_level))
            {
                foreach (FightGain conf in cm.FightGains[fortune_level])
                {
                    if (cm.Random(0, 100) < conf.win_rate)
                    {
                        // The newline is appended before the asset text, so an entry that yields
                        // an empty string still leaves a blank line.
                        sb.Append("\n");
                        sb.Append(HandleAsset(conf, !flag));
                    }
                }
            }
        }
        else
        {
            // The gain is negated so the loss message shows a positive number.
            sb.Append(string.Format(cm.ShowInfos["FightGain2"], -pack.Gain));
            if (cm.FightGains.ContainsKey(fortune_level))
            {
                foreach (FightGain conf in cm.FightGains[fortune_level])
                {
                    if (cm.Random(0, 100) < conf.fail_rate)
                    {
                        sb.Append("\n");
                        sb.Append(HandleAsset(conf, !flag));
                    }
                }
            }
        }
        return sb.ToString();
    }

    #endregion

}
