/*
 * Base for popup windows. Show activates the object and stores an optional close callback, and
 * Hide only deactivates it. Close hides the window, plays a button sound through OnClose, then
 * invokes the stored callback. Subclasses customise the OnShow, OnHide and OnClose hooks.
 */
using UnityEngine;

// 窗体控制器
public class FormControl : MonoBehaviour
{
    // 成员变量
    private UnityEngine.Events.UnityAction _close_event;

    // 生命周期
    private void Awake()
    {
        _close_event = null;
    }

    // 窗体显示
    public void Show(UnityEngine.Events.UnityAction close_event = null)
    {
        OnShow();
        _close_event = close_event;
    }

    // 窗体隐藏
    public void Hide()
    {
        OnHide();
    }

    // 窗体关闭
    public void Close()
    {
        // event
        Hide();
        OnClose();
        if (_close_event != null)
        {
            _close_event();
        }
    }

    // 窗体显示
    protected virtual void OnShow()
    {
        gameObject.SetActive(true);
    }

    // 窗体隐藏
    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    // 窗体关闭
    protected virtual void OnClose()
    {
        SoundControl.Instance.PlayEffect("ui_btn4");
    }
}
