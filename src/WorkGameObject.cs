/*
 * Drives the work screen's UI through three steps: a list of the user's work slots, a category
 * list, and the works in a chosen category. Each step is switched by setting the Step_int
 * parameter on an animator controller that Awake adds to the root object. Each ChangStepN builds
 * its scroll view, sets up every item and then calls ItemIn, and EndStepN calls ItemOut. Button
 * clicks go either to WorkMain or to handlers here, which read the work last clicked or pressed in
 * step 1 from windowSelectUserWork, so a step 1 selection has to come first. The report window
 * keeps the server's end response, and closing it either opens the reward window with the
 * collected prizes or calls WorkMain.Step1workRewardEnd directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミニゲーム「おしごと」のメイン画面のUIコンポーネントをまとめる。
/// </summary>
public class WorkGameObject : MonoBehaviour
{
	/// <summary>
	/// WorkTextId adds its argument to this base, e.g. WorkTextId(1001) gives 50561001.
	/// </summary>
	const int BASE_TEXT_ID = 50560000;

	/// <summary>
	/// Animator parameters are looked up by string, so these names must match the parameters
	/// defined in the animator controllers.
	/// </summary>
	const string STEP_INT_NAME = "Step_int";
	const string END_BOOL_NAME = "End_Bool";

	const string MENU_INT_NAME = "Step02Menu_int";
	const string MENU_TRG_NAME = "Step02Menu_trg";
	/// <summary>
	/// Set on the ReportWindow animator by ReportWindowOpen and ReportWindowClose.
	/// </summary>
	const string REPORT_START_BOOL = "ReportStart_bool";
	const string ITEM_INT = "Item_int";
	const string CHARA_NO_INT = "CharaNo_int";
	const string STATE_WINDOW_BOOL = "StateWindow_bool";

	const string PRIZE_COUNT_INT = "PrizeCount_int";

	/// <summary>
	/// Both are fetched with GetComponent in Awake, so WorkMain and WorkProgress must sit on the
	/// same GameObject as this component.
	/// </summary>
	private WorkMain workMain;
	private WorkProgress workProgress;

	public GameObject uiRootObject;
	/// <summary>
	/// Not set in the Inspector: Awake adds a new AnimatorPlayController to uiRootObject and stores
	/// it here, so it stays null until Awake has run.
	/// </summary>
	[HideInInspector]
	public AnimatorPlayController uiRootAnimCtrl;

	public UIButton homeButton;
	public UIButton backButton;

	public ScrollViewItemControll step1ScrollView;	// ステップ１　お仕事一覧
	public ScrollViewItemControll step2ScrollView;	// ステップ２　カテゴリー一覧
	public ScrollViewItemControll step3ScrollView;	// ステップ３　カテゴリーに含まれる各お仕事
	public UiLabelTextId step3CategoryName;

	/// <summary>
	/// Rebuilt by ChangStep1 with one entry per slot, in slot order; it is cleared before each
	/// rebuild.
	/// </summary>
	private List<WorkTopComponent> workTopComponentList = new List<WorkTopComponent>();

	// 選択しているユーザーのお仕事
	private u_Work windowSelectUserWork;

	// ステップ１でのメニュー起動
	public WindowController MenuListWindow;
	public UIButton MenuListCancel;
	public UIButton MenuListPayment;
	public UiLabelTextId MenuListPaymentLabel;
	public UIButton MenuListInfo;

	public UIButton Menu2AuditionInfo;	// [ミニゲーム] おしごと開始/中
	public UiLabelTextId Menu2AuditionInfoLabel;

	// お仕事の詳細
	public WindowController	WorkInfoWindow;
	public UiLabelTextId			WorkInfoLabelTitle;
	public UiLabelTextId			WorkInfoLabelContent;
	public UiLabelTextId			WorkInfoLabelState;
	public UiLabelTextId			WorkInfoLabelTime;
	public UiLabelTextId			WorkInfoLabelTime2;
	public PrizeItemGroup		WorkInfoPrizeNormal;
	public PrizeItemGroup		WorkInfoPrizeGood;
	public PrizeItemGroup		WorkInfoPrizePerfect;
	public UIButton				WorkInfoReceiveButton;

	public RewardWindowController2 rewardWindowCtrl2;

	public AnimatorPlayController ReportWindow;	// レポート
	public UIButton ReportWindowButton;
	public PrizeItemGroup ReportWindowNormalPrize;
	public PrizeItemGroup ReportWindowGoodPrize;
	public PrizeItemGroup ReportWindowPerfectPrize;

	public ItemCheckWindow		itemCheckWindow;
	public ChargeWindowController	chargeWindowCtrl;

	public UIButton specButton;
	public KotodamaWebViewer webViewWindow;

	public WindowController playCheckWindowCtrl;
	public GameObject playCheckIconYard;

	public UiLabelTextId playCheckKindLabel;
	public UiLabelTextId playCheckBeforeLabel;
	public UiLabelTextId playCheckAfterLabel;
	public UiLabelTextId playCheckInfoLabel;

	public UIButton playCheckOkBtn;
	public UiLabelScroll scrollLabel;
	public SystemWindowController systemWindow;

	public UserDeckSelect deckSelectBanner;		// ルームで使っているデッキの表示
	public UserDressSelect dressSelectBanner;		// ルームで使っている衣装セットの表示

	/// <summary>
	/// Set by ReportWindowOpen and read by ReportWindowClose; when it is null, no reward window is
	/// shown.
	/// </summary>
	private HttpRecvData_work_End workRecvData;
	/// <summary>
	/// True from ReportWindowOpen until ReportWindowClose; VoiceWait checks it after its delay so
	/// that no result voice plays once the report is closed.
	/// </summary>
	private bool reportOpen = false;

	private int WorkTextId(int ex_id)
	{
		return BASE_TEXT_ID + ex_id;
	}

	/// <summary>
	/// The checks run in order and the first hit returns true; the result is false only when every
	/// listed part is inactive and the reward window is closed.
	/// </summary>
	public bool IsActive
	{
		get	{
			if( uiRootAnimCtrl.IsActive ) { return true; }
			if( step1ScrollView.IsActive ) { return true; }
			if( step2ScrollView.IsActive ) { return true; }
			if( step3ScrollView.IsActive ) { return true; }
			if( MenuListWindow.IsActive ) { return true; }
			if( WorkInfoWindow.IsActive ) { return true; }
			if( rewardWindowCtrl2.IsOpen ) { return true; }
			if( ReportWindow.IsActive ) { return true; }
			return false;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		workMain = GetComponent<WorkMain>();
		workProgress = GetComponent<WorkProgress>();

		// The controller is added at runtime rather than read from the Inspector, and every later
		// SetBool or SetInteger on the root goes through it.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

		EventDelegate.Add( homeButton.onClick, workMain.HomeButtonClick );
		EventDelegate.Add( backButton.onClick, workMain.BackButtonClick );
		EventDelegate.Add( specButton.onClick, OpenSpecWindow );

		EventDelegate.Add( WorkInfoReceiveButton.onClick,	workMain.Step3SelectReciveWork );

		EventDelegate.Add( ReportWindowButton.onClick,	ReportWindowClose );

		// お仕事一覧から始まるメニュー
		EventDelegate.Add( MenuListCancel.onClick,				MenuListWindowCancelWork				);	// お仕事をキャンセル
		EventDelegate.Add( MenuListPayment.onClick,				MenuListWindowPaymentWork				);	// (お仕事クリア　または　お仕事を促進させる)
		EventDelegate.Add( MenuListInfo.onClick,				WorkInfoWindowMenu2Info					);	// お仕事の詳細情報
		EventDelegate.Add( Menu2AuditionInfo.onClick,			WorkInfoWindowMenu2Audition				);	// [ミニゲーム] おしごと開始/中

		// The OK button of the slot-expansion check window, which WakuFixCheck fills in, hands off
		// to WorkMain.Step1PaymentListOpen.
		EventDelegate.Add( playCheckOkBtn.onClick,				workMain.Step1PaymentListOpen			);	// 枠拡張

		// アニメーションデフォルト状態
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, false );

		// 初期化
		deckSelectBanner.InitWork(null);
		dressSelectBanner.InitWork(null);
	}

	private void OpenSpecWindow()
	{
		webViewWindow.OpenWindow( m_BrowserUrl.Id.TradeLaw );
	}

	/// <summary>
	/// OnDestroy this instance.
	/// </summary>
	private void OnDestroy()
	{
		Debug.Log( "Destroy" );
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		// Starts the staggered background preload of icons so that it does not hold up Start.
		StartCoroutine( IconLoad() );
	}

	private IEnumerator IconLoad()
	{
		// One asynchronous load request is issued for each entry, in list order.
		int[] no_list =	{ 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18, 20, 21, 22 };

		// After a 0.5 s delay, requests go out 0.1 s apart, so the 18 entries are requested
		// between about 0.6 s and 2.3 s after Start.
		yield return new WaitForSeconds( 0.5f );

		foreach( int no in no_list )
		{
			yield return new WaitForSeconds( 0.1f );

			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync( Brinotor.KotodamaCommon.IconName(no), CacheLevel.Normal );
		}
	}

	private void Update ()
	{

	}

	/// <summary>
	/// ① お仕事一覧画面
	/// </summary>
	public	void ChangStep1()
	{
		// MaxWorkNum slots are always created; UnLockNum and the size of the user's work list
		// decide which mode each slot gets.
		int	lClickMaxNow = workProgress.MaxWorkNum;
		// ユーザーでもっている「お仕事一覧」を取得
		List<u_Work> uWorkList2 = workProgress.GetUserWorkList();

		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 1);

		scrollLabel.SetText( WorkTextId(1001) );

		step1ScrollView.CreateScrollViewItem("WorkStep1", lClickMaxNow );

		// お仕事数を数える(お仕事の開放済数ではありません)
		workTopComponentList.Clear();

		// ユーザーで持つ「お仕事一覧」の分回して
		// (表示数ではないこともある(２つ状況))
		List<GameObject> itemLst = step1ScrollView.ItemList;
		// Example: with MaxWorkNum 5, UnLockNum 3 and two user works, slots 0 and 1 are Work, slot
		// 2 is Temp, and slots 3 and 4 are Lock.
		for (int i = 0; i < lClickMaxNow; i++) {

			//------------
			if (TutorialSystem.TutorialFlag) {
				// During the tutorial every item gets a TutorialButtonSet, but only the first item
				// gets a button name.
				var tutorialBtnSet = itemLst [i].AddComponent<TutorialButtonSet> ();
				if (i == 0) {
					tutorialBtnSet.BtnName = "600_List01";
				}
			}
				

			GameObject clickMenu = itemLst[i];
			WorkTopComponent workTopComponent = clickMenu.GetComponent<WorkTopComponent> ();

			// The lock test comes first, so a user work whose index is at or above UnLockNum is
			// still shown as locked.
			if (i >= workProgress.UnLockNum) {
				// お仕事は、スケジュールで面数が解放されていない場合は、ロック中
				workTopComponent.Init (WorkListMode.Lock, null, null, WorkTopComponentDelegateClickLock);
			} else if (i < uWorkList2.Count) {
				// お仕事は、それを持っているか
				u_Work uw = uWorkList2[i];
				m_Work mw = workProgress.GetUserWork2MWork(uw);

				// Only Work slots get a press handler as well as a click handler, so long presses
				// open the info window only for real works.
				workTopComponent.Init (WorkListMode.Work, uw, mw, WorkTopComponentDelegateClickNow,WorkTopComponentDelegatePressed);	// clickDelegate
			} else {
				workTopComponent.Init(WorkListMode.Temp, null, null, WorkTopComponentDelegateClickTemp );
			}


			//------------

			workTopComponentList.Add(workTopComponent);

		}

		// Items animate in only after every slot has been set up.
		step1ScrollView.ItemIn();
	}

	public void EndStep1()
	{
		step1ScrollView.ItemOut();
	}

	private void WorkTopComponentDelegateClickNow(WorkListMode mode, u_Work uw )
	{
		Debug.Log("WorkTopComponentDelegateClickNow");

		// The selection is stored before the state branch because the menu buttons opened below
		// act on windowSelectUserWork.
		windowSelectUserWork = uw;
		switch ( WorkCalc.GetState(windowSelectUserWork) )
		{
		case WorkCalc.State.Now:	// お仕事中
			MenuListWindow.OpenTriple();

		Debug.Log("----------------");

			// The payment label shows the number of skip items needed for a work in progress.
			MenuListPaymentLabel.LabelReplaceP1ReWrite( WorkCalc.NowWorkingSkipItemNum() );

			// When the work is already instructed, the audition button is disabled and its label
			// switches to text number 2; otherwise it is enabled with text number 1.
			if ( uw.instructed == true )
			{
				Menu2AuditionInfo.isEnabled = false;
				Menu2AuditionInfoLabel.SetTextNo( 2 );
			}
			else
			{
				Menu2AuditionInfo.isEnabled = true;
				Menu2AuditionInfoLabel.SetTextNo( 1 );
			}

			break;
		case WorkCalc.State.Wait:	// お仕事待ち
			// A waiting work opens the menu with two buttons instead of three.
			MenuListWindow.OpenDouble();
			break;
		case WorkCalc.State.End:    // お仕事完了
		case WorkCalc.State.Story:  // ストーリー仕事
		case WorkCalc.State.AllEnd: // サーバー側で終了
			// Finished, story and server-ended works skip the menu and go straight to WorkMain.
			workMain.Step1WorkEndDelegate(windowSelectUserWork);
			break;
		}
	}

	private void WorkTopComponentDelegateClickTemp( WorkListMode mode, u_Work u_work )
	{
		Debug.Log("WorkTopComponentDelegateClickTemp");

		workMain.Step1SelectDelegate();
	}

	/// <summary>
	/// Raises the work top component delegate pressed event.
	/// </summary>
	private void WorkTopComponentDelegatePressed(WorkListMode mode, u_Work uw )
	{
		Debug.Log("WorkTopComponentDelegatePressed");
		
		windowSelectUserWork = uw;
		// A press opens the info window only for waiting or in-progress works; the other states do
		// nothing.
		switch ( WorkCalc.GetState(windowSelectUserWork) )
		{
		case WorkCalc.State.Wait:	// お仕事待ち
		case WorkCalc.State.Now:	// お仕事中
			WorkInfoWindowOpenInfo(uw);
			break;
		case WorkCalc.State.End:    // お仕事完了
			break;
		case WorkCalc.State.Story:  // ストーリー仕事
			break;
		case WorkCalc.State.AllEnd: // サーバー側で終了
			break;
		}
	}



	/// <summary>
	/// [ミニゲーム] おしごと開始/中
	/// </summary>
	public void WorkInfoWindowMenu2Audition()
	{
		// お仕事完了済みかチェック
		if ( WorkCalc.GetState(windowSelectUserWork)==WorkCalc.State.End )	// お仕事完了
		{
			// A finished work, or one that IsNotCancel flags, only gets a message with an empty
			// callback and closes the menu; only the remaining case reaches WorkMain.ToAudition.
			SystemWindowStep1EndWork(
				(int prm)=>
				{
				}
			);
			MenuListWindow.Close();
		}
		else
		{
			if( WorkCalc.IsNotCancel(windowSelectUserWork) )					// お仕事キャンセル不可
			{
				SystemWindowStep1NotCancelWork(
					(int prm)=>
					{
					}
				);
				MenuListWindow.Close();
			}
			else
			{
				// OK
				workMain.ToAudition(windowSelectUserWork);
			}
		}

	}

	public void MenuListWindowCancelWork()
	{
		Debug.Log("MenuListWindowCancelWork");

		// WorkMain receives the current selection, and the menu closes whatever that call does.
		workMain.Step1WorkCancelDelegate(windowSelectUserWork);

		MenuListWindow.Close();
	}

	/// <summary>
	/// お仕事の詳細情報
	/// </summary>
	public void WorkInfoWindowMenu2Info()
	{
		// This reads windowSelectUserWork.id, so a step 1 click must have set the selection first.
		Debug.Log( "WorkInfoWindowMenu2Info" + windowSelectUserWork.id );

		WorkInfoWindowOpenInfo(windowSelectUserWork);

		MenuListWindow.Close();
	}

	public void WorkInfoWindowClose()
	{
		WorkInfoWindow.Close();
	}

	public void WorkInfoWindowOpenInfo( u_Work uw )
	{
		// The master data for the user's work supplies the title, content and prize set IDs below.
		m_Work mw = WorkCalc.uWork2mWork(uw);

		WorkInfoWindow.OpenSingle();

		WorkCalc.State lState = WorkCalc.GetState(uw);

		Debug.Log("WorkInfoWindowOpenInfo----------------" + lState);

		// タイトル
		WorkInfoLabelTitle.SetTextId(mw.textId);

		// 仕事内容
		WorkInfoLabelContent.SetTextId(mw.textId);

		// Waiting and in-progress works show the same two time fields, the end time and the time
		// left, and differ only in the text IDs and the state text number; any other state blanks
		// both time labels.
		if( lState==WorkCalc.State.Wait )	// 受付中
		{
			WorkInfoLabelState.SetTextNo(2);
			WorkInfoLabelTime.SetTextId( 56004033 );
			WorkInfoLabelTime.SetTextMode( UiLabelTextId.TextMode.AutoDisplayTime );
			WorkInfoLabelTime.LabelDateTime( uw.endTime );
			WorkInfoLabelTime2.SetTextId(56004036);
			WorkInfoLabelTime2.LabelDateTime( WorkCalc.Now2EndTime(uw) );			
		}
		// 終わっていないお仕事は必ず実行中になる
		else if( lState==WorkCalc.State.Now )	// 実行中
		{
			WorkInfoLabelState.SetTextNo(3);
			WorkInfoLabelTime.SetTextId( 56004034 );
			WorkInfoLabelTime.SetTextMode( UiLabelTextId.TextMode.AutoDisplayTime );
			WorkInfoLabelTime.LabelDateTime( uw.endTime );
			WorkInfoLabelTime2.SetTextId(56004037);
			WorkInfoLabelTime2.LabelDateTime( WorkCalc.Now2EndTime(uw) );
		}
		else
		{
			WorkInfoLabelState.SetTextNo(1);
			WorkInfoLabelTime.SetLabelText( string.Empty );
			WorkInfoLabelTime2.SetLabelText( string.Empty );
		}

		// 報酬
		WorkInfoPrizeNormal.InitPrizeSet( mw.prizeSetId1 );
		WorkInfoPrizeGood.InitPrizeSet( mw.prizeSetId2 );
		WorkInfoPrizePerfect.InitPrizeSet( mw.prizeSetId3 );
	}

	public void WorkInfoWindowOpenAcceptJob( m_Work mw )
	{
		// Used before a work is accepted, so it shows master data only: the work's term as the
		// first time and zero as the second, in a two-button window.
		WorkInfoWindow.OpenDouble();

		// タイトル
		WorkInfoLabelTitle.SetTextId(mw.textId);

		// 仕事内容
		WorkInfoLabelContent.SetTextId(mw.textId);

		WorkInfoLabelState.SetTextNo(1);
		WorkInfoLabelTime.SetTextId(56004032);
		WorkInfoLabelTime.SetTextMode(UiLabelTextId.TextMode.AutoTime);
		WorkInfoLabelTime.LabelDateTime( mw.term );
		WorkInfoLabelTime2.SetTextId(56004035);
		WorkInfoLabelTime2.LabelDateTime( 0 );

		// 報酬
		WorkInfoPrizeNormal.InitPrizeSet( mw.prizeSetId1 );
		WorkInfoPrizeGood.InitPrizeSet( mw.prizeSetId2 );
		WorkInfoPrizePerfect.InitPrizeSet( mw.prizeSetId3 );
	}

	public void ReportWindowOpen( u_Work uw, HttpRecvData_work_End recvData=null )
	{
		Debug.Log("ReportWindowOpen!,end_state=" + uw.endState);

		KotodamaSound.PlaySEDucking(KotodamaSound.SeList.WorkClear);

		// The default null makes ReportWindowClose skip the reward window.
		workRecvData = recvData;

		ReportWindow.SetBool( REPORT_START_BOOL, true );

		// The selected work's endState drives both this animator value and the choice of prize
		// group below.
		ReportWindow.SetInteger( ITEM_INT, windowSelectUserWork.endState );

		ReportWindow.SetInteger( CHARA_NO_INT, Brinotor.KotodamaCommon.NowCharaNo );

		m_Work mw = workProgress.GetUserWork2MWork(uw);

		// endState 1, 2 and 3 fill the Normal, Good and Perfect groups with prizeSetId1, 2 and 3.
		// Any other value fills none and leaves PRIZE_COUNT_INT at 0; for example, endState 2 sets
		// it to whatever the Good group's InitPrizeSet returns.
		int prize_count = 0;
		switch( windowSelectUserWork.endState )
		{
			case 1:
				prize_count = ReportWindowNormalPrize.InitPrizeSet( mw.prizeSetId1 );
				break;
			case 2:
				prize_count = ReportWindowGoodPrize.InitPrizeSet( mw.prizeSetId2 );
				break;
			case 3:
				prize_count = ReportWindowPerfectPrize.InitPrizeSet( mw.prizeSetId3 );
				break;
		}

		ReportWindow.SetInteger( PRIZE_COUNT_INT, prize_count );

		// 音関連
		StartCoroutine( VoiceWait(windowSelectUserWork.endState) );

		// Set after VoiceWait starts; the coroutine checks it only after 2.6 s, by which time this
		// line has run.
		reportOpen = true;
	}

	private IEnumerator VoiceWait(int state)
	{
		// The voice matching the end state plays 2.6 s after opening, unless the report has been
		// closed by then.
		yield return new WaitForSeconds(2.6f);

		if( reportOpen == false ){ yield break; }

		switch ( state )
		{
			case 1:
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.WorkResultNormal);
				break;
			case 2:
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.WorkResultGood);
				break;
			case 3:
				KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.WorkResultPerfect);
				break;
		}
	}


	public void ReportWindowClose()
	{
		Debug.Log("ReportWindowClose=");
		ReportWindow.SetBool( REPORT_START_BOOL, false );
		reportOpen = false;

		// The prize lists are joined in the order end state 1, 2, 3, then common, and null lists
		// are skipped. An empty result, or no response at all, calls Step1workRewardEnd directly;
		// otherwise the reward window calls it when it finishes.
		if( workRecvData != null )
		{
			List<ShowPrize> list = new List<ShowPrize>();
			if( workRecvData.showPrizeEndState1 != null )	{ list.AddRange( workRecvData.showPrizeEndState1 ); }
			if( workRecvData.showPrizeEndState2 != null )	{ list.AddRange( workRecvData.showPrizeEndState2 ); }
			if( workRecvData.showPrizeEndState3 != null )	{ list.AddRange( workRecvData.showPrizeEndState3 ); }
			if( workRecvData.showPrizeCommon != null )		{ list.AddRange( workRecvData.showPrizeCommon ); }

			if( list.Count>0 )
			{
				rewardWindowCtrl2.Open();
				rewardWindowCtrl2.SetPrizeList( list, systemWindow, workMain.Step1workRewardEnd );
			}
			else
			{
				workMain.Step1workRewardEnd();
			}
		}
		else
		{
			workMain.Step1workRewardEnd();
		}
	}

	/// ③ カテゴリー一覧画面
	public void ChangStep2( List<m_Work> work_list )
	{
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 2);

		scrollLabel.SetText( WorkTextId(2001) );

		// Clicking an item is handled by WorkMain.Step2SelectDelegate.
		step2ScrollView.CreateScrollViewItem("WorkStep2", work_list.Count, workMain.Step2SelectDelegate );

		List<GameObject> itemLst = step2ScrollView.ItemList;
		for( int i=0; i<work_list.Count; i++ )
		{
			//------------
			if (TutorialSystem.TutorialFlag) {
				var tutorialBtnSet = itemLst [i].AddComponent<TutorialButtonSet> ();
				if (i == 0) {
					tutorialBtnSet.BtnName = "610_List01";
				}
			}
			//------------

			m_Work m_work = work_list[i];
			WorkCategoryItem work_cate_item = itemLst[i].GetComponent<WorkCategoryItem>();
			// The new flag is checked per category.
			work_cate_item.SetCategory( m_work, workProgress.WorkCategoryNewCheck(m_work.cate) );
		}

		step2ScrollView.ItemIn();
	}

	public void EndStep2()
	{
		step2ScrollView.ItemOut();
	}

	/// <summary>
	/// カテゴリーに属するお仕事一覧
	/// </summary>
	public void ChangStep3( List<m_Work> work_list )
	{
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 3);

		scrollLabel.SetText( WorkTextId(3001) );

		// カテゴリー名の表示
		step3CategoryName.SetTextId( WorkCategoryItem.CategoryTextId(work_list[0]) );

		// The prefab depends on the first work's category, e.g. category 4 gives "WorkStep3_4", so
		// all works in the list are drawn with one layout.
		string prefab_name = "WorkStep3_";
		if( work_list.Count>0 )
		{
			m_Work m_work = work_list[0];
			prefab_name += m_work.cate;
		}

		step3ScrollView.CreateScrollViewItem( prefab_name, work_list.Count, workMain.Step3SelectDelegate );

		List<GameObject> itemLst = step3ScrollView.ItemList;
		for( int i=0; i<work_list.Count; i++ )
		{
			//------------
			if (TutorialSystem.TutorialFlag) {
				var tutorialBtnSet = itemLst [i].AddComponent<TutorialButtonSet> ();
				if (i == 0) {
					tutorialBtnSet.BtnName = "620_List01";
				}
			}
			//------------

			m_Work m_work = work_list[i];
			WorkInfomationItem work_item = itemLst[i].GetComponent<WorkInfomationItem>();
			// Unlike step 2, the new flag here is checked per work ID.
			work_item.SetInfomation( m_work, workProgress.WorkIdNewCheck(m_work.id) );
		}

		step3ScrollView.ItemIn();
	}

	public void EndStep3()
	{
		step3ScrollView.ItemOut();
	}

	public void EndScene()
	{
		// Setting End_Bool to true starts the scene's closing animation; Awake resets it to false.
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, true );
	}

	/// <summary>
	/// 危険な操作を防ぐため、お仕事一覧に戻るチェック
	/// </summary>
	public void SystemWindowStep3LimitCheck( System.Action<int> system_select )
	{
		// Each of these helpers opens the shared system window with a fixed text ID and passes the
		// caller's selection callback on to it.
		systemWindow.SystemWindowOpen( 50356010, system_select );
	}

	/// <summary>
	/// お仕事をキャンセルするチェック
	/// </summary>
	public void SystemWindowStep1Cancel( System.Action<int> system_select )
	{
		systemWindow.SystemWindowOpen( 50356011, system_select );
	}

	/// <summary>
	/// 「お仕事中」のお仕事をキャンセルするチェック
	/// </summary>
	public void SystemWindowStep1NowCancel( System.Action<int> system_select )
	{
		systemWindow.SystemWindowOpen( 50356012, system_select );
	}


	/// <summary>
	/// 終了済みのお仕事に促進このめチケットを使用する際のチェック
	/// </summary>
	public void SystemWindowStep1EndWork( System.Action<int> system_select )
	{
		systemWindow.SystemWindowOpen( 50356013 , system_select );
	}

	/// <summary>
	/// お仕事の促進ができない場合のウィンドウ
	/// </summary>
	public void SystemWindowStep1NotCancelWork( System.Action<int> system_select )
	{
		systemWindow.SystemWindowOpen( 50356014 , system_select );
	}

	/// <summary>
	/// お仕事を受注する際のエラー
	/// </summary>
	public void SystemWindowStep3ErrorLp( m_Work mw )
	{
		// OK sends the player to the shop with this work; Cancel has no action.
		itemCheckWindow.OpenWorkRecoveryItemCheck( systemWindow, mw,
			// OK
			()=>
			{
				SingletonMonoBehaviour<GameMain>.instance.toShop.Work2Shop(mw);
			},
			// Cancel
			null
		);
	}

	/// <summary>
	/// お仕事を受注する際のエラー
	/// </summary>
	public void SystemWindowStep3ErrorResource( m_Work mw )
	{
		systemWindow.SystemWindowOpenItemResouceError(
			50356000
			, mw.resourceKind
			, mw.resourcePrm1
			, WorkCalc.Prize2ResouceParam2(mw) );
	}


	public void MenuListWindowPaymentWork()
	{
		Debug.Log("MenuListWindowPaymentWork");

		// Uses the same finished and IsNotCancel checks as WorkInfoWindowMenu2Audition, and only
		// the remaining case opens the time-item check.
		if ( WorkCalc.GetState(windowSelectUserWork)==WorkCalc.State.End )	// お仕事完了
		{
			SystemWindowStep1EndWork(
				(int prm)=>
				{
				}
			);
			MenuListWindow.Close();
		}
		else
		{
			if( WorkCalc.IsNotCancel(windowSelectUserWork) )					// お仕事キャンセル不可
			{
				SystemWindowStep1NotCancelWork(
					(int prm)=>
					{
					}
				);
				MenuListWindow.Close();
			}
			else
			{
				// OK moves to the shop's time item, and Cancel closes the menu.
				itemCheckWindow.OpenWorkTimeItemCheck( systemWindow,
					// OK
					()=>
					{
						SingletonMonoBehaviour<GameMain>.instance.toShop.Work2ShopTimeItem();
					},
					// Cancel
					()=>
					{
						MenuListWindow.Close();
					}
				);
			}
		}
	}



	private void WorkTopComponentDelegateClickLock( WorkListMode mode, u_Work u_work  )
	{
		Debug.Log("WorkTopComponentDelegateClickLock");

		// If the player has enough coins for the slot price, the confirmation opens; otherwise a
		// system window offers the charge window.
		if ( KotodamaIconKind.CheckCoin( KotodamaDataManager.m_general.scheduleLimitUpPrice ) == true )
		{
			WakuFixCheck();
		}
		else
		{
			systemWindow.SystemWindowOpen( 50300191 , SystemWindowChargeClick );
		}
	}

	/// <summary>
	/// チャージウィンドウウィンドウを開く
	/// </summary>
	private void SystemWindowChargeClick( int param )
	{
		// Only param 1 opens the charge window; any other value is just logged.
		if( param == 1 )
		{
			chargeWindowCtrl.OpenChargeWindow();
		}

		Debug.Log( "SystemWindowClick:" + param );
	}

	private void WakuFixCheck()
	{
		playCheckWindowCtrl.Open();

		// 所持コイン
		int nowPrice = KotodamaIconKind.IconNum(KotodamaIconKind.IconKind.Coin ,0);
		// The coin balance after the purchase, e.g. 500 coins and a price of 100 show 500 as
		// before and 400 as after.
		int toPrice = nowPrice  - KotodamaDataManager.m_general.scheduleLimitUpPrice;

		KotodamaIconKind.IconSet( playCheckIconYard, KotodamaIconKind.IconName(KotodamaIconKind.IconKind.Coin,0,0), true );

		playCheckKindLabel.SetLabelText( KotodamaIconKind.Text(KotodamaIconKind.IconKind.Coin, 0, 0) );

		playCheckBeforeLabel.SetLabelText(nowPrice.ToString());
		playCheckAfterLabel.SetLabelText(toPrice.ToString());
		playCheckInfoLabel.SetText( 50300190, 2 );
	}

	public void WakuFixCheckClose()
	{
		playCheckWindowCtrl.Close();
	}
}
