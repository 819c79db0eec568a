using UnityEngine;

public class KoettaTopComponent : MonoBehaviour {
	public UISprite IconSpr;
	public UiLabelTextId NameLabel;
	public UiLabelTextId InfoLabel;
	public UiLabelTextId TimeLabel;
	public GameObject UnReadObj;
	public UiLabelTextId UnReadNumLabel;
	public GameObject ReturnObj;

	int thisGroupId;
	KoettaMain koettaMain;

	public u_KoettaGroup ukGroup { get { return KoettaProgress.GetUKoettaGroup( thisGroupId ); } }
	public m_KoettaGroup mkGroup { get; private set; }

	// 親シーン
	KoettaGameObject kGameObj { get { return koettaMain.kGameObj; } }
	KoettaProgress kProgress { get { return koettaMain.kProgress; } }
	KoettaUiStep2 kUiStep2 { get { return koettaMain.kUiStep2; } }
	
	GroupPostObjInfo nowPostInfo;

	// initで必要な変数設定は出来てるか
	bool isInit = false;

	public void Init( KoettaMain k_main, int g_id ) {

		if( isInit == true ) return; isInit = true;

		koettaMain = k_main;
		thisGroupId = g_id;
		mkGroup = KoettaProgress.GetMstKoettaGroup( ukGroup.groupId );

		KoettaProgress.IconSet( IconSpr, mkGroup.iconId );
		NameLabel.SetTextId( mkGroup.textId );
		InfoLabel.SetLabelText( string.Empty );
		TimeLabel.SetLabelText( string.Empty );
		
		DispModeUpdate( true );
	}

	void DispModeUpdate( bool isFirst = false ) {
		// 無駄な処理しては不可いから
		if( kProgress.NextPostUpCheck( ukGroup.groupId ) == false && isFirst == false ) {
			return;
		}
		
		kProgress.NewPostList( ukGroup.groupId );
		nowPostInfo = kProgress.LastPostInfo( ukGroup );
		KoettaProgress.DateLabelSet( TimeLabel, nowPostInfo == null ? ukGroup.lookTime : nowPostInfo.TimeStamp );

		ReturnObj.SetActive(false);
		UnReadObj.SetActive(false);
		if( nowPostInfo != null && nowPostInfo.gpoType == GroupPostObjInfo.GPOType.UserNotChoice ) {
			nowPostInfo = kProgress.LastPostInfo( ukGroup, false );
			ReturnObj.SetActive(true);
		}
		if( nowPostInfo != null) {

			if( !ReturnObj.activeSelf ) {
				int num = kProgress.GroupUnReadNum( ukGroup );
				UnReadObj.SetActive( num > 0 ? true : false );
				UnReadNumLabel.SetLabelText( num.ToString() );
			}

			switch( nowPostInfo.gpoType ) {
			case GroupPostObjInfo.GPOType.UserPost:
			case GroupPostObjInfo.GPOType.UserChoice:
			case GroupPostObjInfo.GPOType.OtherTalk:
				InfoLabel.SetLabelText( nowPostInfo.Text );
				break;
			case GroupPostObjInfo.GPOType.OtherVoice:
				InfoLabel.SetTextId( 60210022 );
				InfoLabel.LabelReplaceP1ReWrite(kProgress.CharaName( nowPostInfo.mkPost.charaId ));
				break;
			case GroupPostObjInfo.GPOType.OtherStamp:
			case GroupPostObjInfo.GPOType.OtherImage:
				InfoLabel.SetTextId( 60210021 );
				InfoLabel.LabelReplaceP1ReWrite(kProgress.CharaName( nowPostInfo.mkPost.charaId ));
				break;
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
		DispModeUpdate();	
	}
}
