using UnityEngine;
using System.Collections.Generic;

public class KoettaUiStep2 : MonoBehaviour {

	// initで必要な変数設定は出来てるか
	bool isInit = false;

	// ステップ２モード時にtrue
	bool isThisMode = false;
	public bool isScrViewReset = false;
	
	KoettaMain koettaMain;

	int thisGroupId;
	public u_KoettaGroup ukGroup { get { return KoettaProgress.GetUKoettaGroup( thisGroupId ); } }
	public m_KoettaGroup mkGroup { get; private set; }
	public bool IsActive { get { return false; }}
	
	// 親シーン
	KoettaGameObject kGameObj { get { return koettaMain.kGameObj; } }
	KoettaProgress kProgress { get { return koettaMain.kProgress; } }
	
	// グループ会話の親
	public UIScrollView sview;
	
	// 一行表示
	public UiLabelTextId titleLabel;

	public GameObject TerminateObj;

	public GameObject CharaObj;
	public GameObject PlayerObj;
	public GameObject TimeObj;

	// 写真用ウィンドウ
	public WindowController ImageWindow;
	public UITexture ImageTexture;

	// 既読更新の通信中
	bool httpSend = false;
	
	List<GroupPostObjInfo> data_list = new List<GroupPostObjInfo>();
	public List<GameObject> objList = new List<GameObject>();

	/// <summary>
	/// スクロールビューの下位置
	/// </summary>
	public float UnderBasePos = -240;

	/// <summary>
	/// 下のプレハブ同士の距離
	/// </summary>
	private float ItemAddPosY = 500f;

	// Use this for initialization
	public void Init( KoettaMain k_main ) {

		if( isInit == true ) return; isInit = true;

		koettaMain = k_main;
} 

	// 親から操作する部分
	public void ChangStep2( int g_id ) {
		isThisMode = true;

		thisGroupId = g_id;
		mkGroup = KoettaProgress.GetMstKoettaGroup( ukGroup.groupId );
		titleLabel.SetTextId( mkGroup.textId );
		
		data_list.Clear();
		data_list = kProgress.OldPostList( ukGroup.groupId );

		MakeTerminate();

		DispModeUpdate();
	}

	public void EndStep2() {
		isThisMode = false;
	}

	//-----------------------------------  通信

	public void PostMessage( string text ) {
		kProgress.PostMessage( ukGroup.groupId, text, OnFinishInputMessage );
	}
	int OnFinishInputMessage( HttpRecvData_koetta_Input recvData ) {
		List<GroupPostObjInfo>  plist = kProgress.NewPostList( ukGroup.groupId );
		foreach( var post in plist ) {
			NewMessageAdd( post );
		}
		return 1;
	}
	
	public void SelectMessage( int select_no ) {
		kProgress.PostChoice( ukGroup.groupId, select_no, OnFinishChoice );
	}
	int OnFinishChoice( HttpRecvData_koetta_Choice recvData ) {
		List<GroupPostObjInfo>  plist = kProgress.NewPostList( ukGroup.groupId );
		foreach( var post in plist ) {
			NewMessageAdd( post );
		}
		return 1;
	}

	/// <summary>
	/// 写真窓ひらく
	/// </summary>
	void ImageOpen( UITexture tex ) {
		if( tex.mainTexture == null ) {
			return;
		}

		ImageWindow.Open();
		ImageTexture.mainTexture = tex.mainTexture;
		ImageTexture.width = 640;
		ImageTexture.height = ( 640 * ImageTexture.mainTexture.height / ImageTexture.mainTexture.width );
	}

	void Start () {
	}

