/*
 * Drives the main game screen's text fields and panels. Most refresh methods format a template
 * looked up by key in ConfManager.ShowInfos, so a missing key throws. Chronicle text is grouped
 * per in-game year in a dictionary of builders. AppendRecord(int) opens a year with a heading and
 * redraws only the last RecordYearLimit years, while AppendRecord(string, bool) adds an entry to
 * the current year and appends it straight to the display. While ShadePanel is active, Update
 * spins LoadImage.
 */
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TribeMaster.Conf;

// 显示控制器
public class ViewControl : MonoBehaviour
{
    // 成员变量
    public float LoadSpeed = 20.0f;
    public Text NameText;
    public Text YearText;
    public Text CountText;
    public Text ObtfoodText;
    public Text UsefoodText;
    public Text RecordText;
    public Text FortuneText;
    public Text TimpactText;
    public Text CimpactText;
    public Text ReputeText;
    public Text PhysicText;
    public Text WisdomText;
    public Text PowerText;
    public Text ContactText;
    public GameObject LoadImage;
    public GameObject FoodPanel;
    public GameObject ShadePanel;
    public GameObject AuthorPanel;
    private Dictionary<int, StringBuilder> _record_dict;

    // 生命周期
    private void Awake()
    {
        // RefreshWork runs before the dictionary exists, which is harmless because it only touches
        // ShadePanel.
        RefreshWork(false);
        _record_dict = new Dictionary<int, StringBuilder>();
    }

    // 生命周期
    private void Update()
    {
        if (ShadePanel.activeSelf)
        {
            // The spin is independent of frame rate: with LoadSpeed 20 the image turns 20 degrees
            // per second about z.
            LoadImage.transform.Rotate(0, 0, Time.deltaTime * LoadSpeed);
        }
    }

    // 初始化
    public void Init()
    {
        // clear
        RecordText.text = string.Empty;
        _record_dict.Clear();

        // load
        RefreshWork(false);

        // contact
        string info = ConfManager.Instance.ShowInfos["ContactDesc"];
        // The contact template receives the QQ group as its first format argument.
        ContactText.text = string.Format(info, InfoControl.Instance.QqGroup);
    }

    // 刷新部落名
    public void RefreshName(string name)
    {
        string info = ConfManager.Instance.ShowInfos["Tribe"];
        NameText.text = name + info;
    }

    // 刷新年份
    public void RefreshYear(int year)
    {
        // Years that have a configured display name show that name, and other years fall back to
        // the plain number.
        if (ConfManager.Instance.ShowYears.ContainsKey(year))
        {
            string info = ConfManager.Instance.ShowInfos["YearDesc"];
            YearText.text = string.Format(info, ConfManager.Instance.ShowYears[year]);
        }
        else
        {
            string info = ConfManager.Instance.ShowInfos["YearDesc"];
            YearText.text = string.Format(info, year);
        }
    }

    // 刷新人数
    public void RefreshCount(int count)
    {
        string info = ConfManager.Instance.ShowInfos["CountDesc"];
        CountText.text = string.Format(info, count);
    }

    // 刷新食物增减值
    public void RefreshObtfood(int value)
    {
        string info = ConfManager.Instance.ShowInfos["ObtfoodDesc"];
        ObtfoodText.text = string.Format(info, value);
    }

    // 刷新食物消耗值
    public void RefreshUsefood(int value)
    {
        string info = ConfManager.Instance.ShowInfos["UsefoodDesc"];
        UsefoodText.text = string.Format(info, value);
    }

    // 追加记录文本
    public void AppendRecord(int year)
    {
        // info
        int limit = ConfManager.Instance.GlobalInfos["RecordYearLimit"];

        // dict
        StringBuilder record = new StringBuilder();
        StringBuilder concat = new StringBuilder();

        // year
        record.Append("\n\n\n");
        // Takes the heading already shown in YearText, so RefreshYear must run first for the
        // heading to match this year.
        record.Append(YearText.text);

        // year
        if (!_record_dict.ContainsKey(year))
        {
            _record_dict[year] = new StringBuilder();
        }
        // Calling this twice for the same year appends the heading twice.
        _record_dict[year].Append(record);

        // record
        for (int i = year - limit + 1; i <= year; i++)
        {
            // Only years from year-limit+1 to year are shown; for example, limit 3 and year 10
            // shows years 8, 9 and 10. Older entries stay in the dictionary but are no longer
            // displayed.
            if (_record_dict.ContainsKey(i))
            {
                concat.Append(_record_dict[i]);
            }
        }

        // text
        RecordText.text = concat.ToString();
    }

    // 追加正文文本
    public void AppendRecord(string data, bool flag)
    {
        // text
        string text = null;
        TimeManager mgr = StageManager.Instance.TimeManager;
        // With flag set, the entry starts with a newline and the month and day names, looked up in
        // ShowDates by the current month and day numbers.
        if (flag)
        {
            ConfManager kconf = ConfManager.Instance;
            string info = kconf.ShowInfos["DateDesc"];
            text = "\n" + string.Format(info, kconf.ShowDates[mgr.CurrentMonth], kconf.ShowDates[mgr.CurrentDay]) + data;
        }
        else
        {
            text = data;
        }

        // year
        if (!_record_dict.ContainsKey(mgr.CurrentYear))
        {
            _record_dict[mgr.CurrentYear] = new StringBuilder();
        }
        // Stored under the current year so that the next year-heading redraw keeps this entry.
        _record_dict[mgr.CurrentYear].Append(text);

        // record
        RecordText.text += text;
    }

    // 刷新天命
    public void RefreshFortune(int value)
    {
        FortuneText.text = value.ToString();
    }

    // 刷新天灾
    public void RefreshTimpact(int value)
    {
        TimpactText.text = value.ToString();
    }

    // 刷新人祸
    public void RefreshCimpact(int value)
    {
        CimpactText.text = value.ToString();
    }

    // 刷新声望
    public void RefreshRepute(int value)
    {
        ReputeText.text = value.ToString();
    }

    // 刷新体格
    public void RefreshPhysic(int value)
    {
        PhysicText.text = value.ToString();
    }

    // 刷新智慧
    public void RefreshWisdom(int value)
    {
        WisdomText.text = value.ToString();
    }

    // 刷新权威
    public void RefreshPower(int value)
    {
        PowerText.text = value.ToString();
    }

    // 刷新作品
    public void RefreshWork(bool flag)
    {
        // Showing ShadePanel also starts the spinner driven by Update.
        ShadePanel.SetActive(flag);
    }

    // 刷新作者
    public void RefreshAuthor(bool flag)
    {
        AuthorPanel.SetActive(flag);
    }
}
