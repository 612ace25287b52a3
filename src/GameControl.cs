/*
 * Root game object. On Awake it stores itself as the static Instance, loads config and builds the
 * game-wide managers, then initialises each one. Start starts the music and shows the start panel.
 * ChangeView makes one of four panels active and passes its args to the matching scene manager.
 * ServerLogin sends an async GET carrying the configured IDs, the player's IP and the device
 * identifier, and LoginCallback reads the code from the JSON reply.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

public class GameControl : MonoBehaviour
{
    public static GameControl Instance;
    public GameObject StartPanel;
    public GameObject CreatePanel;
    public GameObject StagePanel;
    public GameObject EndingPanel;

    private GameMode _game_mode;
    private DataManager _data_manager;
    private BornManager _born_manager;
    private AchievManager _achiev_manager;
    private LegendManager _legend_manager;
    private OnfileManager _onfile_manager;
    private ActiveManager _active_manager;

    public GameMode GameMode
    {
        get { return _game_mode; }
    }

    public DataManager DataManager
    {
        get { return _data_manager; }
    }

    public BornManager BornManager
    {
        get { return _born_manager; }
    }

    public AchievManager AchievManager
    {
        get { return _achiev_manager; }
    }

    public LegendManager LegendManager
    {
        get { return _legend_manager; }
    }

    public OnfileManager OnfileManager
    {
        get { return _onfile_manager; }
    }

    public ActiveManager ActiveManager
    {
        get { return _active_manager; }
    }

    private void Awake()
    {
        // Set before the managers are built; each manager receives this instance in its
        // constructor.
        Instance = this;
        ConfManager.Instance.Init();
        // Mode stays None until SetMode is called.
        _game_mode = global::GameMode.None;
        _data_manager = new DataManager();
        _born_manager = new BornManager(this);
        _achiev_manager = new AchievManager(this);
        _legend_manager = new LegendManager(this);
        _onfile_manager = new OnfileManager(this);
        _active_manager = new ActiveManager(this);

        // All five managers are constructed before any Init runs, so every property getter already
        // returns a built manager during each Init call.
        _born_manager.Init();
        _achiev_manager.Init();
        _legend_manager.Init();
        _onfile_manager.Init();
        _active_manager.Init();
    }

	private void Start()
    {
        SoundControl.Instance.OrderMusic();
        ChangeView(GameView.Start);
	}

    public void SetMode(GameMode mode)
    {
        _game_mode = mode;
    }

    public void ChangeView(GameView view, object args = null)
    {
        switch (view)
        {
            case GameView.Start:
                SetPanel(StartPanel);
                break;
            case GameView.Create:
                // For Create, args must be a boxed int ad kind; anything else throws here.
                int ad_kind = (int)args;
                SetPanel(CreatePanel);
                // The existing saved game is deleted before new born data is built for the chosen
                // ad kind.
                _data_manager.DeleteGame();
                CreateManager.Instance.Init(_born_manager.BuildData(ad_kind));
                break;
            case GameView.Stage:
                SetPanel(StagePanel);
                // A Hashtable resumes a saved game; any other args are cast to BornData to start a
                // new one.
                if (args is Hashtable)
                {
                    StageManager.Instance.StartOld(args as Hashtable);
                }
                else
                {
                    StageManager.Instance.StartNew((BornData)args);
                }
                break;
            case GameView.Ending:
                SetPanel(EndingPanel);
                // Args that are not a Hashtable reach EndingManager as null.
                EndingManager.Instance.Init(args as Hashtable);
                break;
        }
    }

    private void SetPanel(GameObject panel)
    {
        // All four panels are hidden first, so the chosen panel is the only one of them left
        // active.
        StartPanel.SetActive(false);
        CreatePanel.SetActive(false);
        StagePanel.SetActive(false);
        EndingPanel.SetActive(false);
        panel.SetActive(true);
    }

    private void ServerLogin()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(GameConfig.LoginUrl);
        // The query has the form ?plat_id=1&game_id=10002&login_ip=<ip>&user_key=<device id>,
        // appended to LoginUrl.
        sb.Append("?plat_id=");
        sb.Append(GameConfig.PlatID);
        sb.Append("&game_id=");
        sb.Append(GameConfig.GameID);
        sb.Append("&login_ip=");
        sb.Append(Network.player.ipAddress);
        sb.Append("&user_key=");
        sb.Append(SystemInfo.deviceUniqueIdentifier);
        HttpService.Instance.AsyncGet(sb.ToString(), LoginCallback);
    }

    private void LoginCallback(bool flag, string data)
    {
        if (flag)
        {
            try
            {
                // The reply is decoded as JSON and its code is parsed. A missing field or a bad
                // number throws and is logged; a failed request is ignored.
                Hashtable rtable = MiniJson.jsonDecode(data) as Hashtable;
                int code = int.Parse(rtable["code"].ToString());
                if (code == 0)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }
}
