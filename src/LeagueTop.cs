/*
 * Drives the league top menu: it wires the menu buttons, fetches the user's league state and fills
 * the score, ranking and class fields for either the normal view or the battle event view. Init
 * runs once; it hooks every button, sets up the event toggle and fills two banner slots. StartStep
 * then requests league_Top, and the reply refreshes the display, opens the reward window with any
 * shown prizes and opens the tutorial step for the current mode or class. Both the toggle and the
 * reply go through CheckEvent, which picks EventOpen or NormalOpen.
 */
using UnityEngine;
using Brinotor;
using System.Linq;
using System.Collections.Generic;

/// <summary>
///　リーグトップメニュー
/// </summary>
public class LeagueTop : MonoBehaviour 
{
	const string END_BOOL = "End_bool";
	/// <summary>
	/// Event_int is 1 for the event view and 0 for the normal one, while Event_bool follows whether
	/// any event is open and is set in DispUpdate.
	/// </summary>
	const string EVENT_INT = "Event_int";
	const string EVENT_BOOL = "Event_bool";
	
	bool isInit;
	
	LeagueMain leagueMain;
	
	//	ブラウザ関連
	public KotodamaWebViewer webViewer;
	
	//	メインアニメーション
	public AnimatorPlayController topAnimCtrl;

    //	ラベル
	// 通常ランキングの声優
	public UiLabelTextId	seiyuTitleLabel;		// スコア見出し
	public UiLabelTextId	seiyuPtLabel;			// スコア
	public UiLabelTextId	seiyuRankTitleLabel;	// ランキング見出し
	public UiLabelTextId	productionTitleLabel;	// プロダクションスコア見出し
	public UiLabelTextId	productionPtLabel;		// プロダクションスコア
	public UiLabelTextId	productionRankTitleLabel;	// プロダクションランキング見出し
	public UiLabelTextId	productionRankPtLabel;		// プロダクションランキング
	public UiLabelTextId	classLabel;				// クラス見出し
	
	public GameObject 		objClass;				// クラス文言
	public GameObject 		objClass01;				// クラス1（通常時）
	public GameObject 		objClass02;				// クラス2（通常時）
	public GameObject 		objClass03;				// クラス3（通常時）
	
	public GameObject 		productionRankIconYard;	// プロダクションランキングアイコン台
	public GameObject 		eventRankingRankIconYard;	// イベントランキングアイコン台
	
	// ボタン
	public UIButton battleButton;				// バトルボタン
	public UIButton seiyuRankingButton;			// 声優ランキングボタン
	public UIButton productionRankingButton;	// プロダクションランキングボタン
	public UIButton prizeButton;				// 賞品一覧へのボタン
	public UIButton deckSelectButton;			// デッキ編成へのボタン
	public UIButton helpViewButton;				// リーグヘルプボタン
	
	
	//	リーグバトル限定データ
	// ラベル
	public UiLabelTextId	eventRankingTitleLabel;	// イベントランキング見出し
	public UiLabelTextId	eventScoreTitleLabel;	// イベントスコア見出し
	public UiLabelTextId	eventRankingLabel;		// ランキング
	public UiLabelTextId	eventScoreLabel;		// スコア
	public UiLabelTextId	eventPtNameLabel;		// ポイント多言語
	public UiLabelTextId	eventPtLabel;			// ポイント
	// ボタン
	public UIButtonOnOff		changeButtonOnOff;		// 画面切り替えボタン
	public UIButton				eventBattleButton;		// イベント専用バトルボタン
	public UIButton				eventRankingButton;		// イベントランキングボタン
	public UIButton				eventPrizeButton;		// イベント賞品一覧へ
	public UIButton				eventShopButton;		// イベントマーケットへ
	public UIButton				eventRuleButton;		// イベント専用ヘルプボタン
	
	
	//	描画モード
	public enum DispMode{
		Normal,	// 通常
		Event,	// バトルイベント中
	};
	
	// プレミアムフラグ
	public bool IsPremiumFlag {get;private set;}

	// 情報表示バナー
	public ScrollBanner infoBanner;
	
