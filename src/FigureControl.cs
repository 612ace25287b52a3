/*
 * Window that lists the tribe's people. On show, ListControl.LoadData calls LoadList with a row
 * index and a running height, both passed by ref. ShowData copies the figures out of FigureDict,
 * sorts them and fills one row per figure, advancing the index and adding each row's height. Each
 * row shows the name, the type name, the age and a talent line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class FigureControl : FormControl 
{
    public ListControl ListControl;
    public AssistControl AssistControl;

    public void OnCloseClick()
    {
        Close();
    }

    public void OnAssistClick()
    {
        // The study age limit from global config and the tribe's talent growth are passed to the
        // assist panel under the "Figure" key.
        int age = ConfManager.Instance.GlobalInfos["StudyAgeLimit"];
        AssistControl.Show();
        AssistControl.SetInfo("Figure", age, StageManager.Instance.TribeInfo.GetTalentGrow());
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadList);
    }

    private void ShowData(ref int index, ref float height)
    {
        List<FigureData> list = new List<FigureData>();
        foreach (FigureData data in StageManager.Instance.TribeInfo.FigureInfo.FigureDict.Values)
        {
            list.Add(data);
        }

        // Sorted by type, then by ID; a person compared with itself is equal.
        list.Sort((FigureData x, FigureData y) => {
            if (x.Type < y.Type)
            {
                return -1;
            }
            else if (x.Type > y.Type)
            {
                return 1;
            }
            else
            {
                if (x.ID < y.ID)
                {
                    return -1;
                }
                else
                {
                    return x.ID > y.ID ? 1 : 0;
                }
            }
        });
        foreach (FigureData data in list)
        {
            ShowItem(index, data, ref height);
            index++;
        }
    }

    private void ShowItem(int index, FigureData data, ref float height)
    {
        ConfManager cmanager = ConfManager.Instance;
        int year = StageManager.Instance.TimeManager.CurrentYear;
        Transform child = ListControl.GetChild(index, "Prefab/FigureItem");
        child.Find("Text1").GetComponent<Text>().text = data.Name;
        child.Find("Text2").GetComponent<Text>().text = cmanager.FigureTypes[data.Type].name;
        // Age is the current year minus the birth year, for example 120 - 100 = 20.
        child.Find("Text3").GetComponent<Text>().text = (year - data.Birth).ToString();
        // A known field is shown with TalentDesc1, holding the field name and its value cut to an
        // int, so 7.8 shows as 7. An unknown field shows TalentDesc2.
        if (cmanager.FieldItems.ContainsKey(data.Fieldt))
        {
            child.Find("Text4").GetComponent<Text>().text = 
                string.Format(cmanager.ShowInfos["TalentDesc1"], cmanager.FieldItems[data.Fieldt].name,
                      (int)data.Fieldv);
        }
        else
        {
            child.Find("Text4").GetComponent<Text>().text = cmanager.ShowInfos["TalentDesc2"];
        }

        child.gameObject.SetActive(true);
        // Each row adds its own height to the running total that is passed back through LoadData.
        height += child.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void LoadList(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}
