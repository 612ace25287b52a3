/*
 * Lists each configured field item that has a study under way, with its field and tech names,
 * points against cost, speed and an estimate of the steps left. Tribe state is read through
 * StageManager.Instance. OnShow hands ShowData to ListControl.LoadData, which passes the row index
 * and the total height by ref, so each shown row advances both.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;

public class StudyControl : FormControl {
	public ListControl ListControl;
	public AssistControl AssistControl;
	private string _study_desc1;
	private string _study_desc2;
	private string _study_desc3;
	
	// Use this for initialization
	void Awake(){
		// These are format strings: the first takes the field and tech names, the second the
		// remaining count, and the third points, cost and speed.
		_study_desc1 = ConfManager.Instance.ShowInfos[ "StudyDesc1" ];
		_study_desc2 = ConfManager.Instance.ShowInfos[ "StudyDesc2" ];
		_study_desc3 = ConfManager.Instance.ShowInfos[ "StudyDesc3" ];
	}
	
	public void OnCloseClick(){
		Close();
	}
	
	public void OnAssistClick(){
		AssistControl.Show( null );
		AssistControl.SetInfo( "Study" );
	}
	
	protected override void OnShow(){
		base.OnShow();
		ListControl.LoadData( ShowData );
	}
	
	void ShowData( ref int index, ref float height ){
		float speed;
		float point;
		FieldTech tech_conf;
		FigureInfo info = StageManager.Instance.TribeInfo.FigureInfo;
		foreach( FieldItem item_conf in ConfManager.Instance.FieldItems.Values ){
			speed = info.GetStudySpeed( item_conf.id );
			point = info.GetStudyPoint( item_conf.id );
			tech_conf = info.GetStudyTech( item_conf.id );
			// Fields with zero speed or no current tech are skipped. This also keeps a zero speed
			// out of the division in ShowItem.
			if( speed == 0 || tech_conf == null ){
				continue;
			}
			ShowItem( index, item_conf, tech_conf, point, speed, ref height );
			index++;
		}
	}
	
	void ShowItem( int index, FieldItem item_conf, FieldTech tech_conf, float point, float speed, ref float height ){
		// Remaining steps are rounded up. For example, cost 100, points 35 and speed 20 give 65 /
		// 20 = 3.25, shown as 4. When points already reach the cost, the result is zero or less.
		int remain = ( int )System.Math.Ceiling( ( tech_conf.expend - point ) / speed );
		Transform tran = ListControl.GetChild( index, "Prefab/StudyItem" );
		tran.Find( "Text1" ).GetComponent<Text>().text = string.Format( _study_desc1, item_conf.name, tech_conf.name );
		tran.Find( "Text2" ).GetComponent<Text>().text = string.Format( _study_desc2, remain );
		tran.Find( "Text3" ).GetComponent<Text>().text = string.Format( _study_desc3, point, tech_conf.expend, speed );
		tran.gameObject.SetActive( true );
		height += tran.GetComponent<RectTransform>().sizeDelta.y;
	}
}
