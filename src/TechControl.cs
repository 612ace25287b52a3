/*
 * Shows every tech in the tribe's TechDict, sorted by ID, with its configured name, field name and
 * description. When no row is added it shows the empty-state text instead.
 */
using UnityEngine;
using UnityEngine.UI;
using TribeMaster.Conf;
using TribeMaster.Data;
using System.Collections.Generic;

public class TechControl : FormControl {
	public Text EmptyText;
	public ListControl ListControl;
	
	public void OnCloseClick(){
		Close();
	}
	
	protected override void OnShow(){
		base.OnShow();
		ListControl.LoadData( ShowData );
	}
	
	void ShowData( ref int index, ref float height ){
		List<TechData> list = new List<TechData>();
		foreach( TechData data in StageManager.Instance.TribeInfo.TechInfo.TechDict.Values ){
			list.Add( data );
		}
		// Sorted by ascending ID.
		list.Sort( delegate( TechData x, TechData y ){
			if( x.ID < y.ID ){
				return -1;
			}
			return x.ID > y.ID ? 1 : 0;
		} );
		foreach( TechData data in list ){
			ShowItem( index, data, ref height );
			index++;
		}
		// index counts the rows added in this pass, so an empty TechDict leaves it at its starting
		// value; with a start of zero the empty text shows.
		if( index == 0 ){
			EmptyText.gameObject.SetActive( true );
		}else{
			EmptyText.gameObject.SetActive( false );
		}
	}
	
	void ShowItem( int index, TechData data, ref float height ){
		Transform tran = ListControl.GetChild( index, "Prefab/TechItem" );
		ConfManager cmanager = ConfManager.Instance;
		// The tech's name and description come from FieldTech1s by ID, and its field name from
		// FieldItems by the tech's Field; neither lookup is guarded.
		FieldTech conf = cmanager.FieldTech1s[ data.ID ];
		tran.Find( "Text1" ).GetComponent<Text>().text = conf.name;
		tran.Find( "Text2" ).GetComponent<Text>().text = cmanager.FieldItems[ data.Field ].name;
		tran.Find( "Text3" ).GetComponent<Text>().text = conf.desc;
		tran.gameObject.SetActive( true );
		// Each row adds its own prefab height to the running total that ListControl receives.
		height += tran.GetComponent<RectTransform>().sizeDelta.y;
	}
}
