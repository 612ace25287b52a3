////////////////////////////////////////////////////////////
// File: CreateManager.cs
// Date: 2019/03/11
//
// Brief: 创建界面管理器
////////////////////////////////////////////////////////////
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Base;
using TribeMaster.Conf;


//////////////
// 创建界面 //
/////////////
public class CreateManager : MonoBehaviour
{
    //////////
    // 实例 //
    /////////
    public static CreateManager Instance;

    //////////
    // 界面 //
    /////////
    public Text DescText;
    public Text PromptText;
    public InputField NameInput;
    public GameObject InfoPanel;
    public GameObject NamePanel;

    /////////
    // 数据 //
    ////////
    private BornData _born_data;
    private Coroutine _desc_cort;

    ////////
    // 配置 //
    ///////
    public float ShowSpeed = 0.05f;
    /// <summary>
    /// ShowSpeed is the delay between revealed characters and InterSpeed the pause after each
    /// finished message, both in seconds; ShowDesc reads them once when it starts, so a change made
    /// during a reveal only applies from the next Init.
    /// </summary>
    public float InterSpeed = 2.0f;

    ///////////
    // 初始化 //
    //////////
    void Awake()
    {
        // Each Awake overwrites the static Instance, so the most recently awakened CreateManager
        // is the one other code reaches.
        Instance = this;
        _born_data = null;
        _desc_cort = null;

        // The prompt stays hidden until OnJoinClick finds a problem with the entered name.
        PromptText.gameObject.SetActive(false);
    }

    //////////
    // 初始 //
    /////////
    public void Init(BornData data)
    {
        // Init must run before ShowDesc starts because ShowDesc reads _born_data.Conf.level; the
        // same object later gets its Name in OnJoinClick.
        _born_data = data;
        SetPanel(InfoPanel);
        NameInput.text = string.Empty;
        // The coroutine handle is kept so HandleSkip can stop the reveal midway.
        _desc_cort = StartCoroutine(ShowDesc());
    }

    //////////////
    // 设置面板 //
    /////////////
    void SetPanel(GameObject panel)
    {
        InfoPanel.SetActive(false);
        NamePanel.SetActive(false);
        // Both panels are hidden first and then the requested one is shown, so exactly one of
        // InfoPanel or NamePanel is visible afterwards.
        panel.SetActive(true);
    }

    //////////////////
    // 显示背景描述 //
    /////////////////
    IEnumerator ShowDesc()
    {
        int index = 0;
        string born_desc = string.Empty;

        ConfManager manager = ConfManager.Instance;
        WaitForSeconds show_wait = new WaitForSeconds(ShowSpeed);
        WaitForSeconds inter_wait = new WaitForSeconds(InterSpeed);

        // If no description exists for this born level, or its list is empty, born_desc stays
        // empty and every plot line is formatted with an empty string.
        if (manager.BornDescs.ContainsKey(_born_data.Conf.level))
        {
            var descs = manager.BornDescs[_born_data.Conf.level];
            if (descs.Count > 0)
            {
                born_desc = descs[manager.Random(0, descs.Count)].desc;
            }
        }

        foreach (var msg in ConfManager.Instance.BornPlots)
        {
            index = 0;
            string show_msg = string.Empty;
            // Each plot entry is a format string whose {0} placeholder receives the chosen
            // description.
            string temp_msg = string.Format(msg, born_desc);
            // This is a typewriter reveal: one more character is shown after each ShowSpeed wait.
            // With the defaults, a 20-character message takes about 20 × 0.05 = 1 second and is
            // followed by a 2-second pause.
            while (index < temp_msg.Length)
            {
                show_msg += temp_msg[index];
                DescText.text = show_msg;
                yield return show_wait;
                index++;
            }
            yield return inter_wait;
        }

        // After the last plot the coroutine moves to the name panel through the same path as a
        // manual skip.
        HandleSkip();
    }

    //////////////
    // 处理跳过 //
    /////////////
    void HandleSkip()
    {
        SetPanel(NamePanel);
        // The null check lets a skip after the reveal has ended, or a second skip, do nothing more
        // than show the name panel again.
        if (_desc_cort != null)
        {
            StopCoroutine(_desc_cort);
            _desc_cort = null;
        }
    }

    //////////////
    // 跳过按钮 //
    /////////////
    public void OnSkipClick()
    {
        SoundControl.Instance.PlayEffect("ui_btn1");
        HandleSkip();
    }

    //////////////
    // 加入按钮 //
    /////////////
    public void OnJoinClick()
    {
        string name = NameInput.text;
        ConfManager manager = ConfManager.Instance;
        // The checks run in order: empty, surrogate characters, length, then duplicate. The first
        // failing check shows its message and returns. Only the exact empty string fails here, so
        // a name made of spaces passes this check.
        if (string.Empty == name)
        {
            PromptText.text = manager.ShowInfos["CreateError1"];
            PromptText.gameObject.SetActive(true);
            return;
        }

        // \p{Cs} matches UTF-16 surrogate code units, so any character outside the Basic
        // Multilingual Plane, such as most emoji, rejects the name and clears the input.
        if (Regex.IsMatch(name, @"\p{Cs}"))
        {
            NameInput.text = string.Empty;
            PromptText.text = manager.ShowInfos["CreateError2"];
            PromptText.gameObject.SetActive(true);
            return;
        }

        // Length counts UTF-16 units, but surrogates are already rejected, so this is a limit of
        // four characters. For example, "ABCDE" is refused and "ABCD" passes.
        if (name.Length > 4)
        {
            PromptText.text = manager.ShowInfos["CreateError3"];
            PromptText.gameObject.SetActive(true);
            return;
        }

        if (manager.TribeItems.ContainsKey(name))
        {
            // Errors 2 and 4 clear the input, while errors 1 and 3 keep the text so the player can
            // edit it.
            NameInput.text = string.Empty;
            PromptText.text = manager.ShowInfos["CreateError4"];
            PromptText.gameObject.SetActive(true);
            return;
        }

        _born_data.Name = name;
        SoundControl.Instance.PlayEffect("ui_work");
        GameControl.Instance.ChangeView(GameView.Stage, _born_data);
        // The born data is released after it is handed to the stage view, so Init has to run again
        // before another join.
        _born_data = null;
    }
}
