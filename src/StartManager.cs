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
		// Loads the story save, or starts a new game when there is none; endless mode does the same with its own save.
		GameControl.Instance.SetMode( GameMode.Story );
		InitData();
	}
	
	public void OnEndlessClick(){
		SoundControl.Instance.PlayEffect( "ui_btn2" );
		GameControl.Instance.SetMode( GameMode.Endless );
		InitData();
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
