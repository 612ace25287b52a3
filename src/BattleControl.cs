/*
 * Plays a scripted battle report into one text box. Callers chain SetHelper, SetAttacks and
 * SetDefenses, then call StartFight. Those setters fill name and troop dictionaries, and
 * FightThread reads them. FightThread is a coroutine that appends one line every half second. It
 * draws random losses per side until every side's configured Loss is used up, then prints a result
 * chosen from conf.result and the player's side. OnHide stops the coroutine and clears all of this
 * state, so the setters add to the previous fight's data until the form is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Base;
using TribeMaster.Data;

public class BattleControl : FormControl
{
    public Text ContentText;
    
    /// <summary>
    /// 1 when the player's tribe (ID 0) is among the attackers, -1 when among the defenders, and 0
    /// when it is on neither side.
    /// </summary>
    private int _self_direc;

    //-------------------------------------------------------------------------

    private int _fight_lossr;
    private string _self_tribe;
    private string _helper_enter;
    private string _attack_enter;
    private string _defense_enter;
    private string _start_fight;
    private string _fight_equal;
    private string _fight_loss;
    private string _end_fight;
    private string _win_result;
    private string _fail_result;
    private string _draw_result;
    private string _error_break;

    private SocialData _helper_data;
    private Coroutine _fight_coroutine;
    private List<FightPack> _attack_list;
    private List<FightPack> _defense_list;
    /// <summary>
    /// Per side ID, how much of its Loss has already been reported. An entry is removed once its
    /// Loss is fully reported, and the fight loop ends when this is empty.
    /// </summary>
    private Dictionary<int, int> _use_dict;
    /// <summary>
    /// Per side ID, the total Loss to report. The entry is removed together with the one in
    /// _use_dict.
    /// </summary>
    private Dictionary<int, int> _all_dict;
    /// <summary>
    /// Display names by side ID for both lists, used by the entry and result texts.
    /// </summary>
    private Dictionary<int, string> _name_dict;

    //-------------------------------------------------------------------------

    private void Awake()
    {
        _self_direc = 0;
        _helper_data = null;
        _attack_list = null;
        _defense_list = null;
        _fight_coroutine = null;

        ConfManager manager = ConfManager.Instance;
        // FightLossR is compared with a random 0–100 draw each round. A larger value makes "equal"
        // rounds, where nobody loses, more frequent.
        _fight_lossr = manager.GlobalInfos["FightLossR"];
        _self_tribe = manager.ShowInfos["SelfTribe"];
        _helper_enter = manager.FightDescs["HelperEnter"];
        _attack_enter = manager.FightDescs["AttackEnter"];
        _defense_enter = manager.FightDescs["DefenseEnter"];
        _start_fight = manager.FightDescs["StartFight"];
        _fight_equal = manager.FightDescs["FightEqual"];
        _fight_loss = manager.FightDescs["FightLoss"];
        _end_fight = manager.FightDescs["EndFight"];
        _win_result = manager.FightDescs["WinResult"];
        _fail_result = manager.FightDescs["FailResult"];
        _draw_result = manager.FightDescs["DrawResult"];
        _error_break = manager.FightDescs["ErrorBreak"];
        _use_dict = new Dictionary<int, int>();
        _all_dict = new Dictionary<int, int>();
        _name_dict = new Dictionary<int, string>();
    }

    //-------------------------------------------------------------------------

    public void OnOKClick()
    {
        this.Close();
    }

    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets every field to its Awake state and stops a running fight, so the next Show starts
    /// with empty dictionaries.
    /// </summary>
    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
        this.ContentText.text = string.Empty;
        _self_direc = 0;
        _helper_data = null;
        _attack_list = null;
        _defense_list = null;
        _use_dict.Clear();
        _all_dict.Clear();
        _name_dict.Clear();
        if (_fight_coroutine != null)
        {
            this.StopCoroutine(_fight_coroutine);
            _fight_coroutine = null;
        }
    }

    //-------------------------------------------------------------------------

    public BattleControl PlaySound(string sound)
    {
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    public BattleControl SetHelper(SocialData data)
    {
        _helper_data = data;
        return this;
    }

    /// <summary>
    /// Only packs with Loss above zero join the loss loop. A side with zero Loss still gets a name
    /// but never appears in a loss line.
    /// </summary>
    public BattleControl SetAttacks(List<FightPack> list)
    {
        _attack_list = list;
        foreach(FightPack pack in list)
        {
            // 统计军队总数            
            if (pack.Loss > 0)
            {
                // Setting both entries by ID means a repeated ID keeps only the last pack's Loss.
                _use_dict[pack.ID] = 0;
                _all_dict[pack.ID] = pack.Loss;
            }
            if (pack.ID == 0)
            {
                _self_direc = 1;
            }
            _name_dict[pack.ID] = this.GetTribeName(pack.ID);
        }
        return this;
    }

    /// <summary>
    /// Mirrors SetAttacks but marks the player as defender. If both lists contain ID 0, the later
    /// call wins.
    /// </summary>
    public BattleControl SetDefenses(List<FightPack> list)
    {
        _defense_list = list;
        foreach (FightPack pack in list)
        {
            // 统计军队总数
            if (pack.Loss > 0)
            {
                _use_dict[pack.ID] = 0;
                _all_dict[pack.ID] = pack.Loss;
            }
            if (pack.ID == 0)
            {
                _self_direc = -1;
            }
            _name_dict[pack.ID] = this.GetTribeName(pack.ID);
        }
        return this;
    }

    /// <summary>
    /// Clears the text first because FightThread only appends.
    /// </summary>
    public void StartFight(FightCalc conf)
    {
        this.ContentText.text = string.Empty;
        _fight_coroutine = this.StartCoroutine(this.FightThread(conf));
    }
    
    //-------------------------------------------------------------------------

    private IEnumerator FightThread(FightCalc conf)
    {
        // Empty until the first line is written, then "\n", so the report never starts with a
        // blank line.
        string split = string.Empty;
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        if (_helper_data != null)
        {
            this.AppendContent(string.Format(_helper_enter, _helper_data.Name));
            yield return wait;
            split = "\n";
        }

        // 开始战斗
        if (_attack_list.Count == 0 || _defense_list.Count == 0)
        {
            // With an empty side, only the error line is shown and no result is computed.
            this.AppendContent(split + _error_break);
            yield break;
        }

        // Arguments are evaluated left to right, so the out call fills power before power itself
        // is passed as the third format argument.
        int power = 0;
        // 进攻方入场
        this.AppendContent(split + string.Format(_attack_enter, this.GetFightInfo(_attack_list), 
            this.GetFightInfo(_attack_list, out power), power));
        yield return wait;
        split = "\n";

        // 防守方入场
        this.AppendContent(split + string.Format(_defense_enter, this.GetFightInfo(_defense_list),
            this.GetFightInfo(_defense_list, out power), power));
        yield return wait;
        
        // 激烈战斗
        this.AppendContent(split + _start_fight);
        yield return wait;

        List<int> list = new List<int>();
        ConfManager manager = ConfManager.Instance;
        int loss_id = 0;
        // Each pass either reports a loss for a random side or prints the equal line. The loop
        // ends only after every side's remaining loss reaches zero.
        while (_use_dict.Count > 0)
        {
            // 派出单位攻防
            if (_fight_lossr < manager.Random(0, 100))
            {
                // 选择单位
                list.Clear();
                list.AddRange(_use_dict.Keys);
                // Picks a side uniformly from the IDs that still have loss left.
                loss_id = list[manager.Random(0, list.Count)];
                int use_count = _use_dict[loss_id];
                int all_count = _all_dict[loss_id];
                int left_count = all_count - use_count;
                // The loss range is a quarter to three quarters of the side's total, capped at
                // what is left and never below 1. Example: total 10 with nothing used gives a
                // range of 2..7. Later, with 2 left, both bounds clamp to 2.
                int loss_down = all_count / 4;
                int loss_up = all_count * 3 / 4;
                loss_down = loss_down > left_count ? left_count : loss_down;
                loss_down = loss_down == 0 ? 1 : loss_down;
                loss_up = loss_up > left_count ? left_count : loss_up;
                loss_up = loss_up == 0 ? 1 : loss_up;
                // The upper argument is loss_up + 1 so that loss_up itself is passed as the end of
                // the range.
                int loss_count = manager.Random(loss_down, loss_up + 1);
                // Taking exactly the remainder retires the side. Otherwise the amount is added to
                // its used count.
                if (loss_count == left_count)
                {
                    _use_dict.Remove(loss_id);
                    _all_dict.Remove(loss_id);
                }
                else
                {
                    _use_dict[loss_id] += loss_count;
                }
                this.AppendContent(split + string.Format(_fight_loss, _name_dict[loss_id], loss_count));
                yield return wait;
            }
            // 战场均势
            else
            {
                this.AppendContent(split + _fight_equal);
                yield return wait;
            }
        }

        // 战斗结束
        this.AppendContent(split + _end_fight);
        yield return wait;

        // 战斗结果
        switch (conf.result * _self_direc)
        {
            // A product of 1 picks the win text: result 1 while the player attacks, or -1 while
            // the player defends. A product of 0 picks the draw text, which is always the case
            // when the player is on neither side.
            case 1:
                this.AppendContent(split + string.Format(_win_result, this.GetResultInfo(conf.attack_desc, _attack_list), 
                    this.GetResultInfo(conf.defense_desc, _defense_list)));
                break;
            case 0:
                this.AppendContent(split + string.Format(_draw_result, this.GetResultInfo(conf.attack_desc, _attack_list),
                    this.GetResultInfo(conf.defense_desc, _defense_list)));
                break;
            // Any other product, such as -1, uses the fail text.
            default:
                this.AppendContent(split + string.Format(_fail_result, this.GetResultInfo(conf.attack_desc, _attack_list),
                    this.GetResultInfo(conf.defense_desc, _defense_list)));
                break;
        }
    }

    /// <summary>
    /// A positive ID is looked up in the social list and gets the configured "Tribe" suffix. Zero
    /// or a negative ID gives the player's own tribe label.
    /// </summary>
    private string GetTribeName(int id)
    {
        if (id > 0)
        {
            return (StageManager.Instance.TribeInfo.SocialInfo.GetSocial(id).Name + ConfManager.Instance.ShowInfos["Tribe"]);
        }            
        else
        {
            return _self_tribe;
        }
    }

    /// <summary>
    /// Joins the side names with a full-width comma. Example: names A, B, C give "A，B，C". An empty
    /// list gives an empty string.
    /// </summary>
    private string GetFightInfo(List<FightPack> list)
    {
        string text = string.Empty;
        FightPack pack = null;
        for (int i = 0; i < list.Count; i++)
        {
            pack = list[i];
            if (i == list.Count - 1)
            {
                text = text + _name_dict[pack.ID];
            }
            else
            {
                text = text + _name_dict[pack.ID] + "，";
            }
        }
        return text;
    }

    /// <summary>
    /// Sums Count into the return value and Power into the out parameter over every pack.
    /// </summary>
    private int GetFightInfo(List<FightPack> list, out int power)
    {
        power = 0;
        int count = 0;
        foreach (FightPack pack in list)
        {
            count += pack.Count;
            power += pack.Power;
        }
        return count;
    }
    
    /// <summary>
    /// Each name is followed by desc formatted with that pack's Loss as {0} and Gain as {1}, and
    /// entries are joined with a full-width comma.
    /// </summary>
    private string GetResultInfo(string desc, List<FightPack> list)
    {
        string text = string.Empty;
        FightPack pack = null;
        for (int i = 0; i < list.Count; i++)
        {
            pack = list[i];
            if (i == list.Count - 1)
            {
                text = text + _name_dict[pack.ID] + string.Format(desc, pack.Loss, pack.Gain);
            }
            else
            {
                text = text + _name_dict[pack.ID] + string.Format(desc, pack.Loss, pack.Gain) + "，";
            }
        }
        return text;
    }

    private void AppendContent(string msg)
    {
        this.ContentText.text += msg;
    }
}
