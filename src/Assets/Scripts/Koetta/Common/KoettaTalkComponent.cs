using UnityEngine;
using System.Collections.Generic;
using Ionic.Zlib;
using Brinotor;

public class KoettaTalkComponent : MonoBehaviour
{
	//==============================================================================
	// inspectorからの直接接続用
	//==============================================================================
	public enum ComponentType
	{
		CharaTalk,
		PlayerTalk,
		TimeLabel,
	}
	public ComponentType CompType;
	public GameObject TalkObj;
	public UIWidget TalkWidget;
	public GameObject VoiceObj;
	public UIWidget VoiceWidget;
	public GameObject StampObj;
	public UIWidget StampWidget;
	public GameObject ImageObj;
	public UIWidget ImageWidget;
	// chara
	public UISprite IconSpr;
	public UiLabelTextId NameLabel;
	public UiLabelTextId InfoLabel;
	public List<UiLabelTextId> TimeLabels = new List<UiLabelTextId>();
	public UIButton VoiceBtn;
	public GameObject StampYard;
	public UITexture ImageTexture;
	public UIButton ImageBtn;
	// player
	public UiLabelTextId ReadLabel;


	/// <summary>
	/// read終了済み
	/// </summary>
	bool readIsOver = false;
	public int addWidgetH;


	//==============================================================================
	// prefab生成時にデータを受け取る変数
	//==============================================================================
	System.Action<UITexture> imageClick;

	// コレは下に居る奴から勝手に教えて貰う事にする
	KoettaTalkComponent childComponent;

	float oldTargetY = 0; // 定期移動のために必要な過去パラメータ達
	public int oldWidgetH;

	KoettaMain koettaMain;

	bool isInit = false;
	bool updateWait = false;

	Transform targetTrf;
	UIWidget targetWidget;
	
	GroupPostObjInfo GpoLog;
	GroupPostObjInfo.GPOType GpoType { get{ return GpoLog.gpoType; } }

	public u_KoettaGroup ukGroup { get; private set; }

	// 親シーン
	KoettaGameObject kGameObj { get { return koettaMain.kGameObj; } }
	KoettaProgress kProgress { get { return koettaMain.kProgress; } }
	KoettaUiStep2 kUiStep2 { get { return koettaMain.kUiStep2; } }
	
	UIWidget _MyWidget;
	UIWidget MyWidget { 
		get {
			if( _MyWidget == null ) {
				_MyWidget = gameObject.GetComponent<UIWidget>();
			}
			return _MyWidget;
		}
	}

	// ダメ抜きのためのデバッグ用
	public GroupPostObjInfo.GPOType debugGpoType;

	public void Init( KoettaMain k_main, Transform tgt_trf, u_KoettaGroup ukg, GroupPostObjInfo gpo,
	                System.Action<UITexture> image_click	) {

		if( isInit == true ) return; isInit = true;
		updateWait = true;

		// prefab生成時に受け取る変数
		koettaMain = k_main;
		targetTrf = tgt_trf;
		ukGroup = ukg;
		imageClick = image_click;
		GpoLog = gpo;

		MyWidget.alpha = 1.0f;
		
		// ダメ抜きのためのデバッグ用
		debugGpoType = GpoLog.gpoType;

		CommonInit();

		// ボタンのアクションを繋ぐ
		if( VoiceBtn != null )	EventDelegate.Add( VoiceBtn.onClick, VoiceBtnOnClick );
		if( ImageBtn != null )	EventDelegate.Add( ImageBtn.onClick, ImageBtnOnClick );
	}


	public void SetChildlen( KoettaTalkComponent child_comp ) {
		childComponent = child_comp;
	}
	// 差し込み時用
	public void SetTarget( Transform tgt_trf ) {
		targetTrf = tgt_trf;
		oldTargetY = 0;
		oldWidgetH = 0;
	}

	// 途中差し込み用
	public void ListDownAddMode() {
		PosUpdateModeIsLast = false;
		MyWidget.alpha = 0;
	}

	/// <summary>
	/// 画像隣接ボタン
	/// </summary>
	void ImageBtnOnClick() {
		if( imageClick != null ) {
			imageClick( ImageTexture );
		}
	}


	/// <summary>
	/// 音声のみ(とりあえず)
	/// </summary>
	void VoiceBtnOnClick() {
		string file_name = KotodamaSound.VoiceFilename( GpoLog.VoiceId, GpoLog.mkPost.charaId );
		// ボイスなので再生しつつボリュームを絞る
		SingletonMonoBehaviour<SoundPlayer>.instance.playVoiceDuckingBGM( file_name, 100 );

		Debug.Log(file_name);
	}

	/// <summary>
	/// よく使うとこだけ使ってる
	/// 特に紐付けはしてない
	/// </summary>
	void CommonInit() {
		if( IconSpr != null ) {
			KoettaProgress.IconSet( IconSpr, GpoLog.mkPost.charaId );
		}
		if( NameLabel != null ) {
			NameLabel.SetLabelText( kProgress.CharaName( GpoLog.mkPost.charaId ) );
		}
		
		foreach( var time_label in TimeLabels ) {
			if( GpoType == GroupPostObjInfo.GPOType.OtherTalk ) {
				KoettaProgress.DateLabelSet2( time_label, GpoLog.TimeStamp );
			} else {
				KoettaProgress.DateLabelSet( time_label, GpoLog.TimeStamp );
			}
		}
		targetWidget = TalkWidget;
	}

