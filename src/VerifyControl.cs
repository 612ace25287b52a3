/*
 * Confirmation dialog built on FormControl and set up through chainable setters for title,
 * content, sound and confirm action. Each show adds Close to both buttons, and each hide removes
 * all listeners. An action added with SetConfirm therefore lasts until the dialog next hides.
 */
using UnityEngine;
using UnityEngine.UI;


// 验证控制器
public class VerifyControl : FormControl
{
    // 成员变量
    public Text TitleText;
    public Text ContentText;
    public Button CancelButton;
    public Button ConfirmButton;

    // 生命周期
    private void Awake()
    {
        ResetPanel();
    }

    // 重置面板
    private void ResetPanel()
    {
        CancelButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.RemoveAllListeners();
    }

    // 窗体显示
    protected override void OnShow()
    {
        gameObject.SetActive(true);
        CancelButton.onClick.AddListener(Close);
        ConfirmButton.onClick.AddListener(Close);
    }

    // 窗体隐藏
    protected override void OnHide()
    {
        gameObject.SetActive(false);
        ResetPanel();
    }

    // 播放音效
    public VerifyControl PlaySound(string sound)
    {
        SoundControl.Instance.PlayEffect(sound);
        return this;
    }

    // 设置标题
    public VerifyControl SetTitle(string info)
    {
        TitleText.text = info;
        return this;
    }

    // 设置内容
    public VerifyControl SetContent(string info)
    {
        ContentText.text = info;
        return this;
    }

    // 设置确定事件
    public VerifyControl SetConfirm(UnityEngine.Events.UnityAction call)
    {
        // Added next to the Close listener from OnShow; whether it runs before or after Close
        // depends on whether this is called before or after Show.
        ConfirmButton.onClick.AddListener(call);
        return this;
    }
}