	// Update is called once per frame
	void Update ()
	{
		if( isInit == false ) return;
		if( isThisMode == false ) return;
		
		if( isScrViewReset == true && NGUITools.GetActive(sview) == true ) {
			isScrViewReset = false;
			sview.ResetPosition();
			sview.UpdatePosition();
		}

		AddSviewItem();

		if( objList.Count > 1 ) {

			int vI = 0;
			int vE = objList.Count - 1;
			int sB = -1;
			int sE = vE;
			
			foreach( var item in objList ) {
				// 現在視界窓
				if( sB == -1 && InScrollViewCheck( item ) == true ) {
					sB = vI;
				} 
				else if( sB >= 0 && sE == vE && InScrollViewCheck( item ) == false ) {
					sE = vI;
				}
				vI++;
			}
			
			// 先端は常に表示状態　は変わってない
			objList[ vE ].SetActive( true );
			
			// 視界ゾーン
			if( sB != -1 ) { // vE == sBだとしてもOK
				for( int i = sB; i < sE; i++ ) {
					objList[ i ].SetActive( true );
				}
			}
			
			// 視界手前から逆向きに　最後の視界ゾーンの１つ手前までを全 false
			for( int i = 1; i < sB; i++ ) {
				objList[ i ].SetActive( false );
			}
			
			// 視界奥から逆向きに　最後の視界ゾーンの最後まで　を全 false
			if( sE != vE ) {
				for( int i = sE; i < vE; i++ ) {
					objList[ i ].SetActive( false );
				}
			}
		}
	}

	int onFinishThemeEnd( HttpRecvData_koetta_Look recvData ) {
		if( recvData != null && recvData.r == 0 ) {
			kGameObj.RewardWindowOpenCheck( recvData );
		}
		DispModeUpdate();
		httpSend = false;
		return 1;
	}
	
	// 自分の財布は自分で管理
	enum DispMode
	{
		None,
		PostWait,
		ChoiceWait,
		InputWait,
	}
	DispMode dispMode;
	GroupPostObjInfo nowPostInfo;
	GroupPostObjInfo nextPostInfo;
	
	/// <summary>
	/// キャラ表示
	/// </summary>
	void DispModeUpdate() {
		// バージョンアップ0問題
		if( ukGroup.groupId == 98 ) {
			dispMode = DispMode.None;
		} else if( ukGroup.themeId == 0 ) {
			dispMode = DispMode.InputWait;
		} else {

			nowPostInfo = kProgress.NowPostInfo( ukGroup.groupId );
			nextPostInfo = kProgress.NextUserPostInfo( ukGroup.groupId );

			if( nowPostInfo.gpoType == GroupPostObjInfo.GPOType.UserNotChoice ) {
				dispMode = DispMode.ChoiceWait;
			} else if( nowPostInfo.IsTalkEnd == true ) {
				if( httpSend == false ) { // なぜか複数回発射されたので止める
					httpSend = true;
					// とりあえず　最初から終わっているシナリオに飛んでくるため
					kProgress.GroupReadUpdate( ukGroup, onFinishThemeEnd  );
				}
				dispMode = DispMode.InputWait;
			} else {
				dispMode = DispMode.PostWait;
			}
		}

		switch( dispMode ) {
		case DispMode.PostWait:
			kGameObj.TalkButtonWait( nextPostInfo != null ? nextPostInfo.TimeStamp - 10 : 0 );
			break;
		case DispMode.ChoiceWait:
			kGameObj.TalkChoiceMode( nowPostInfo );
			break;
		case DispMode.InputWait:
			kGameObj.TalkInputMode();
			break;
		case DispMode.None:
			kGameObj.TalkNoneMode();
			break;
		}

		kGameObj.SetDotCharaAnimationTalk( nextPostInfo );

	}

	// scrollviewへの挿入処理---------------------------------------------

	/// <summary>
	/// <srcollview での表示試験
	/// </summary>
	private float panelSizeY {
		get {
			return Panel.GetViewSize().y;
		}
	}

	/// <summary>
	/// この人は何なんですかねぇ･･･ (単純参照用)
	/// </summary>
	UIPanel __panel = null;
	private UIPanel Panel { 
		get { 
			if( __panel == null ) {
				__panel = sview.GetComponent<UIPanel>();
			} 
			return __panel;
		}
	}

	/// <summary>
	/// obj liストリストロールビュー上にいるかどうか
	/// </summary>
	private bool InScrollViewCheck( GameObject item ) {
		// panel->viewの表示から見たアイテムの場所
		
		// 下方向
		float itemPosViewPanel = Panel.localCorners[ 1 ].y - item.transform.localPosition.y;
		
		// 上方向
		int itemH = item.GetComponent <UIWidget> ().height + (int)ItemAddPosY;
		if( -( itemH ) > itemPosViewPanel || itemPosViewPanel > panelSizeY ) {
			return false;
		}
		return true;
	}

	
	/// <summary>
	/// スクロールビューを無にする
	/// 使うタイミングは？
	/// </summary>
	private void MakeTerminate() {
		objList.Clear();
		sview.gameObject.DestroyChildren(true);
		GameObject go;
		
		go = Object.Instantiate( TerminateObj ) as GameObject;
		go.SetActive(true);
		NguiSupport.SetParent(go, sview.transform);
		go.transform.localPosition = new Vector3( 0, UnderBasePos, 0 );
		objList.Add( go );
		
		isScrViewReset = true;
	}

