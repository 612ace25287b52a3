/*
 * Runs the play stage. Awake builds the shared time manager, event manager, event producer and
 * tribe data. It wires their change events to the view controls and registers a trigger and a
 * handler under each event name. Day, month and year ticks from the time manager drive the
 * producer and the event manager, and changes to tribe stats are forwarded to ViewControl or
 * ActionControl. StartNew or StartOld must run before StartWork, because they set the date and
 * tribe state, reset both event systems and lay out the panels. A work run ticks time until the
 * year changes, then resets allocation and saves.
 */
using UnityEngine;
using System.Collections;
using TribeMaster.Conf;
using TribeMaster.Base;
using TribeMaster.Data;
using TribeMaster.Event;

public class StageManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read by other forms, such as StudyControl and TechControl, to reach tribe
	/// data; if a second StageManager wakes, it replaces the first.
	/// </summary>
	public static StageManager Instance;
	/// <summary>
	/// These controls must be non-null when Awake runs: Awake binds ViewControl.AppendRecord as a
	/// delegate and hands the controls to the event handlers it creates.
	/// </summary>
	public ViewControl ViewControl;
	public ActionControl ActionControl;
	public PopupControl PopupControl;
	public NoticeControl NoticeControl;
	public OfferControl OfferControl;
	public AllocControl AllocControl;
	public MarryControl MarryControl;
	public ChildControl ChildControl;
	public BattleControl BattleControl;
	public FinishControl FinishControl;
	private TribeInfo _tribe_info;
	private TimeManager _time_manager;
	private EventManager _event_manager;
	private EventProducer _event_producer;
	/// <summary>
	/// Wraps WorkThread with WorkFinish as its completion callback; StartWork, ContiWork, PauseWork
	/// and StopWork drive it.
	/// </summary>
	private TaskService.Task _work_task;
	public float PopupInter = 0.5f;

	// Use this for initialization
	void Awake(){
		Instance = this;
		// The time manager is built first because the event producer and TribeInfo both take it in
		// their constructors.
		_time_manager = new TimeManager();
		_event_manager = new EventManager( this );
		_event_producer = new EventProducer( _time_manager );
		_tribe_info = new TribeInfo( _time_manager );
		// Only the new value reaches the view in the stat callbacks below; each one drops the old
		// value it receives.
		_time_manager.OnDayChange += OnDayChange;
		_time_manager.OnMonthChange += OnMonthChange;
		_time_manager.OnYearChange += OnYearChange;
		_tribe_info.OnCountChange += OnCountChange;
		_tribe_info.OnObtfoodChange += OnObtfoodChange;
		_tribe_info.OnUsefoodChange += OnUsefoodChange;
		// Records are forwarded straight to the view, with no StageManager method in between.
		_tribe_info.OnRecordAppend += ViewControl.AppendRecord;
		_tribe_info.Godf.OnValueChange += OnGodfChange;
		_tribe_info.Fortune.OnValueChange += OnFortuneChange;
		_tribe_info.Timpact.OnValueChange += OnTimpactChange;
		_tribe_info.Cimpact.OnIntvChange += OnCimpactChange;
		_tribe_info.Repute.OnIntvChange += OnReputeChange;
		_tribe_info.Physic.OnIntvChange += OnPhysicChange;
		_tribe_info.Wisdom.OnIntvChange += OnWisdomChange;
		_tribe_info.Power.OnIntvChange += OnPowerChange;
		_tribe_info.FigureInfo.OnAllocOpen += OnAllocOpen;
		_tribe_info.FigureInfo.OnTechInvent += OnTechInvent;
		_tribe_info.AllocInfo.OnFigureBreak += OnFigureBreak;
		_tribe_info.BeastInfo.OnBeastLeave += OnBeastLeave;
		// The task is only created here; nothing runs until StartWork calls Start.
		_work_task = TaskService.Instance.CreateTask(WorkThread, WorkFinish, false);
		// Trigger names match handler names registered below. Some handlers have no trigger here:
		// TechInvent, FigureBreak, AllocOpen and BeastLeave are queued by this class's own
		// callbacks, while ChiefMarry and the SocialFightH/BehitH/FightR/BehitR names are never
		// queued in this class.
		_event_producer.RegisterTrigger( "BornBaby", new BornBabyTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "DeathPhysic", new DeathPhysicTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "DeathAgine", new DeathAgineTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "ExpelOlder", new ExpelOlderTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "CatchHuman", new CatchHumanTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SearchGoods", new SearchGoodsTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SearchTribe", new SearchTribeTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "OfferPrompt", new OfferPromptTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "AllocPrompt", new AllocPromptTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "AnimalMove", new AnimalMoveTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "BeastCome", new BeastComeTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "BlindDate", new BlindDateTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "ChiefChild", new ChiefChildTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "NaturalHit", new NaturalHitTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "GodfAppear", new GodfAppearTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "RefugeeJoin", new RefugeeJoinTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "FigureOddity", new FigureOddityTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "FigureAwake", new FigureAwakeTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "ChiefOddity", new ChiefOddityTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "ChiefSeeker", new ChiefSeekerTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialFight", new SocialFightTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialBehit", new SocialBehitTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialExsort", new SocialExsortTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialGive", new SocialGiveTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialSwap", new SocialSwapTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialAttack", new SocialAttackTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialUnAlly", new SocialUnAllyTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialAlly", new SocialAllyTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialJoin", new SocialJoinTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialSeekH", new SocialSeekHTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "SocialSeekM", new SocialSeekMTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "HavocWarn", new HavocWarnTrigger( _tribe_info, _event_manager ) );
		_event_producer.RegisterTrigger( "CenturyFlood", new CenturyFloodTrigger( _tribe_info, _event_manager ) );
		// Each handler gets the tribe data, PopupControl and the event manager, plus any extra
		// controls it drives; the CenturyFlood handler gets FinishControl instead of PopupControl.
		_event_manager.RegisterHandler( "TechInvent", new TechInventHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "FigureBreak", new FigureBreakHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "AllocOpen", new AllocOpenHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "BornBaby", new BornBabyHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "DeathPhysic", new DeathPhysicHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "DeathAgine", new DeathAgineHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "ExpelOlder", new ExpelOlderHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "CatchHuman", new CatchHumanHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "SearchGoods", new SearchGoodsHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "SearchTribe", new SearchTribeHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "OfferPrompt", new OfferPromptHandler( _tribe_info, PopupControl, _event_manager, OfferControl ) );
		_event_manager.RegisterHandler( "AllocPrompt", new AllocPromptHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "AnimalMove", new AnimalMoveHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl ) );
		_event_manager.RegisterHandler( "BeastCome", new BeastComeHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl ) );
		_event_manager.RegisterHandler( "BeastLeave", new BeastLeaveHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "BlindDate", new BlindDateHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl ) );
		_event_manager.RegisterHandler( "ChiefMarry", new ChiefMarryHandler( _tribe_info, PopupControl, _event_manager, MarryControl ) );
		_event_manager.RegisterHandler( "ChiefChild", new ChiefChildHandler( _tribe_info, PopupControl, _event_manager, ChildControl ) );
		_event_manager.RegisterHandler( "NaturalHit", new NaturalHitHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl ) );
		_event_manager.RegisterHandler( "GodfAppear", new GodfAppearHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "RefugeeJoin", new RefugeeJoinHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "FigureOddity", new FigureOddityHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "FigureAwake", new FigureAwakeHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "ChiefOddity", new ChiefOddityHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "ChiefSeeker", new ChiefSeekerHandler( _tribe_info, PopupControl, _event_manager, AllocControl ) );
		_event_manager.RegisterHandler( "SocialFight", new SocialFightHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "SocialBehit", new SocialBehitHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "SocialFightH", new SocialFightHHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "SocialBehitH", new SocialBehitHHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "SocialFightR", new SocialFightRHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, BattleControl, AllocControl ) );
		_event_manager.RegisterHandler( "SocialBehitR", new SocialBehitRHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialExsort", new SocialExsortHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialGive", new SocialGiveHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialSwap", new SocialSwapHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialAttack", new SocialAttackHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, BattleControl, AllocControl ) );
		_event_manager.RegisterHandler( "SocialUnAlly", new SocialUnAllyHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialAlly", new SocialAllyHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialJoin", new SocialJoinHandler( _tribe_info, PopupControl, _event_manager, NoticeControl, AllocControl ) );
		_event_manager.RegisterHandler( "SocialSeekH", new SocialSeekHHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "SocialSeekM", new SocialSeekMHandler( _tribe_info, PopupControl, _event_manager, NoticeControl ) );
		_event_manager.RegisterHandler( "HavocWarn", new HavocWarnHandler( _tribe_info, PopupControl, _event_manager ) );
		_event_manager.RegisterHandler( "CenturyFlood", new CenturyFloodHandler( _tribe_info, FinishControl, _event_manager ) );
	}

	//计时循环日
	private void OnDayChange(){
		// The producer runs before the manager each day. Its triggers hold this same event
		// manager, so the order decides what the manager's pass sees on that day.
		_event_producer.Work();
		_event_manager.Work();
	}
	
	//计时循环月
	private void OnMonthChange(){
		_event_producer.HandleMonth();
	}
	
	//计时循环年
	private void OnYearChange(){
		_event_producer.HandleYear();
		// The year label is refreshed after the producer's yearly pass, from the time manager's
		// current year.
		ViewControl.RefreshYear( _time_manager.CurrentYear );
	}
	
	void OnCountChange( int value ){
		ViewControl.RefreshCount( value );
	}
	
	void OnObtfoodChange( int value ){
		ViewControl.RefreshObtfood( value );
	}
	
	void OnUsefoodChange( int value ){
		ViewControl.RefreshUsefood( value );
	}
	
	/// <summary>
	/// Godf is a bool stat, so it goes to ActionControl rather than to the view's numeric fields.
	/// </summary>
	void OnGodfChange( bool old, bool now ){
		ActionControl.RefreshGodf( now );
	}
	
	void OnFortuneChange( int old, int now ){
		ViewControl.RefreshFortune( now );
	}
	
	void OnTimpactChange( int old, int now ){
		ViewControl.RefreshTimpact( now );
	}
	
	void OnCimpactChange( int old, int now ){
		ViewControl.RefreshCimpact( now );
	}
	
	void OnReputeChange( int old, int now ){
		ViewControl.RefreshRepute( now );
	}
	
	void OnPhysicChange( int old, int now ){
		ViewControl.RefreshPhysic( now );
	}
	
	void OnWisdomChange( int old, int now ){
		ViewControl.RefreshWisdom( now );
	}
	
	void OnPowerChange( int old, int now ){
		ViewControl.RefreshPower( now );
	}
	
	/// <summary>
	/// Turns a tribe-side notification into a queued event: it takes an EventInfo from the manager,
	/// stores the id under "id", names it so the AllocOpen handler from Awake matches it, and
	/// appends it for the next manager pass.
	/// </summary>
	void OnAllocOpen( int info ){
		EventInfo ev = _event_manager.AllocEvent();
		ev._args[ "id" ] = info;
		ev._name = "AllocOpen";
		_event_manager.AppendEvent( ev );
	}
	
	/// <summary>
	/// Same pattern as OnAllocOpen, matched by the TechInvent handler.
	/// </summary>
	void OnTechInvent( int info ){
		EventInfo ev = _event_manager.AllocEvent();
		ev._args[ "id" ] = info;
		ev._name = "TechInvent";
		_event_manager.AppendEvent( ev );
	}
	
	/// <summary>
	/// Same pattern, for the FigureBreak handler.
	/// </summary>
	void OnFigureBreak( int info ){
		EventInfo ev = _event_manager.AllocEvent();
		ev._args[ "id" ] = info;
		ev._name = "FigureBreak";
		_event_manager.AppendEvent( ev );
	}
	
	/// <summary>
	/// Same pattern, for the BeastLeave handler.
	/// </summary>
	void OnBeastLeave( int info ){
		EventInfo ev = _event_manager.AllocEvent();
		ev._args[ "id" ] = info;
		ev._name = "BeastLeave";
		_event_manager.AppendEvent( ev );
	}
	
	/// <summary>
	/// These getters expose the objects built in Awake, so they are only meaningful after Awake has
	/// run.
	/// </summary>
	public TribeInfo TribeInfo {
		get{ return _tribe_info; }
	}
	
	public TimeManager TimeManager {
		get{ return _time_manager; }
	}
	
	public EventManager EventManager {
		get{ return _event_manager; }
	}
	
	public EventProducer EventProducer {
		get{ return _event_producer; }
	}
	
	#region 处理工作

	/// <summary>
	/// The first yield delays the first tick by one step. The loop then calls Work with a yield
	/// after each call, until CurrentYear no longer equals the year captured at the start. One run
	/// therefore covers the rest of the current year, whatever the day it began on.
	/// </summary>
	IEnumerator WorkThread(){
		yield return null;
		int year = _time_manager.CurrentYear;
		while( year == _time_manager.CurrentYear ){
			_time_manager.Work();
			yield return null;
		}
	}
	
	/// <summary>
	/// manual tells a run that ended on its own apart from one ended through the task. Only the
	/// first kind resets allocation and autosaves; both clear the working state in the view.
	/// </summary>
	void WorkFinish( bool manual ){
		if( !manual ){
			_tribe_info.AllocInfo.ResetAlloc();
			SaveData();
		}
		ViewControl.RefreshWork( false );
	}
	
	/// <summary>
	/// The year is appended to the record and the view switched to working before the task starts.
	/// Godf is updated with false afterwards.
	/// </summary>
	public void StartWork(){
		ViewControl.AppendRecord( _time_manager.CurrentYear );
		ViewControl.RefreshWork( true );
		_work_task.Start();
		_tribe_info.Godf.Update( false );
	}
	
	/// <summary>
	/// Resumes a paused run through the task; it does not re-append the year record or touch Godf
	/// the way StartWork does.
	/// </summary>
	public void ContiWork(){
		_work_task.Conti();
	}
	
	public void PauseWork(){
		_work_task.Pause();
	}
	
	/// <summary>
	/// Both the task and the event manager are stopped; HandleEnd and HandleReopen call this before
	/// leaving the stage.
	/// </summary>
	public void StopWork(){
		_work_task.Stop();
		_event_manager.Stop();
	}
	
	#endregion

	#region 保存游戏
    /// <summary>  
    /// 保存游戏  
    /// </summary>
	public void SaveData(){
		// The keys written here (year, month, day, tribe) are exactly the ones StartOld reads
		// back, so renaming one breaks loading of existing saves. Achievements are saved in the
		// same call.
		Hashtable table = new Hashtable();
		table[ "year" ] = _time_manager.CurrentYear;
		table[ "month" ] = _time_manager.CurrentMonth;
		table[ "day" ] = _time_manager.CurrentDay;
		table[ "tribe" ] = _tribe_info.Pack();
		GameControl.Instance.DataManager.SaveGame( MiniJson.jsonEncode( table ) );
		GameControl.Instance.AchievManager.Save();
	}
	
    /// <summary>  
    /// 读取游戏  
    /// </summary>
	public void StartOld( Hashtable table ){
		// Each value goes through ToString before int.Parse, so any numeric type the JSON decoder
		// produced is accepted; a missing key throws here.
		int year = int.Parse( table[ "year" ].ToString() );
		int month = int.Parse( table[ "month" ].ToString() );
		int day = int.Parse( table[ "day" ].ToString() );
		_time_manager.Init( year, month, day );
		// The tribe entry must decode to a Hashtable. The as-cast gives null for any other type,
		// which is then passed to Init.
		_tribe_info.Init( table[ "tribe" ] as Hashtable );
		// Both event systems are reset only after the date and tribe are set. The yearly and then
		// monthly producer passes then run once for the loaded date before the layout is drawn.
		_event_manager.Reset();
		_event_producer.Reset();
		_event_producer.HandleYear();
		_event_producer.HandleMonth();
		InitLayout();
		ShowBanner();
		ResetPanel();
	}
	
	/// <summary>  
	/// 游戏开始  
	/// </summary>
	public void StartNew( BornData data ){
		// A new game starts on the date taken from the StartYear, StartMonth and StartDay global
		// settings.
		int year = ConfManager.Instance.GlobalInfos[ "StartYear" ];
		int month = ConfManager.Instance.GlobalInfos[ "StartMonth" ];
		int day = ConfManager.Instance.GlobalInfos[ "StartDay" ];
		_time_manager.Init( year, month, day );
		_tribe_info.Init( data );
		_event_manager.Reset();
		_event_producer.Reset();
		_event_producer.HandleYear();
		_event_producer.HandleMonth();
		// Unlike StartOld, a new game saves right away, so a save exists before the first work
		// run.
		SaveData();
		InitLayout();
		ShowBanner();
		ResetPanel();
	}
	#endregion

	#region 处理面板
	/// <summary>
	/// Work is stopped and the banner hidden before leaving. The ending view receives the ending
	/// type as an int and the id, which defaults to -1.
	/// </summary>
	public void HandleEnd( EndingType type, int id = -1 ){
		StopWork();
		HideBanner();
		Hashtable table = new Hashtable();
		table[ "type" ] = ( int )type;
		table[ "id" ] = id;
		GameControl.Instance.BornManager.AddFinish();
		// The People achievement stat records the tribe's total count at the end.
		GameControl.Instance.AchievManager.SetStat( ( int )AchievStat.People, _tribe_info.TotalCount );
		GameControl.Instance.ChangeView( GameView.Ending, table );
	}
	
	/// <summary>
	/// ad_kind is passed as the argument to the Create view; StartManager opens the same view with
	/// 0.
	/// </summary>
	public void HandleReopen( int ad_kind ){
		StopWork();
		HideBanner();
		GameControl.Instance.BornManager.AddReopen();
		GameControl.Instance.ChangeView( GameView.Create, ad_kind );
	}
	
	public void ShowBanner(){
		// The banner is shown only while the Advert active type is off, and the author display is
		// turned off while it shows; HideBanner turns it back on.
		if( !GameControl.Instance.ActiveManager.IsActive( ActiveType.Advert ) ){
			ViewControl.RefreshAuthor( false );
			AdsControl.Instance.ShowBanner( 320, 50, 8 );
		}else{
			ViewControl.RefreshAuthor( true );
		}
	}
	
	public void HideBanner(){
		AdsControl.Instance.HideBanner();
		ViewControl.RefreshAuthor( true );
	}
	#endregion
	
	#region 界面数据
	/// <summary>  
	/// 界面数据加载  
	/// </summary>
	void InitLayout(){
		// Both controls are initialised before any values are pushed in. Cimpact, Repute, Physic,
		// Wisdom and Power use Intv, while Fortune and Timpact use Value, matching what their
		// change callbacks receive.
		ViewControl.Init();
		ActionControl.Init();
		ViewControl.RefreshName( _tribe_info.Name.Value );
		ViewControl.RefreshCount( _tribe_info.TotalCount );
		ViewControl.RefreshYear( _time_manager.CurrentYear );
		ViewControl.RefreshFortune( _tribe_info.Fortune.Value );
		ViewControl.RefreshTimpact( _tribe_info.Timpact.Value );
		ViewControl.RefreshCimpact( _tribe_info.Cimpact.Intv );
		ViewControl.RefreshRepute( _tribe_info.Repute.Intv );
		ViewControl.RefreshPhysic( _tribe_info.Physic.Intv );
		ViewControl.RefreshWisdom( _tribe_info.Wisdom.Intv );
		ViewControl.RefreshPower( _tribe_info.Power.Intv );
		// Food amounts are truncated to int for display, as the change callbacks pass ints.
		ViewControl.RefreshObtfood( ( int )_tribe_info.GetObtFood() );
		ViewControl.RefreshUsefood( ( int )_tribe_info.GetUseFood() );
		ActionControl.RefreshGodf( _tribe_info.Godf.Value );
	}
	
	void ResetPanel(){
		// A missing ShowPanel child makes this throw. Because of the false argument,
		// GetComponentsInChildren skips inactive objects, so only forms that are currently active
		// get Hide called.
		GameObject panel = transform.Find( "ShowPanel" ).gameObject;
		FormControl[] controls = panel.GetComponentsInChildren<FormControl>( false );
		foreach( FormControl control in controls ){
			control.Hide();
		}
	}
	#endregion
}
