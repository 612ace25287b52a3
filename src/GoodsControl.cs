/*
 * Lists the goods the tribe owns. ShowData walks GoodsSet and fills a row for each id found in
 * GoodsItem1s, skipping unknown ids. It then shows EmptyText if no row was filled.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

public class GoodsControl : FormControl 
{
    public Text EmptyText;
    public ListControl ListControl;

    public void OnCloseClick()
    {
        Close();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ListControl.LoadData(LoadList);
    }

    private void ShowData(ref int index, ref float height)
    {
        var cmanager = ConfManager.Instance;
        foreach (int id in StageManager.Instance.TribeInfo.GoodsInfo.GoodsSet)
        {
            if (cmanager.GoodsItem1s.ContainsKey(id))
            {
                var item = cmanager.GoodsItem1s[id];
                ShowItem(index, item, ref height);
                ++index;
            }
        }

        // The index counts filled rows from the value LoadData passed in, so the empty text also
        // shows when every owned id is unknown.
        if (index == 0)
        {
            EmptyText.gameObject.SetActive(true);
        }
        else
        {
            EmptyText.gameObject.SetActive(false);
        }
    }

    private void ShowItem(int index, GoodsItem conf, ref float height)
    {
        Transform child = ListControl.GetChild(index, "Prefab/GoodsItem");
        child.Find("Text1").GetComponent<Text>().text = conf.name;
        child.Find("Text2").GetComponent<Text>().text = conf.desc;
        child.gameObject.SetActive(true);

        height += child.GetComponent<RectTransform>().sizeDelta.y;
    }

    private void LoadList(ref int index, ref float height)
    {
        ShowData(ref index, ref height);
    }
}