	/// <summary>
	/// 新しいpostを一番下に差し込む
	/// </summary>
	/// <param name="temp"></param>
	private void NewMessageAdd( GroupPostObjInfo temp ) {

		if( objList.Count == 0 ) return;
		
		GameObject ter_oj = objList[0];
		GameObject go = CreateListObj( temp, objList[0] );
		if( go == null ) return;
		
		KoettaTalkComponent taiko, drum; // 太鼓＆ドラム
		if( objList.Count > 1 ) {
			taiko = go.GetComponent<KoettaTalkComponent>();
			taiko.ListDownAddMode();
			if( taiko != null ) {
				drum = objList[1].GetComponent<KoettaTalkComponent>();
				drum.SetTarget( taiko.transform );
				taiko.SetChildlen( drum );
				taiko.UpdateLocalPositon();
			}
		}
		
		objList.Insert( 1, go );
		
		// その差分
		Vector3 ppp = ter_oj.transform.localPosition;
		ppp.y = -ppp.y + UnderBasePos;
				
		SpringPanel.Begin( sview.gameObject, ppp, 5f );
		
		// キャラアイコンアニメを変える時はこのタイミングでな
		DispModeUpdate();
		
		// 新しいpost好きの音
		KotodamaSound.PlaySE( kProgress.PushSE );
	}

	/// <summary>
	/// スクロールビュー内の要素を１個追加
	/// </summary>
	private void AddSviewItem() {

		if( objList.Count == 0 ) return;

		if( objList.Count > 0 && kProgress.NextPostUpCheck( ukGroup.groupId ) == true ) {
			// 自分が送った物なら　klogに有るので消滅　要素が他の端末で参加してしているとゴミがたまる気がしないでもない 以降修正
			List<GroupPostObjInfo> plist = kProgress.NewPostList( ukGroup.groupId );
			foreach( var post in plist ) {
				NewMessageAdd( post );

				// ユーザー入力待ちならボタンをセット
				if( post.gpoType == GroupPostObjInfo.GPOType.UserNotChoice ) {
					DispModeUpdate();
				}
			}
		}

		// 遅延投入されるpostのため
		if( data_list.Count > 0 ) {
			GameObject go = CreateListObj( data_list[0], objList[ objList.Count - 1 ] );
					if( go != null ) objList.Add( go );
					data_list.RemoveAt( 0 );
		}
	}
	
	GameObject CreateListObj( GroupPostObjInfo temp, GameObject last_obj ) {
		if( objList.Count == 0 ) return null;
		
		GameObject go;

		switch( temp.gpoType ) {
		case GroupPostObjInfo.GPOType.UserNotChoice:
			return null;
		case GroupPostObjInfo.GPOType.UserPost:
		case GroupPostObjInfo.GPOType.UserChoice:
			go = GameObject.Instantiate( PlayerObj ) as GameObject;
			break;
		case GroupPostObjInfo.GPOType.TimeStamp:
			go = GameObject.Instantiate( TimeObj ) as GameObject;
			break;
		default: // G_T, G_S, G_I
			go = GameObject.Instantiate( CharaObj ) as GameObject;
			break;
		}
		KoettaTalkComponent component = go.GetComponent<KoettaTalkComponent>();
		component.Init( koettaMain, last_obj.transform, ukGroup, temp, ImageOpen );
		go.SetActive(true);

		// 最終親が底に挿入されるだけで　objListに自分を挿入したりはしない
		KoettaTalkComponent comp = last_obj.GetComponent<KoettaTalkComponent>();
		if( comp ) {
			comp.SetChildlen( component );
		}
		NguiSupport.SetParent(go, sview.transform);
		go.transform.localPosition = new Vector3( 0, last_obj.transform.localPosition.y + ItemAddPosY, 0 );
		
		return go;
	}
}
