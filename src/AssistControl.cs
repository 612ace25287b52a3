/*
 * Shows one help entry from configuration. SetInfo looks up an AssistItem by key, puts its name in
 * the title and fills its description with the caller's arguments. Showing and hiding only toggle
 * the game object.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;

public class AssistControl : FormControl
{
    public Text TitleText;
    public Text ContentText;

    //-------------------------------------------------------------------------

    public void OnCloseClick()
    {
        this.Close();
    }

    protected override void OnShow()
    {
        this.gameObject.SetActive(true);
    }

    protected override void OnHide()
    {
        this.gameObject.SetActive(false);
    }

    //-------------------------------------------------------------------------

    public void SetInfo(string key, params object[] args)
    {
        // The key must exist in AssistItems; a missing key throws.
        AssistItem item = ConfManager.Instance.AssistItems[key];
        this.TitleText.text = item.name;
        // string.Format replaces the {0}, {1}… placeholders in desc with args in order. A
        // placeholder with no matching argument throws FormatException.
        this.ContentText.text = string.Format(item.desc, args);
    }
}
