/*
 * Version dialog that fills in the current and newest version strings from InfoControl each time
 * it opens. The update button opens the update URL when NeedUpd is set and otherwise reveals a
 * prompt. Nothing shown here hides that prompt again after Awake.
 */
using UnityEngine;
using UnityEngine.UI;


// 版本控制器
public class VersionControl : FormControl
{
    // 成员变量
    public Text NowText;
    public Text NewText;
    public Text PromptText;

    // 生命周期
    private void Awake()
    {
        PromptText.gameObject.SetActive(false);
    }

    // 窗体显示
    protected override void OnShow()
    {
        // show
        gameObject.SetActive(true);

        // text
        NowText.text = InfoControl.Instance.VerNow;
        NewText.text = InfoControl.Instance.VerNew;
    }

    // 窗体隐藏
    protected override void OnHide()
    {
        // hide
        gameObject.SetActive(false);
    }

    // 关闭事件
    public void OnCloseClick()
    {
        Close();
    }

    // 更新事件
    public void OnUpdateClick()
    {
        if (InfoControl.Instance.NeedUpd)
        {
            Application.OpenURL(InfoControl.Instance.UpdUrl);
        }
        else
        {
            PromptText.gameObject.SetActive(true);
        }
    }
}