	void InitChara() {
		TalkObj.SetActive( GpoType == GroupPostObjInfo.GPOType.OtherTalk ? true : false );
		VoiceObj.SetActive( GpoType == GroupPostObjInfo.GPOType.OtherVoice ? true : false );
		StampObj.SetActive( GpoType == GroupPostObjInfo.GPOType.OtherStamp ? true : false );
		ImageObj.SetActive( GpoType == GroupPostObjInfo.GPOType.OtherImage ? true : false );
		
		switch( GpoType )
		{
		case GroupPostObjInfo.GPOType.OtherTalk: // 通常テキスト
			targetWidget = TalkWidget;
			InfoLabel.SetLabelText( GpoLog.Text );

			if( InfoLabel.gameObject.GetComponent<UIWidget>().height <= 50 ) {
				InfoLabel.gameObject.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
			}
			addWidgetH = 80;
			break;
			
		case GroupPostObjInfo.GPOType.OtherVoice: // 音声
			targetWidget = VoiceWidget;
			addWidgetH = 80;
			break;
			
		case GroupPostObjInfo.GPOType.OtherStamp: // コトダマ
			targetWidget = StampWidget;
			KotodamaIconKind.IconSet( StampYard, Brinotor.KotodamaCommon.IconName( GpoLog.StampId ) );
			addWidgetH = 80;
			break;
			
		case GroupPostObjInfo.GPOType.OtherImage: // 写真
			targetWidget = ImageWidget;
			addWidgetH = 80;
			ImageTexture.mainTexture = null;
			SingletonMonoBehaviour<KotodamaUrlTexture>.instance.SetTexture( GpoLog.ImageUrl, ImageTexture, 128 );
			break;
		}
	}

	void InitPlayer() {
		if( InfoLabel != null ) {
			InfoLabel.SetLabelText( GpoLog.Text );
			
			if( InfoLabel.gameObject.GetComponent<UIWidget>().height <= 50 ) {
				InfoLabel.gameObject.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
			}
			addWidgetH = 80;
		}
		ReadLabel.SetLabelText( string.Empty );
	}

	void InitTime() {
		addWidgetH = 0;
	}
	
	void UpdateChara() {

	}

	void UpdatePlayer() {
		if( readIsOver == false && GpoLog.ReadMark() == true ) {
			ReadLabel.SetTextId( 60210000 ); // 既読
			readIsOver = true;
		}
	}

	void UpdateTime() {

	}

	BoxCollider _MyCollider;
	BoxCollider MyCollider { 
		get {
			if( _MyCollider == null ) {
				_MyCollider = gameObject.GetComponent<BoxCollider>();
			}
			return _MyCollider;
		}
	}
	/// true ならば　append mode
	bool PosUpdateModeIsLast = true;
	/// <summary>
	/// x,x,yの内 yだけを対応した形で再設定する
	/// spring向け情報がほとんど
	/// </summary>
	public void UpdateLocalPositon() {

		if( targetWidget == null ) return;

		if( oldTargetY != targetTrf.localPosition.y ||
		    oldWidgetH != targetWidget.height ||
		    MyWidget.height != targetWidget.height + addWidgetH ) {
			
			float aP, bP;
			if( PosUpdateModeIsLast == false ) {
				aP = targetTrf.localPosition.y - targetWidget.height - addWidgetH;
				
				transform.localPosition = targetTrf.localPosition; // 先に親に渡して　
				targetTrf.localPosition = new Vector3( 0, aP, 0 );  // 子供のpotisionを下に移動
			} else 
			{
				bP = targetTrf.localPosition.y + targetWidget.height + addWidgetH;
				
				transform.localPosition = new Vector3( 0, bP, 0 );
			}
			
			MyWidget.SetDimensions( MyWidget.width, targetWidget.height + addWidgetH );
			
			oldTargetY = targetTrf.localPosition.y;
			oldWidgetH = targetWidget.height;

			// 上に親に伝達
			NGUITools.MarkParentAsChanged(this.gameObject);
			if( childComponent != null && PosUpdateModeIsLast == true ) {
				childComponent.UpdateLocalPositon();
			}
			PosUpdateModeIsLast = true;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	void Update () {
		if( updateWait == false ) {
			UpdateLocalPositon();
			// 新規生成物の半透明を戻していく処理
			if( MyWidget.alpha < 1 ) {
				MyWidget.alpha += 2f * Time.deltaTime;
				if( MyWidget.alpha > 1 ) {
					MyWidget.alpha = 1;
				}
			}
			if( MyWidget.height != MyCollider.size.y ) {
				NGUITools.UpdateWidgetCollider( gameObject );
			}

			switch( CompType ) {
			case ComponentType.PlayerTalk:
				UpdatePlayer();
				break;
			}
		} else {
			updateWait = false; // 一周　待つ
			switch( CompType ) {
			case ComponentType.CharaTalk:
				InitChara();
				break;
				
			case ComponentType.PlayerTalk:
				InitPlayer();
				break;
				
			case ComponentType.TimeLabel:
				InitTime();
				break;
			}
		}
	}
}
