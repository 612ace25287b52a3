/*
 * Dialog for dividing the tribe's adults among open work fields. OnShow copies each open field's
 * stored count into _alloc_temp and binds one row per field. Slider and input edits change
 * _alloc_temp, capping each field at the adult total minus the other fields, and keep the shown
 * surplus in step. OnResetClick zeroes every pending count. OnConfirmClick writes the counts to
 * the tribe's allocation and recalculates food only when no adult is left over. OnAssistClick
 * separately shows limits and speeds for sections 1 to 5.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class AllocControl : FormControl
{
    /// <summary>
    /// Height of one row. The list panel is resized to rows times this value, e.g. 4 open fields at
    /// 80 give 320.
    /// </summary>
    public float ItemHeight;
    public Text TotalText;
    public Text SurplusText;
    public Text PromptText;
    public UnityEngine.UI.Button CloseButton;
    public GameObject ListPanel;
    public AssistControl AssistControl;

    /// <summary>
    /// _total_count is the adult count when the dialog opened. _surplus_count is the figure shown
    /// as unassigned.
    /// </summary>
    private int _total_count;
    private int _surplus_count;
    /// <summary>
    /// _alloc_temp holds pending counts per field id, which reach the tribe only on confirm.
    /// _show_temp keeps each field's row so Reset can find it.
    /// </summary>
    private Dictionary<int, int> _alloc_temp;
    private Dictionary<int, Transform> _show_temp;

    void Awake()
    {
        _total_count = 0;
        _surplus_count = 0;
        PromptText.gameObject.SetActive(false);
        _alloc_temp = new Dictionary<int, int>();
        _show_temp = new Dictionary<int, Transform>();
    }

    /// <summary>
    /// OnShow turns the close button back on, so this only sticks when called after Show.
    /// </summary>
    public void HideClose()
    {
        CloseButton.gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        Close();
    }

    public void OnAssistClick()
    {
        TribeInfo info = StageManager.Instance.TribeInfo;
        int farm_limit = 0;
        int handycraft_limit = 0;
        int traffic_limit = 0;
        int trade_limit = 0;
        int school_limit = 0;
        float farm_speed = 0;
        float handycraft_speed = 0;
        float traffic_speed = 0;
        float trade_speed = 0;
        float school_speed = 0;
        // Sections 1 to 5 are fixed ids. A closed section reports a limit and speed of 0.
        int section_id = 1;

        if (info.AllocInfo.GetAlloc(section_id).Open > 0)
        {
            farm_limit = info.GetWlimit(section_id);
            farm_speed = info.GetFspeed(section_id);
        }

        section_id = 2;
        if (info.AllocInfo.GetAlloc(section_id).Open > 0)
        {
            handycraft_limit = info.GetWlimit(section_id);
            handycraft_speed = info.GetFspeed(section_id);
        }

        section_id = 3;
        if (info.AllocInfo.GetAlloc(section_id).Open > 0)
        {
            traffic_limit = info.GetWlimit(section_id);
            traffic_speed = info.GetFspeed(section_id);
        }

        section_id = 4;
        if (info.AllocInfo.GetAlloc(section_id).Open > 0)
        {
            trade_limit = info.GetWlimit(section_id);
            trade_speed = info.GetFspeed(section_id);
        }

        section_id = 5;
        if (info.AllocInfo.GetAlloc(section_id).Open > 0)
        {
            school_limit = info.GetWlimit(section_id);
            school_speed = info.GetFspeed(section_id);
        }

        AssistControl.Show(null);
        AssistControl.SetInfo("Alloc", farm_limit, farm_speed,
                              handycraft_limit, handycraft_speed,
                              traffic_limit, traffic_speed,
                              trade_limit, trade_speed,
                              school_limit, school_speed);
    }

    public void OnResetClick()
    {
        ShowSurplus(_total_count);
        // Keys are copied first because assigning entries while enumerating Keys would invalidate
        // the enumerator.
        List<int> keys = new List<int>();
        foreach (int key in _alloc_temp.Keys)
        {
            keys.Add(key);
        }

        foreach (int key in keys)
        {
            _alloc_temp[key] = 0;
            // Setting the slider fires its listener, which recomputes surplus from partly reset
            // entries. By the last key all other entries are 0, so surplus ends at the total.
            ShowItem(_show_temp[key], ConfManager.Instance.FieldItems[key]);
        }
    }

    public void OnConfirmClick()
    {
        // Any unassigned adults block confirmation with the AllocFail prompt.
        if (_surplus_count > 0)
        {
            PromptText.text = ConfManager.Instance.ShowInfos["AllocFail"];
            PromptText.gameObject.SetActive(true);
            return;
        }

        TribeInfo info = StageManager.Instance.TribeInfo;
        foreach (KeyValuePair<int, int> item in _alloc_temp)
        {
            info.AllocInfo.GetAlloc(item.Key).Count = item.Value;
        }

        //改变食物数量
        info.DoFoodChange();

        Close();
    }

    protected override void OnShow()
    {
        CloseButton.gameObject.SetActive(true);
        base.OnShow();
        int index = 0;
        AllocData data = null;
        _show_temp.Clear();
        _alloc_temp.Clear();
        TribeInfo info = StageManager.Instance.TribeInfo;
        // The total is the tribe's count for the adult age section from config.
        _total_count = info.GetCount(ConfManager.Instance.SectionAges[(int)AgeType.Adult]);
        TotalText.text = _total_count.ToString();

        foreach (FieldItem field in ConfManager.Instance.FieldItems.Values)
        {
            data = info.AllocInfo.GetAlloc(field.id);
            // Only open fields with work above 0 get a row, in FieldItems order, so a row's index
            // and its field id differ.
            if (null != data &&
                field.work > 0 &&
                data.Open > 0)
            {
                _alloc_temp[field.id] = data.Count;
                ShowItem(index, field);
                index++;
            }
        }

        float list_height = index * ItemHeight;
        RectTransform rect = ListPanel.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, list_height);

        // Rows past the open fields are hidden. Rows are existing children of ListPanel, so there
        // must be at least as many rows as open fields.
        for (int i = index; i < ListPanel.transform.childCount; i++)
        {
            ListPanel.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The initial surplus comes from the stored allocation total, not from summing
        // _alloc_temp.
        ShowSurplus(_total_count - info.AllocInfo.TotalCount);
    }

    private void ShowSurplus(int count)
    {
        _surplus_count = count;
        SurplusText.text = count.ToString();
    }

    /// <summary>
    /// Used by Reset. It only redraws the slider and input of a row that is already bound.
    /// </summary>
    private void ShowItem(Transform form, FieldItem conf)
    {
        int count = _alloc_temp[conf.id];
        form.Find("Slider").GetComponent<Slider>().value = count;
        form.Find("Input").GetComponent<InputField>().text = count.ToString();
    }

    private void ShowItem(int index, FieldItem conf)
    {
        int count = _alloc_temp[conf.id];
        Transform form = ListPanel.transform.GetChild(index);
        form.Find("Text").GetComponent<Text>().text = conf.name + "：";
        InputField input = form.Find("Input").GetComponent<InputField>();
        input.text = count.ToString();

        Slider slider = form.Find("Slider").GetComponent<Slider>();
        slider.maxValue = _total_count;
        slider.value = count;

        //事件绑定
        input.onEndEdit.RemoveAllListeners();
        // Typed text that is not a number becomes 0. The value is capped at the total minus the
        // other fields: with total 10 and others 7, typing 5 stores 3 with surplus 0, and typing 2
        // stores 2 with surplus 1.
        input.onEndEdit.AddListener(delegate (string msg)
        {
            int alloc_count = 0;
            int new_value;
            if (!int.TryParse(msg, out new_value))
            {
                new_value = 0;
            }

            foreach (KeyValuePair<int, int> temp in _alloc_temp)
            {
                if (temp.Key != conf.id)
                {
                    alloc_count += temp.Value;
                }
            }

            int n_value = _total_count - alloc_count;
            if (n_value < new_value)
            {
                new_value = n_value;
                input.text = new_value.ToString();
                _alloc_temp[conf.id] = new_value;
                ShowSurplus(n_value - new_value);
                slider.value = new_value;
            }
            else
            {
                _alloc_temp[conf.id] = new_value;
                ShowSurplus(n_value - new_value);
                slider.value = new_value;
            }
        });

        slider.onValueChanged.RemoveAllListeners();
        // Applies the same cap to the slider. When the value is clamped, setting slider.value
        // fires this listener again with the capped value, which then takes the else branch.
        slider.onValueChanged.AddListener(delegate (float value)
        {
            int alloc_count = 0;
            int new_value = (int)slider.value;
            foreach (KeyValuePair<int, int> temp in _alloc_temp)
            {
                if (temp.Key != conf.id)
                {
                    alloc_count += temp.Value;
                }
            }

            int n_value = _total_count - alloc_count;
            if (n_value < new_value)
            {
                new_value = n_value;
                input.text = new_value.ToString();
                _alloc_temp[conf.id] = new_value;
                ShowSurplus(n_value - new_value);
                slider.value = new_value;
            }
            else
            {
                input.text = new_value.ToString();
                _alloc_temp[conf.id] = new_value;
                ShowSurplus(n_value - new_value);
            }
        });

        form.gameObject.SetActive(true);
        // Recorded so OnResetClick can find the row by field id.
        _show_temp[conf.id] = form;
    }
}
