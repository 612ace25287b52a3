/*
 * Shows the save slots, whose count comes from the save_count active function, each either filled
 * from OnfileManager or empty. SetMode picks read-only or save mode, and StartShow builds the
 * list; OnShow only activates the object, so the list is not built without StartShow. In save
 * mode, an empty slot's button stores the current tribe's stats, refuses exact duplicates, saves
 * achievements and legends, and deletes the game save. A filled slot offers upload over HTTP and
 * delete. Hiding resets the mode to read-only.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class OnfileControl : FormControl
{
    //文本提示
    public Text PromptText;
    //列表控件
    public ListControl ListControl;
    //辅助界面
    public AssistControl AssistControl;

    //查看模式
    private OnfileMode _view_mode;

    /// <summary>
    /// Read-only is the default mode and the prompt starts hidden.
    /// </summary>
    private void Awake()
    {
        //查看模式
        _view_mode = OnfileMode.Show;

        //界面显示
        this.PromptText.gameObject.SetActive(false);
    }

    //设置模式
    public OnfileControl SetMode(OnfileMode mode)
    {
        // Returns the instance so it can be chained with StartShow; the mode must be set before
        // the list is built to take effect.
        _view_mode = mode;
        return this;
    }

    //显示开始
    public void StartShow()
    {
        //绑定列表控件
        this.ListControl.LoadData(this.LoadList);
    }

    //关闭点击
    public void OnCloseClick()
    {
        this.Close();
    }

    //辅助点击
    public void OnAssistClick()
    {
        //存档数量
        var func = ConfManager.Instance.ActiveFuncs["save_count"];
        // The assist panel gets the base slot count from the save_count function.
        this.AssistControl.Show(null);
        this.AssistControl.SetInfo("Onfile", func.normal_num);
    }

    //显示开始
    protected override void OnShow()
    {
        // Only activates the object, without calling the base OnShow and without building the
        // list.
        this.gameObject.SetActive(true);
    }

    //隐藏开始
    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
        // The mode falls back to read-only, so a later show without SetMode offers no save
        // buttons.
        _view_mode = OnfileMode.Show;
    }

    //显示提示
    private void ShowPrompt(string msg)
    {
        this.PromptText.text = msg;
        this.PromptText.gameObject.SetActive(true);
    }

    //显示数据
    private void ShowData(ref int index, ref float height)
    {
        //获取存档数据
        int count = GameControl.Instance.ActiveManager.GetFuncInfo("save_count");
        // Slot ids run from 1 up to count inclusive while the row index starts where LoadData
        // began; a count of 3 gives slots 1, 2 and 3.
        for (int id = 1; id <= count; id++)
        {
            var data = GameControl.Instance.OnfileManager.Get(id);
            //显示项目
            this.ShowItem(index, id, data, ref height);
            //步进
            index++;
        }
    }

    //显示项目
    private void ShowItem(int index, int ident, OnfileData data, ref float height)
    {
        //列表结构
        Transform form = this.ListControl.GetChild(index, "Prefab/OnfileItem");
        //项目显示
        this.ShowItem(ident, form, data);
        //显示项目
        form.gameObject.SetActive(true);

        //计算高度
        height += form.GetComponent<RectTransform>().sizeDelta.y;
    }

    //显示项目
    private void ShowItem(int ident, Transform form, OnfileData data)
    {
        //计数文本
        GameObject text1 = form.Find("Text1").gameObject;
        //描述文本
        GameObject text2 = form.Find("Text2").gameObject;
        //空白文本
        GameObject text3 = form.Find("Text3").gameObject;
        //上传按钮
        GameObject button1 = form.Find("Button1").gameObject;
        //删除按钮
        GameObject button2 = form.Find("Button2").gameObject;
        //保存按钮
        GameObject button3 = form.Find("Button3").gameObject;

        //检测空白
        if (data == null)
        {
            //文本提示
            text1.SetActive(false);
            // An empty slot hides every widget used by a filled slot before the mode decides what
            // else appears.
            text2.SetActive(false);
            button1.SetActive(false);
            button2.SetActive(false);

            //模式区分
            switch (_view_mode)
            {
                // Read-only mode shows the empty text. Save mode instead shows a save button bound
                // to this slot's ident and row. Any other mode leaves text3 and button3 as they
                // were.
                case OnfileMode.Show:
                    text3.SetActive(true);
                    button3.SetActive(false);
                    break;

                case OnfileMode.Save:
                    text3.SetActive(false);
                    button3.SetActive(true);

                    //保存按钮
                    Button button = button3.GetComponent<Button>();
                    // Old handlers are cleared so the button saves only into this slot.
                    button.onClick.RemoveAllListeners();
                    button.onClick.AddListener(() => {
                        this.HandleSave(ident, form);
                    });
                    break;
            }
            // An empty slot gets no text or upload and delete handlers.
            return;
        }

        //文本提示
        text1.SetActive(true);
        text2.SetActive(true);
        button1.SetActive(true);
        button2.SetActive(true);
        text3.SetActive(false);
        button3.SetActive(false);

        //显示文本
        text1.GetComponent<Text>().text = data.Name + ConfManager.Instance.ShowInfos["Tribe"];
        // The description format takes count, impact and power in that order.
        text2.GetComponent<Text>().text = string.Format(ConfManager.Instance.ShowInfos["OnfileDesc"],
            data.Count, data.Impact, data.Power);

        //上传按钮
        Button upload = button1.GetComponent<Button>();
        // The upload and delete handlers capture this row's data and are replaced each time the
        // row is redrawn.
        upload.onClick.RemoveAllListeners();
        upload.onClick.AddListener(() => {
            this.HandleUpload(data);
        });
        //删除按钮
        Button delete = button2.GetComponent<Button>();
        delete.onClick.RemoveAllListeners();
        // The delete handler keeps both the slot ident, for redrawing the row, and the data, whose
        // Ident is what gets deleted.
        delete.onClick.AddListener(() => {
            this.HandleDelete(ident, form, data);
        });
    }

    //按钮保存
    private void HandleSave(int ident, Transform form)
    {
        var cmanager = ConfManager.Instance;
        var info = StageManager.Instance.TribeInfo;
        var manager = GameControl.Instance.OnfileManager;

        //获取部落属性
        string name = info.Name.Value;
        // These four values make up the saved record and are also the duplicate key.
        int count = info.TotalCount;
        int impact = info.Timpact.Value;
        int power = info.Power.Intv;

        //全局检测
        int num = GameControl.Instance.ActiveManager.GetFuncInfo("save_count");
        OnfileData data;
        // Any slot with the same name, count, impact and power blocks the save with SaveError1,
        // and nothing is written.
        for (int i = 1; i <= num; i++)
        {
            data = manager.Get(i);
            if (data != null && data.Name == name && data.Count == count
                && data.Impact == impact && data.Power == power)
            {
                this.ShowPrompt(cmanager.ShowInfos["SaveError1"]);
                return;
            }
        }

        //保存数据
        data = manager.Save(ident, name, count, impact, power);
        // The row is redrawn with the returned data, so it switches to the filled layout with
        // upload and delete.
        this.ShowItem(ident, form, data);

        //保存其他数据
        GameControl.Instance.AchievManager.Save();
        // Achievements and legends are saved only after the slot itself, and the game save is
        // deleted last.
        GameControl.Instance.LegendManager.Save();

        //清理游戏存档
        GameControl.Instance.DataManager.DeleteGame();
    }

    //按钮上传
    private void HandleUpload(OnfileData data)
    {
        // When InfoControl does not allow saving, UploadError1 is shown and no request is made.
        if (!InfoControl.Instance.CanSave)
        {
            this.ShowPrompt(ConfManager.Instance.ShowInfos["UploadError1"]);
            return;
        }
        //上传数据
        this.DoUpload(data);
    }

    //按钮删除
    private void HandleDelete(int ident, Transform form, OnfileData data)
    {
        //删除文件
        GameControl.Instance.OnfileManager.Delete(data.Ident);
        //删除记录
        this.ShowItem(ident, form, null);
    }

    //执行上传
    private void DoUpload(OnfileData data)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The query is appended straight after SaveUrl. Only the tribe name is escaped; the other
        // values are numbers or come from config.
        builder.Append(InfoControl.Instance.SaveUrl);
        //运营编码
        builder.Append("?plat_id=");
        builder.Append(GameConfig.PlatID);
        builder.Append("&chnl_id=");
        builder.Append(GameConfig.ChnlID);
        builder.Append("&game_id=");
        builder.Append(GameConfig.GameID);
        //游戏类型
        builder.Append("&mode=");
        builder.Append((int)GameControl.Instance.GameMode);
        //关键数值
        builder.Append("&name=");
        // The name is escaped so characters such as spaces or ampersands cannot break the query.
        builder.Append(WWW.EscapeURL(data.Name));
        builder.Append("&count=");
        builder.Append(data.Count);
        builder.Append("&impact=");
        builder.Append(data.Impact);
        builder.Append("&power=");
        builder.Append(data.Power);
        //用户标示
        builder.Append("&key=");
        // The key joins the device's unique identifier and the slot's Ident with "-", so slot 2
        // gives a key ending in "-2".
        builder.Append(SystemInfo.deviceUniqueIdentifier);
        builder.Append("-");
        builder.Append(data.Ident);
        //时间数值
        builder.Append("&time=");
        builder.Append(StageManager.Instance.TimeManager.EncodeTime());
        //版本
        builder.Append("&version=");
        // The finished URL is sent with AsyncGet, and the result arrives in OnUpload.
        builder.Append(Application.version);

        //链接服务器
        HttpService.Instance.AsyncGet(builder.ToString(), this.OnUpload);
    }

    //数据上传
    private void OnUpload(bool flag, string data)
    {
        // A failed request shows UploadError2 and a successful one shows UploadError0.
        if (!flag)
        {
            this.ShowPrompt(ConfManager.Instance.ShowInfos["UploadError2"]);
        }
        else
        {
            this.ShowPrompt(ConfManager.Instance.ShowInfos["UploadError0"]);
        }
    }

    //加载列表
    private void LoadList(ref int index, ref float height)
    {
        // Callback for ListControl.LoadData; it forwards to ShowData.
        this.ShowData(ref index, ref height);
    }
}
