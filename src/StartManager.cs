using UnityEngine;

public class StartManager : MonoBehaviour {
	public static StartManager Instance;
	public AchievControl AchievControl;
	public LegendControl LegendControl;

	// Use this for initialization
	void Awake(){
		Instance = this;
	}
	
	public void OnStotyClick(){
		SoundControl.Instance.PlayEffect( "ui_btn2" );
		// Only story mode loads a saved game here; endless mode always starts a new game.
		GameControl.Instance.SetMode( GameMode.Story );
		InitData();
	}
	
	public void OnEndlessClick(){
		SoundControl.Instance.PlayEffect( "ui_btn2" );
		GameControl.Instance.SetMode( GameMode.Endless );
		GameControl.Instance.ChangeView( GameView.Create, 0 );
	}
	
	public void OnAchievClick(){
		SoundControl.Instance.PlayEffect( "ui_btn1" );
		AchievControl.Show( null );
	}
	
	public void OnLegendClick(){
		SoundControl.Instance.PlayEffect( "ui_btn1" );
		LegendControl.Show( null );
	}

	void InitData(){
		try{
			string data = GameControl.Instance.DataManager.LoadGame();
			// No save data, a decode that does not give a table, or any exception all fall through
			// to starting a new game.
			if( data != null ){
				System.Collections.Hashtable hashtable = MiniJson.jsonDecode( data ) as System.Collections.Hashtable;
				if( hashtable != null ){
					GameControl.Instance.ChangeView( GameView.Stage, hashtable );
					return;
				}
			}
		}catch( System.Exception ex ){
			Debug.LogError( ex.Message );
		}
		GameControl.Instance.ChangeView( GameView.Create, 0 );
	}
}
