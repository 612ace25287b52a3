/*
 * Builds the help screen: each time it is shown, it fills the list with one row for each
 * AssistItem config. Clicking a row opens the AssistControl panel with data chosen by that item's
 * key. ListControl.LoadData is handed LoadList, which forwards its ref index and ref height to
 * ShowData. ShowData advances the index once per row and adds each row's height to the running
 * total.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class HelpControl : FormControl
{
    //列表控件
    public ListControl ListControl;
    //辅助界面
    public AssistControl AssistControl;

    //关闭点击
    public void OnCloseClick()
    {
        this.Close();
    }

    //显示开始
    protected override void OnShow()
    {
        // The base show logic runs first; after that the list is rebuilt on every show, so the
        // rows always reflect the current AssistItems config.
        base.OnShow();

        //绑定列表控件
        this.ListControl.LoadData(this.LoadList);
    }

    //显示数据
    private void ShowData(ref int index, ref float height)
    {
        // Rows follow the enumeration order of AssistItems.Values, and index is the slot number
        // each row is drawn into; with three items, rows 0, 1 and 2 are filled and index ends
        // three higher than it started.
        foreach (AssistItem conf in ConfManager.Instance.AssistItems.Values)
        {
            //显示项目
            this.ShowItem(index, conf, ref height);
            //步进
            index++;
        }
    }

    //显示项目
    private void ShowItem(int index, AssistItem conf, ref float height)
    {
        //列表结构
        Transform form = this.ListControl.GetChild(index, "Prefab/HelpItem");
        //文本1
        form.Find("Text1").GetComponent<Text>().text = conf.name;
        //显示项目
        form.gameObject.SetActive(true);

        //事件按钮
        Button button = form.GetComponent<Button>();
        // If GetChild hands back the same row object on a later fill, the previous lambda would
        // still be attached, and one click would open the panel several times; clearing first
        // leaves one handler bound to this row's conf.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            this.OnAssistClick(conf);
        });

        //计算高度
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }

    //辅助点击
    public void OnAssistClick(AssistItem conf)
    {
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;

        // The panel is shown before its text is set, and every branch below ends in a SetInfo call
        // keyed by conf.key; the number and kind of extra arguments differ per key.
        this.AssistControl.Show(null);
        //数据加载
        if (conf.key == "Cimpact")
        {
            // The five stat keys each pass the matching growth value from the current tribe info
            // and nothing else.
            this.AssistControl.SetInfo(conf.key, info.GetCimpactGrow());
        }
        else if (conf.key == "Repute")
        {
            this.AssistControl.SetInfo(conf.key, info.GetReputeGrow());
        }
        else if (conf.key == "Physic")
        {
            this.AssistControl.SetInfo(conf.key, info.GetPhysicGrow());
        }
        else if (conf.key == "Wisdom")
        {
            this.AssistControl.SetInfo(conf.key, info.GetWisdomGrow());
        }
        else if (conf.key == "Search")
        {
            this.AssistControl.SetInfo(conf.key, info.GetSearchGrow());
        }
        else if (conf.key == "Child")
        {
            // The base child count comes from the normal_num of the child_count active function.
            var func = cmanager.ActiveFuncs["child_count"];
            // The Inherit achievement effect is passed alongside the base child count so the panel
            // can show the adjusted value.
            float rate = GameControl.Instance.AchievManager.GetEffect((int)EffectType.Inherit);
            this.AssistControl.SetInfo(conf.key, func.normal_num, rate);
        }
        else if (conf.key == "Offer")
        {
            // Builds one line per fortune tier from the FortuneOffer format (down_fortune,
            // up_fortune, offer_count); each line is preceded by a newline, so two tiers give
            // "\nA\nB" with a leading break and no trailing one.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string tfmt = cmanager.ShowInfos["FortuneOffer"];
            foreach (var item in cmanager.TribeFortunes)
            {
                builder.Append("\n");
                builder.Append(string.Format(tfmt, item.down_fortune, item.up_fortune, item.offer_count));
            }
            this.AssistControl.SetInfo(conf.key, builder.ToString());
        }
        else if (conf.key == "Alloc")
        {
            // Each limit and speed pair stays at zero unless that allocation's Open is above zero,
            // so closed jobs show 0 and 0f rather than real values.
            int ds = 0, dc = 0, dj = 0, dh = 0, dz = 0;
            float ds2 = 0f, dc2 = 0f, dj2 = 0f, dh2 = 0f, dz2 = 0f;
            // type is reused for each of the five checks, in the order Singing, Casting, Joiner,
            // Healer, Searcher.
            int type = (int)AllocType.Singing;
            if (info.AllocInfo.GetAlloc(type).Open > 0)
            {
                ds = info.GetWlimit(type);
                ds2 = info.GetFspeed(type);
            }
            type = (int)AllocType.Casting;
            if (info.AllocInfo.GetAlloc(type).Open > 0)
            {
                dc = info.GetWlimit(type);
                dc2 = info.GetFspeed(type);
            }
            type = (int)AllocType.Joiner;
            if (info.AllocInfo.GetAlloc(type).Open > 0)
            {
                dj = info.GetWlimit(type);
                dj2 = info.GetFspeed(type);
            }
            type = (int)AllocType.Healer;
            if (info.AllocInfo.GetAlloc(type).Open > 0)
            {
                dh = info.GetWlimit(type);
                dh2 = info.GetFspeed(type);
            }
            type = (int)AllocType.Searcher;
            if (info.AllocInfo.GetAlloc(type).Open > 0)
            {
                dz = info.GetWlimit(type);
                dz2 = info.GetFspeed(type);
            }
            // The ten values go in pairs (limit, then speed) in the same order the checks ran.
            this.AssistControl.SetInfo(conf.key, ds, ds2, dc, dc2, dj, dj2, dh, dh2, dz, dz2);
        }
        else if (conf.key == "Figure")
        {
            // The study age limit from global config is passed together with the tribe's talent
            // growth.
            int age = cmanager.GlobalInfos["StudyAgeLimit"];
            this.AssistControl.SetInfo(conf.key, age, info.GetTalentGrow());
        }
        else if (conf.key == "Onfile")
        {
            // Uses the same save_count function as the save-slot panel, passing its base slot
            // count.
            var func = cmanager.ActiveFuncs["save_count"];
            this.AssistControl.SetInfo(conf.key, func.normal_num);
        }
        else
        {
            // Any key not matched above gets only the key, with no data.
            this.AssistControl.SetInfo(conf.key);
        }
    }

    /// <summary>
    /// Matches the callback shape ListControl.LoadData takes and simply forwards to ShowData.
    /// </summary>
    private void LoadList(ref int index, ref float height)
    {
        this.ShowData(ref index, ref height);
    }
}