	//	プレハブ
	public GameObject auditionInfoPrefab;
	
	// イベント表示中か
	public bool IsEventMode {
		get {
			// Event mode needs both an open event and the toggle switched on.
			return (SelectDispMode==DispMode.Event);
		}
	}
	
	//	描画モード
	public DispMode SelectDispMode {
		get {
			// With no event in its open window, the toggle is ignored and the view is always
			// Normal.
			bool is_event_mode = LeagueProgress.IsLeagueEvent();
			if(!is_event_mode){
				return DispMode.Normal;
			}
			return (changeButtonOnOff.IsOnActive)?DispMode.Event:DispMode.Normal;
		}
	}
	
	// リーグトップの再生音声を選出するために使用します
	bool firstVoiceCheck;
	
	/// <summary>
	/// This flag is set from outside; the next league_Top reply consumes it once and may play the
	/// idle voice.
	/// </summary>
	public void SetFirstVoiceCheck(){
		firstVoiceCheck = true;
	}
	
	//	初期化
	public void Init(LeagueMain l_main)
	{
		if(isInit){ return ; }
		isInit = true;
		
		// Init must run before StartStep and the button handlers, since they all go through
		// leagueMain.
		leagueMain = l_main;

		// ボタンの設定
		EventDelegate.Add(battleButton.onClick, ChangeMatchList);						// バトルボタン
		EventDelegate.Add(prizeButton.onClick,ChangePrize);								// 賞品一覧へボタン
		EventDelegate.Add(seiyuRankingButton.onClick,ChangeSeiyuRanking);				// 声優ランキングボタン
		EventDelegate.Add(productionRankingButton.onClick,ChangeProductionRanking);		// プロダクションランキングボタン
		EventDelegate.Add(eventBattleButton.onClick,ChangeMatchList);					// イベント専用バトルボタン
		EventDelegate.Add(eventPrizeButton.onClick,ChangePrize);						// 賞品一覧へボタン
		EventDelegate.Add(eventRankingButton.onClick, ChangeEventRanking);				// イベント専用ランキングボタン
		EventDelegate.Add(eventShopButton.onClick, ChangeEventShop);					// イベントマーケットボタン
		EventDelegate.Add(eventRuleButton.onClick, EventRule);							// イベント専用ヘルプボタン
		EventDelegate.Add(deckSelectButton.onClick, DeckDressSelect);					// デッキ編成へボタン
		EventDelegate.Add(helpViewButton.onClick, WebHelp);								// リーグヘルプ画面ボタン
		
		// トグルの初期化
		changeButtonOnOff.SetAction(CheckEvent,LeagueProgress.IsLeagueEventNow());
		
		//	バナーの設定
		infoBanner.SetBannerList(2);
		// The banner is asked for two items: slot 0 gets the audition logo and slot 1 the
		// information panel.
		List<GameObject> items = infoBanner.GetBannerItemObjects();

		//	ロゴ
		AuditionLogo.LogoSetting( items[0],leagueMain.selectAudition );
		
		//	情報の作成
		GameObject info = Instantiate(auditionInfoPrefab).gameObject;
		// The info panel is parented into banner slot 1 and filled from leagueMain.selectAudition.
		NguiSupport.SetParent(info, items[1].transform);
		AuditionInfomation auditionInfo = info.GetComponent<AuditionInfomation>();
		auditionInfo.SetInfomationLeagueTop(leagueMain.selectAudition);
		
	}
	/// <summary>
	/// リーグ進捗用データの表示まわり
	/// </summary>
	public void StartStep()
	{
		LeagueHttpAccessor.league_Top(OnFinishleague_Top);
	}
	
	public void EndStep(){
		topAnimCtrl.SetBool(END_BOOL,true);
	}
	
