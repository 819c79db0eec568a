/*
 * Runs the notices/presents screen. Switching tab sets the category, animator step and help text,
 * then fetches that category's list. Replies are stored in ReportProgress, and UpdateList rebuilds
 * the current scroll view and enables the bulk receive and delete-read buttons. Picking a row
 * opens a detail window. Receiving one or all rewards, or deleting read entries, sends a request
 * whose reply refreshes the list. isHttp feeds IsActive together with the animator and window
 * states, and IsActive blocks new actions while anything is in progress.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 事務所（お知らせ・プレゼント）画面のUIをまとめる
/// </summary>
public class ReportGameObject : MonoBehaviour {

	const string STEP_INT_NAME = "Step_int";
	const string END_BOOL_NAME = "End_bool";

	const int HELP_TEXT_ID = 50605000;
	/// <summary>
	/// Help text ids are offsets from the base; for example, HelpTextId(2) gives 50605002.
	/// </summary>
	int HelpTextId(int ex_id) { return HELP_TEXT_ID + ex_id; }

	// リストの項目の中
	const string ITEM_TITLE = "Title";
	const string ITEM_PRIZE = "Prize";
	const string ITEM_ICON = "IconYard";
	const string ITEM_PRIZE_NAME = "PrizeName";
	const string ITEM_NEW = "New";
	const string ITEM_RECEIVED = "Received";

	private ReportMain reportMain;
	private ReportProgress reportProgress;

	public AnimatorPlayController uiRootAnimCtrl;

	public UIButton backButton;
	public UIButton homeButton;
	public UIButton reportButton;		// お知らせ
	public UIButton presentButton;		// プレゼント
	public UIButton deleteReadButton;	// 既読削除
	public UIButton lumpReceiveButton;	// 一括受け取り

	public ScrollViewItemControll reportScrollView;
	public ScrollViewItemControll presentScrollView;

	// 詳細
	public WindowController infoWindow;
	public UiLabelTextId infoTitleLabel;
	public UiLabelTextId infoBodyLabel;
	public GameObject infoPrizeObj;
	public GameObject infoIconYard;
	public UiLabelTextId infoPrizeLabel;
	public UIButton receiveButton;		// 受け取る

	public RewardWindowController2 rewardWindowCtrl2;
	public SystemWindowController systemWindow;
	public UiLabelScroll helpBar;

	// 選んだリストの項目
	[HideInInspector]
	public GameObject saveObj;

	// 表示中の種類
	private u_Prize.Cate nowCate = u_Prize.Cate.Report;

	// 通信中
	private bool isHttp = false;

	/// <summary>
	/// True while any animation, scroll transition, window or request is running. The handlers
	/// below check it so actions never overlap.
	/// </summary>
	public bool IsActive {
		get {
			if( uiRootAnimCtrl.IsActive ){ return true; }
			if( reportScrollView.IsActive ){ return true; }
			if( presentScrollView.IsActive ){ return true; }
			if( infoWindow.IsActive ){ return true; }
			if( rewardWindowCtrl2.IsOpen ){ return true; }
			if( systemWindow.IsActive ){ return true; }
			if( isHttp ){ return true; }
			return false;
		}
	}

	/// <summary>
	/// Present uses its own scroll view; any other category uses the report view.
	/// </summary>
	private ScrollViewItemControll nowScrollView {
		get {
			if( nowCate == u_Prize.Cate.Present ){
				return presentScrollView;
			}
			return reportScrollView;
		}
	}

	void Awake () {
		reportMain = GetComponent<ReportMain>();
		reportProgress = GetComponent<ReportProgress>();

		EventDelegate.Add( backButton.onClick			, reportMain.BackButtonClick );
		EventDelegate.Add( homeButton.onClick			, reportMain.HomeButtonClick );
		EventDelegate.Add( reportButton.onClick			, reportMain.ReportButtonClick );
		EventDelegate.Add( presentButton.onClick		, reportMain.PresentButtonClick );
		EventDelegate.Add( receiveButton.onClick		, reportMain.ReceiveGiftButton );
		EventDelegate.Add( deleteReadButton.onClick		, reportMain.DeleteReadButtonClick );
		EventDelegate.Add( lumpReceiveButton.onClick	, reportMain.LumpReceiveButtonClick );

		// アニメーションデフォルト状態
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, false );
	}

	void OnDestroy(){
		Debug.Log("Destroy");
	}

	/// <summary>
	/// お知らせ
	/// </summary>
	public void ChangeReportStep(){
		nowCate = u_Prize.Cate.Report;
		// Step 1 is the notices state in the animator; ChangePresentStep uses 2.
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 1 );
		helpBar.SetText( HelpTextId(1) );
		RequestList();
	}

	public void EndReportStep(){
		reportScrollView.ItemOut();
	}

	/// <summary>
	/// プレゼント
	/// </summary>
	public void ChangePresentStep(){
		nowCate = u_Prize.Cate.Present;
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 2 );
		helpBar.SetText( HelpTextId(2) );
		RequestList();
	}

	public void EndPresentStep(){
		presentScrollView.ItemOut();
	}

	// 表示中の種類のリストを取り直す
	void RequestList(){
		// Set before sending, so IsActive blocks input until the callback clears it.
		isHttp = true;
		KotodamaHttpAccessor.report_List( nowCate, OnFinishreport_List );
	}

	int OnFinishreport_List( HttpRecvData_report_List recvData ){
		// Cleared on failure too, so the screen does not stay locked; the old list stays shown.
		isHttp = false;
		if( recvData.r != HttpRecvDataBase.RCode.Succeed ){
			return 0;
		}
		// Stored under nowCate as it is when the reply arrives.
		reportProgress.SetPrizeList( nowCate, recvData.u_prizeShowArr );
		UpdateList();
		return 0;
	}

	// リストを作り直す
	void UpdateList(){
		// Any earlier selection is forgotten before the rows are rebuilt.
		saveObj = null;

		List<u_Prize> prize_list = reportProgress.GetPrizeList( nowCate );
		ScrollViewItemControll scroll_view = nowScrollView;

		// The name passed is the category name plus List, for example PresentList, and one row is
		// made per stored prize.
		scroll_view.CreateScrollViewItem( nowCate.ToString() + "List", prize_list.Count, SelectItemDelegate );

		List<GameObject> itemLst = scroll_view.ItemList;
		// Rows are matched to prizes by index, so ItemList must hold at least prize_list.Count
		// rows after creation.
		for( int i=0; i<prize_list.Count; i++ ){
			SetItem( itemLst[i], prize_list[i] );
		}

		scroll_view.ItemIn();

		// Bulk receive needs at least one receivable prize. Delete-read needs one entry that is
		// read and has nothing left to receive.
		lumpReceiveButton.isEnabled = reportProgress.NotReceivedIdList( nowCate ).Count > 0;
		deleteReadButton.isEnabled = reportProgress.IsAlreadyRead( nowCate );
	}

	// リストの項目の表示
	void SetItem( GameObject obj, u_Prize up ){
		SetPrizeText( obj.transform.FindChild(ITEM_TITLE).GetComponent<UiLabelTextId>(), up.titleText, up, 1 );

		GameObject prize_obj = obj.transform.FindChild(ITEM_PRIZE).gameObject;
		// The prize area shows only when the entry carries a reward, meaning kind is not 0.
		prize_obj.SetActive( ReportProgress.IsPrize(up) );
		if( ReportProgress.IsPrize(up) ){
			m_Prize mp = ReportProgress.Prize2MPrize(up);
			GameObject icon_yard = prize_obj.transform.FindChild(ITEM_ICON).gameObject;
			// Old icons are removed first so a reused row does not stack icons.
			icon_yard.DestroyChildren(true);
			KotodamaPrizeData.SetPrizeIcon( icon_yard, mp );
			KotodamaPrizeData.SetPrizeText( prize_obj.transform.FindChild(ITEM_PRIZE_NAME).GetComponent<UiLabelTextId>(), mp );
		}

		obj.transform.FindChild(ITEM_NEW).gameObject.SetActive( ReportProgress.IsNew(up) );
		obj.transform.FindChild(ITEM_RECEIVED).gameObject.SetActive( up.state == (int)u_Prize.State.Received );
	}

	// テキストがあればそれを、無ければテキストIDから
	void SetPrizeText( UiLabelTextId label, string text, u_Prize up, int text_no ){
		// Text sent by the server wins. Otherwise text_no picks the string of textId (1 title, 2
		// body), and the two parameters are substituted.
		if( !string.IsNullOrEmpty(text) ){
			label.SetLabelText( text );
			return;
		}
		label.SetText( up.textId, text_no );
		label.LabelReplaceP1( up.textPrm1 );
		label.LabelReplaceP2( up.textPrm2 );
	}

	// リストの項目を選んだ時　詳細を開く
	bool SelectItemDelegate( GameObject obj ){
		// Returning false rejects the selection while the screen is busy.
		if( IsActive ){
			return false;
		}

		// Kept in saveObj, which UpdateList clears when the rows are rebuilt.
		saveObj = obj;
		u_Prize up = SelectPrize( obj );

		infoWindow.Open();

		SetPrizeText( infoTitleLabel, up.titleText, up, 1 );
		SetPrizeText( infoBodyLabel, up.bodyText, up, 2 );

		infoPrizeObj.SetActive( ReportProgress.IsPrize(up) );
		if( ReportProgress.IsPrize(up) ){
			m_Prize mp = ReportProgress.Prize2MPrize(up);
			infoIconYard.DestroyChildren(true);
			KotodamaPrizeData.SetPrizeIcon( infoIconYard, mp );
			KotodamaPrizeData.SetPrizeText( infoPrizeLabel, mp );
		}

		// Enabled only for an entry whose reward is not yet received.
		receiveButton.isEnabled = ReportProgress.IsReceive(up);

		return true;
	}

	u_Prize SelectPrize( GameObject obj ){
		// The row's MagicNumber is the index into the current category's list, so it must follow
		// the order used in UpdateList.
		int idx = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
		return reportProgress.GetPrize( nowCate, idx );
	}

	/// <summary>
	/// 選んだものを受け取る
	/// </summary>
	public void ReceivedValue( GameObject obj ){
		if( obj == null ){
			return;
		}
		u_Prize up = SelectPrize( obj );
		// Entries already received or without a reward are ignored, and the window stays open.
		if( !ReportProgress.IsReceive(up) ){
			return;
		}

		infoWindow.Close();

		List<int> id_list = new List<int>();
		id_list.Add( up.id );
		Receive( id_list );
	}

	/// <summary>
	/// 表示中の種類をまとめて受け取る
	/// </summary>
	public void LumpReceive(){
		if( IsActive ){
			return;
		}

		List<int> id_list = reportProgress.NotReceivedIdList( nowCate );
		// Nothing is sent when no entry is receivable.
		if( id_list.Count == 0 ){
			return;
		}
		Receive( id_list );
	}

	void Receive( List<int> id_list ){
		isHttp = true;
		KotodamaHttpAccessor.report_Receive( nowCate, id_list, OnFinishreport_Receive );
	}

	int OnFinishreport_Receive( HttpRecvData_report_Receive recvData ){
		isHttp = false;
		if( recvData.r != HttpRecvDataBase.RCode.Succeed ){
			return 0;
		}

		// 受け取れなかったものがある
		if( recvData.notReceived ){
			systemWindow.SystemWindowOpen( HelpTextId(10) );
		}

		List<ShowPrize> list = new List<ShowPrize>();
		// Both reward arrays are optional; either may be null, and they are merged into one
		// display list.
		if( recvData.showPrizeArr != null )		{ list.AddRange( recvData.showPrizeArr ); }
		if( recvData.showPrizeCommon != null )	{ list.AddRange( recvData.showPrizeCommon ); }

		// With rewards, RequestList is handed to the reward window. With none, the list is fetched
		// straight away.
		if( list.Count > 0 ){
			rewardWindowCtrl2.Open();
			rewardWindowCtrl2.SetPrizeList( list, systemWindow, RequestList );
		}else{
			RequestList();
		}
		return 0;
	}

	/// <summary>
	/// 既読を削除
	/// </summary>
	public void DeleteAlreadyRead(){
		if( IsActive ){
			return;
		}

		// Nothing is sent unless some entry is read and has nothing left to receive.
		if( !reportProgress.IsAlreadyRead( nowCate ) ){
			return;
		}

		isHttp = true;
		KotodamaHttpAccessor.report_Delete( nowCate, OnFinishreport_Delete );
	}

	int OnFinishreport_Delete( HttpRecvData_report_Delete recvData ){
		isHttp = false;
		if( recvData.r != HttpRecvDataBase.RCode.Succeed ){
			return 0;
		}
		// The delete reply carries the remaining list, so it replaces the stored one without
		// another fetch.
		reportProgress.SetPrizeList( nowCate, recvData.u_prizeShowArr );
		UpdateList();
		return 0;
	}
}
