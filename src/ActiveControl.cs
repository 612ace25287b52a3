/*
 * Dialog for one activation type. On iOS it draws a layout with store purchase and restore
 * buttons; on other platforms it draws a layout where a code is entered. SetType stores the type
 * and fills titles, descriptions and the activated or not-yet-activated panels. The buttons call
 * ActiveManager with OnCallback, which lowers the shade and either redraws on success or shows an
 * error prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

public class ActiveControl : FormControl
{
    public Text RandomText;
    public InputField ActiveInput;
    /// <summary>
    /// Blocks the dialog while a store purchase or restore is pending. OnCallback hides it, and
    /// clicking it shows ActiveError6.
    /// </summary>
    public GameObject ShadePanel;
    public Text ADRTitleText;
    public Text IOSTitleText;
    public Text ADRContentText;
    public Text IOSContentText;
    public Text ADRPromptText;
    public Text IOSPromptText;
    public GameObject ADRActiveText;
    public GameObject IOSActiveText;
    public GameObject ADRActivePanel;
    public GameObject IOSActivePanel;
    public GameObject ADRShowPanel;
    public GameObject IOSShowPanel;

    private ActiveType _active_type;

    public void OnCloseClick()
    {
        Close();
    }

    public void OnShadeClick()
    {
        ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError6"]);
    }

    public void OnRestoreClick()
    {
        ShadePanel.SetActive(true);
        GameControl.Instance.ActiveManager.Restore(_active_type, OnCallback);
    }

    public void OnIOSPayClick()
    {
        ShadePanel.SetActive(true);
        GameControl.Instance.ActiveManager.Active(_active_type, OnCallback);
    }

    public void OnADRPayClick()
    {
        // An empty code is rejected locally with ActiveError1 and no request is made. This path
        // never raises the shade.
        if (ActiveInput.text == string.Empty)
        {
            ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError1"]);
            return;
        }

        GameControl.Instance.ActiveManager.Active(_active_type, ActiveInput.text, OnCallback);
    }

    public void SetType(ActiveType type)
    {
        _active_type = type;
        ShowData();
    }

    /// <summary>
    /// Fills no texts, since SetType does that, so SetType has to follow Show for the content to
    /// match the type.
    /// </summary>
    protected override void OnShow()
    {
        gameObject.SetActive(true);
        ShadePanel.SetActive(false);
        ADRPromptText.gameObject.SetActive(false);
        IOSPromptText.gameObject.SetActive(false);
    }

    protected override void OnHide()
    {
        gameObject.SetActive(false);
    }

    private void ShowData()
    {
        // The platform check picks which of the two layouts is drawn; the other is turned off
        // inside ShowIOS or ShowADR.
        if (PlatformTool.IsIOS)
        {
            ShowIOS();
        }
        else
        {
            ShowADR();
        }
    }

    private void ShowADR()
    {
        ConfManager conf = ConfManager.Instance;
        // Config entries are keyed by the type's byte value.
        ActiveItem active = conf.ActiveItems[(byte)_active_type];
        IOSShowPanel.SetActive(false);
        ADRShowPanel.SetActive(true);

        if (GameControl.Instance.ActiveManager.IsActive(_active_type))
        {
            ADRActivePanel.SetActive(false);
            ADRActiveText.SetActive(true);
        }
        else
        {
            ADRActivePanel.SetActive(true);
            ADRActiveText.SetActive(false);
        }

        // RandomText keeps its previous text when there is no pay data.
        PayData data = GameControl.Instance.ActiveManager.GetData(_active_type);
        if (null != data)
        {
            RandomText.text = data.PayKey;
        }

        ADRTitleText.text = active.name;
        // Special fills its description with the activated child_count and save_count numbers.
        // Types not listed leave the content text as it was.
        switch (_active_type)
        {
            case ActiveType.Advert:
                ADRContentText.text = active.adr_desc;
                break;
            case ActiveType.Special:
                ActiveFunc child = conf.ActiveFuncs["child_count"];
                ActiveFunc save = conf.ActiveFuncs["save_count"];
                ADRContentText.text = string.Format(active.adr_desc, child.active_num, save.active_num);
                break;
        }
    }

    private void ShowIOS()
    {
        ConfManager conf = ConfManager.Instance;
        ActiveItem active = conf.ActiveItems[(byte)_active_type];
        IOSShowPanel.SetActive(true);
        ADRShowPanel.SetActive(false);

        if (GameControl.Instance.ActiveManager.IsActive(_active_type))
        {
            IOSActivePanel.SetActive(false);
            IOSActiveText.SetActive(true);
        }
        else
        {
            IOSActivePanel.SetActive(true);
            IOSActiveText.SetActive(false);
        }

        IOSTitleText.text = active.name;
        switch (_active_type)
        {
            case ActiveType.Advert:
                IOSContentText.text = active.ios_desc;
                break;
            case ActiveType.Special:
                ActiveFunc child = conf.ActiveFuncs["child_count"];
                ActiveFunc save = conf.ActiveFuncs["save_count"];
                IOSContentText.text = string.Format(active.ios_desc, child.active_num, save.active_num);
                break;
        }
    }

    /// <summary>
    /// The prompt goes to the text of the layout that ShowData drew on this platform.
    /// </summary>
    private void ShowPrompt(string info)
    {
        if (PlatformTool.IsIOS)
        {
            IOSPromptText.gameObject.SetActive(true);
            IOSPromptText.text = info;
        }
        else
        {
            ADRPromptText.gameObject.SetActive(true);
            ADRPromptText.text = info;
        }
    }

    /// <summary>
    /// Maps each result to a refresh or a prompt. Success redraws through ShowData; NoRestore and
    /// Cancel show ActiveError4 and ActiveError5; Error shows ActiveError3 on iOS and ActiveError2
    /// elsewhere.
    /// </summary>
    private void OnCallback(ActiveType type, ActiveResult result)
    {
        ShadePanel.SetActive(false);

        switch (result)
        {
            case ActiveResult.Success:
                ShowData();
                break;
            case ActiveResult.NoRestore:
                ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError4"]);
                break;
            case ActiveResult.Cancel:
                ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError5"]);
                break;
            case ActiveResult.Error:
                if (PlatformTool.IsIOS)
                {
                    ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError3"]);
                }
                else
                {
                    ShowPrompt(ConfManager.Instance.ShowInfos["ActiveError2"]);
                }

                break;
        }
    }
}