	// 表示データを更新した
	private int OnFinishleague_Top(HttpRecvData_league_Top recvData)
	{
		//	描画クリア
		topAnimCtrl.SetBool(END_BOOL,false);
		// Only a successful reply updates labels and switches. The reward window, deck dress init,
		// tutorial and voice check below run for any reply code.
		if(recvData.r==HttpRecvDataBase.RCode.Success){
			DispUpdate();
		}
		List<ShowPrize> showPrizeList = new List<ShowPrize>();
		// A null prize list is treated as empty, which also counts as no prizes for the voice
		// check.
		if(recvData.showPrizeCommon!=null){
			showPrizeList.AddRange( recvData.showPrizeCommon );
		}
		leagueMain.lGameObj.rewardCtrl2.Open();
		leagueMain.lGameObj.rewardCtrl2.SetPrizeList( showPrizeList,leagueMain.lGameObj.systemWindow );
		
		//	デッキドレスユーザー選択を取ってくる
		leagueMain.lDeckDress.Init(leagueMain);
		
		//	遷移時
		if( IsEventMode ){
			KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.LeagueTopEvent );
		}else{
			// This needs the user's ranking record, and a class outside the three opens no
			// tutorial step.
			leagueLabelComponent.LeagueClass leagueClass = 
				(leagueLabelComponent.LeagueClass)LeagueProgress.GetUserLeagueRanking().showNormal.leagueClass;
			switch (leagueClass)
			{
			case leagueLabelComponent.LeagueClass.Satellite:
				KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.LeagueTopClass1 );
				break;
			case leagueLabelComponent.LeagueClass.Major:
				KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.LeagueTopClass2 );
				break;
			case leagueLabelComponent.LeagueClass.Premium:
				KotodamaCommon.uiTutorial.SceneStepOpen( GameSceneStep.LeagueTopClass3 );
				break;
			}
		}

		// The idle voice plays only on the first reply after SetFirstVoiceCheck, and only when no
		// prizes are shown.
		if(firstVoiceCheck) {
			Debug.Log("firstVoiceCheck="+showPrizeList.Count);
			firstVoiceCheck = false ;
			if(showPrizeList.Count==0){
				KotodamaSound.PlayVoice(KotodamaSound.VoiceList.League999);
			}
		}
		return 0;
	}
	
	
	//	現在のデータを元に表示スイッチを動かしたりテキストを動かします
	private void DispUpdate(){
		// 進行中であればイベントモード
		topAnimCtrl.SetBool(EVENT_BOOL, LeagueProgress.IsLeagueEvent() );
		// 最上位クラスであれば声優ランキングを表示
		if(LeagueProgress.GetUserLeagueRanking().showNormal.leagueClass==(int)leagueLabelComponent.LeagueClass.Premium){
			seiyuRankingButton.gameObject.SetActive(true);
		}else{
			seiyuRankingButton.gameObject.SetActive(false);
		}
		
		// イベント時のチェック
		CheckEvent(IsEventMode);
	}
	
	// イベント中開催かどうか
	private void CheckEvent( bool event_flag ){
		// CheckEvent is called from DispUpdate with the current mode and is also handed to the
		// toggle in Init, so switching the toggle redraws the matching view.
		if(event_flag){
			EventOpen();
		}else{
			NormalOpen();
		}
	}
	
	//	イベント開催中表示
	private void EventOpen(){
		// イベント中
		topAnimCtrl.SetInteger(EVENT_INT, 1);
		// イベントデータの取得（イベント）
		m_LeagueEvent ple = LeagueProgress.GetMasterLeagueEvent();
		// This needs a current event from GetMasterLeagueEvent; the event's prize point kind gives
		// both the point count shown and its display name.
		int point_num = KotodamaIconKind.IconNum(ple.prizePointKind);
		// ポイント
		eventPtLabel.LabelReplaceP1ReWrite(point_num);
		//	名前
		eventPtNameLabel.SetLabelText(KotodamaIconKind.Text(ple.prizePointKind));
		
		// イベントランキングの取得（イベント）
		LeagueComponentTextReplace.RankingLabels( 
			LeagueProgress.GetUserLeagueRanking().showEvent,
			eventScoreTitleLabel, 
			eventScoreLabel,
			null, null,
			eventRankingTitleLabel, 
			eventRankingLabel,
			eventRankingRankIconYard,
			null, null, null, null, null
			);
	}
	
	//	イベント開催中では無い時
	private void NormalOpen(){
		// イベント中では無い
		topAnimCtrl.SetInteger(EVENT_INT, 0);
		// 声優ランキングの取得
		LeagueComponentTextReplace.RankingLabels( 
			LeagueProgress.GetUserLeagueRanking().showNormal,
			seiyuTitleLabel, seiyuPtLabel, null, null,
			seiyuRankTitleLabel, null, null,
			classLabel,objClass,objClass01,objClass02,objClass03
			);
		
		// プロダクションランキングの取得
		LeagueComponentTextReplace.RankingLabels( 
			LeagueProgress.GetUserLeagueRanking().showProduction, 
			productionTitleLabel, productionPtLabel, null, null,
			productionRankTitleLabel, productionRankPtLabel, productionRankIconYard,
			null, null, null, null, null
			);
			
		
	}
	
	//	デッキドレス編成へ
	private void DeckDressSelect()
	{
		leagueMain.DeckDressSelect();
	}
	//	リーグヘルプへ
	private void WebHelp()
	{
		// ブラウザオープン
		webViewer.OpenWindow(m_BrowserUrl.Id.LeagueHelp);
	}
			
	//	リーグ専用ヘルプへ
	private void EventRule()
	{
		// ブラウザオープン
		webViewer.OpenWindow(m_BrowserUrl.Id.LeagueEventRule);
	}
			
	//	バトルボタン
	private void ChangeMatchList() {
		leagueMain.ChangeMatchList();
	}
	//	賞品ボタン
	private void ChangePrize() {
		// Event mode checks the event's rankingUseWebView and normal mode checks the general
		// league's. A nonzero value opens the prize page in the browser; otherwise LeagueMain
		// shows the prize list.
		if(IsEventMode){
			// ブラウザオープン
			if(LeagueProgress.GetMasterLeagueEvent().rankingUseWebView!=0){
				webViewer.OpenWindow(m_BrowserUrl.Id.LeagueEventRankingPrize);
				return ;
			}
		}else{
			// ブラウザオープン
			if(LeagueProgress.GetMasterLeagueGeneral().rankingUseWebView!=0){
				webViewer.OpenWindow(m_BrowserUrl.Id.LeagueRankingPrize);
				return ;
			}
		}
		leagueMain.ChangePrize();
	}
	//	イベント専用ランキングボタン
	private void ChangeEventRanking() {
		Debug.Log ("ChangeEventRanking");
		// ブラウザオープン
		if(LeagueProgress.GetMasterLeagueEvent().prizeUseWebView!=0){
			webViewer.OpenWindow(m_BrowserUrl.Id.LeagueEventRanking);
			return ;
		}
		// LeagueRanking passes IsPremiumFlag with its list request, and only the voice actor
		// ranking button sets it true.
		IsPremiumFlag = false;
		leagueMain.ChangeRanking();
	}
	//	声優ランキングボタン
	private void ChangeSeiyuRanking() {
		Debug.Log ("ChangeSeiyuRanking");
		// The ranking buttons use prizeUseWebView: a nonzero value opens the browser page instead
		// of the in-game list.
		if(LeagueProgress.GetMasterLeagueGeneral().prizeUseWebView!=0){
			// ブラウザオープン
			webViewer.OpenWindow(m_BrowserUrl.Id.LeagueRanking);
			return ;
		}
		
		IsPremiumFlag = true;
		leagueMain.ChangeRanking();
	}
	//	プロダクションランキングボタン
	private void ChangeProductionRanking() {
		Debug.Log ("ChangeProductionRanking");
		if(LeagueProgress.GetMasterLeagueGeneral().prizeUseWebView!=0){
			// ブラウザオープン
			webViewer.OpenWindow(m_BrowserUrl.Id.LeagueProductionRanking);
			return ;
		}
		IsPremiumFlag = false;
		leagueMain.ChangeRanking();
	}
	
	//	イベントマーケットボタン
	private void ChangeEventShop(){
		leagueMain.ChangeEventShop();
	}
}
