/*
 * Lets the player have children with the chief's wives. OnShow reads the per-wife child limit and
 * fills one reused row per wife. A wife's button opens a list with one entry per field
 * configuration, showing the talent range a child would get. Clicking an entry creates the child,
 * links it to both parents, writes a record and a notice, then refreshes that wife's row.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class ChildControl : FormControl
{
    public Text TalentText;
    public GameObject ListPanel;
    public GameObject ListForm;
    public ListControl ListControl;
    public NoticeControl NoticeControl;
    public FigureControl FigureControl;
    public AssistControl AssistControl;
    
    /// <summary>
    /// Achievement bonus added to both ends of every talent range, in percent points. Read once in
    /// Awake.
    /// </summary>
    private float _inherit_rate;
    /// <summary>
    /// Maximum children per wife, re-read from ActiveManager on every show.
    /// </summary>
    private int _child_count;

    //-------------------------------------------------------------------------

    private void Awake()
    {
        _child_count = 0;
        _inherit_rate = GameControl.Instance.AchievManager.GetEffect((int)EffectType.Inherit);
    }

    //-------------------------------------------------------------------------

    public void OnCloseClick()
    {
        this.Close();
    }

    public void OnFigureClick()
    {
        this.FigureControl.Show(null);
    }

    public void OnAssistClick()
    {
        this.AssistControl.Show(null);
        this.AssistControl.SetInfo("Child", _child_count, _inherit_rate);
    }

    public void OnFieldCloseClick()
    {
        ListForm.SetActive(false);
    }

    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
        ListForm.SetActive(false);
        _child_count = GameControl.Instance.ActiveManager.GetFuncInfo("child_count");
        this.TalentText.text = ((int)StageManager.Instance.TribeInfo.FigureInfo.GetChief().Fieldv).ToString();
        this.ShowWifeList();
    }

    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
    }

    //-------------------------------------------------------------------------

    private void ShowField(Transform form, FigureData data)
    {
        ListForm.SetActive(true);
        // The callback receives index and height by reference, and ShowFieldList advances both for
        // each item it adds.
        this.ListControl.LoadData((ref int index, ref float height) => 
        {
            this.ShowFieldList(ref index, ref height, form, data);
        });
    }

    private void ShowWifeList()
    {
        int index = 0;
        TribeInfo info = StageManager.Instance.TribeInfo;
        List<FigureData> females = info.FigureInfo.GetFigures((int)FigureKind.Wife);
        foreach(FigureData female in females)
        {
            this.ShowWifeItem(index, female);
            index++;
        }
        // Rows beyond the number of wives are hidden. ListPanel needs at least as many child
        // objects as there are wives.
        for (int i = index; i < this.ListPanel.transform.childCount; i++)
        {
            this.ListPanel.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    //-------------------------------------------------------------------------

    private void ShowFieldList(ref int index, ref float height, Transform form, FigureData data)
    {
        foreach(FieldItem field_conf in ConfManager.Instance.FieldItems.Values)
        {
            this.ShowFieldItem(index, form, data, field_conf, ref height);
            index++;
        }
    }

    private void ShowWifeItem(int index, FigureData data)
    {
        Transform form = this.ListPanel.transform.GetChild(index);
        form.Find("Text1").GetComponent<Text>().text = data.Name;
        Button button = form.Find("Button").GetComponent<Button>();
        // Rows are reused across shows, so old listeners are removed before binding the current
        // wife.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => 
        {
            this.ShowField(form, data);
        });
        this.ShowWifeItem(form, data);
        form.gameObject.SetActive(true);
    }

    private void ShowWifeItem(Transform form, FigureData data)
    {
        form.Find("Text2").GetComponent<Text>().text = data.Childs.Count.ToString();
        form.Find("Text3").GetComponent<Text>().text = _child_count.ToString();
        Button button = form.Find("Button").GetComponent<Button>();
        // The button disappears once a wife has reached the child limit, and reappears if the
        // limit later rises.
        if (data.Childs.Count >= _child_count)
        {
            button.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(true);
        }
    }

    private void ShowFieldItem(int index, Transform mother_form, FigureData mother_data, 
        FieldItem field_conf, ref float height)
    {
        ConfManager conf_man = ConfManager.Instance;
        TribeInfo info = StageManager.Instance.TribeInfo;
        FigureData father_data = info.FigureInfo.GetChief();
        // Talent base is the average of the chief's and the wife's Fieldv.
        float field = (father_data.Fieldv + mother_data.Fieldv) / 2;
        ChildCalc child_conf = conf_man.ChildCalcs[father_data.Fieldt][mother_data.Fieldt][field_conf.id];
        // Bounds are base × (rate + inherit) / 100, truncated. Example: base 60, down_rate 50,
        // up_rate 80 and inherit 10 give 36..54.
        int section_down = (int)(field * (child_conf.down_rate + _inherit_rate) / 100.0f);
        int section_up = (int)(field * (child_conf.up_rate + _inherit_rate) / 100.0f);

        Transform form = this.ListControl.GetChild(index, "Prefab/ChildItem");
        form.Find("Text1").GetComponent<Text>().text = field_conf.name;
        form.Find("Text2").GetComponent<Text>().text =
            string.Format(ConfManager.Instance.ShowInfos["SectionDesc"], section_down, section_up);
        Button button = form.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => 
        {
            // The child's talent is drawn from the range displayed on this item, and its field is
            // the clicked configuration's id.
            FigureData figure_data = info.FigureInfo.AddFigure(info.TimeManager.CurrentYear,
                conf_man.RandPeopleSex((int)AgeType.Young), (int)FigureKind.Child,
                field_conf.id, conf_man.Random(section_down, section_up));
            father_data.AddChild(figure_data.ID);
            mother_data.AddChild(figure_data.ID);
            figure_data.SetParent(father_data.ID, mother_data.ID);
            string sex_desc = string.Empty;
            if (figure_data.Sex == Sex.Male)
            {
                sex_desc = conf_man.ShowInfos["MaleDesc2"];
            }
            else
            {
                sex_desc = conf_man.ShowInfos["FemaleDesc1"];
            }
            int study = conf_man.GlobalInfos["StudyAgeLimit"];
            string talent_desc = string.Format(conf_man.ShowInfos["TalentDesc1"],
                field_conf.name, figure_data.Fieldv);
            info.AppendRecord(string.Format(conf_man.ShowInfos["BornChildR"],
                info.Name.Value, mother_data.Name, sex_desc, figure_data.Name), true);
            this.NoticeControl.Show(null);
            this.NoticeControl.SetContent(string.Format(conf_man.ShowInfos["BornChildN"],
                mother_data.Name, sex_desc, figure_data.Name, talent_desc, study));
            this.ListForm.SetActive(false);
            // Refreshing the mother's row updates her child count and hides her button if she has
            // just reached the limit.
            this.ShowWifeItem(mother_form, mother_data);
        });
        form.gameObject.SetActive(true);
        // Accumulated height is returned to the list control through the ref parameter.
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }
}
