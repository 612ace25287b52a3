/*
 * Drives the ending screen. Init takes a hashtable holding the ending type and a legend id, builds
 * the description from config, and shows one of two button panels depending on the type. The
 * buttons can do one of three things. One stores achievement and legend progress, deletes the
 * current game slot and returns to the start view. The others open the save-file form in save mode
 * or open the ranking form.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using TribeMaster.Conf;

public class EndingManager : MonoBehaviour {
    public static EndingManager Instance;

    public Text DescText;
    public GameObject BtnPanel1;
    public GameObject BtnPanel2;

    public OnfileControl OnfileControl;
    public RankControl RankControl;

    private Hashtable _ending_data;

    /// <summary>
    /// Publishes this instance through the static Instance field.
    /// </summary>
    private void Awake() {
        Instance = this;
    }

    public void Init(Hashtable data) {
        _ending_data = data;

        ConfManager conf_mgr = ConfManager.Instance;

        // Both values are parsed from their string form, so "type" and "id" must be present and
        // hold integers, or Init throws.
        int type = int.Parse(_ending_data["type"].ToString());
        int ident = int.Parse(_ending_data["id"].ToString());

        StringBuilder desc = new StringBuilder();
        desc.Append(conf_mgr.EndingItems[type].desc);
        // A legend line is appended only for ids above 0; an id of 0 or below adds no legend.
        if(ident > 0) {
            desc.Append("\n");
            LegendItem conf = conf_mgr.LegendItem2s[ident];
            desc.Append(string.Format(conf_mgr.ShowInfos["LegendDesc"], conf.name));
        }

        DescText.text = desc.ToString();

        // Fight shows the second panel and Flood the first. Any other type leaves both panels as
        // they were.
        switch((EndingType)type) {
            case EndingType.Fight: {
                BtnPanel1.SetActive(false);
                BtnPanel2.SetActive(true);

                break;
            }

            case EndingType.Flood: {
                BtnPanel1.SetActive(true);
                BtnPanel2.SetActive(false);
                break;
            }
        }
    }

    public void OnNoSaveClick() {
        HandleData();

        GameControl.Instance.ChangeView(GameView.Start, null);
    }

    public void OnDoSaveClick() {
        OnfileControl.Show(null);
        OnfileControl.SetMode(OnfileMode.Save).StartShow();
    }

    public void OnRankClick() {
        RankControl.Show(null);
    }

    /// <summary>
    /// Runs only on the no-save path: progress is stored and the current slot removed before the
    /// view changes to Start.
    /// </summary>
    private void HandleData() {
        GameControl.Instance.AchievManager.Save();
        GameControl.Instance.LegendManager.Save();
        GameControl.Instance.DataManager.DeleteGame();
    }
}
