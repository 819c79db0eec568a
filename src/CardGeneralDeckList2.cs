/*
 * Runs a deck-editing screen. The selected deck's cards are shown in cvCtrl and a pool of
 * candidate cards in CvFilter.changeCvCtrl, and taps on either list go to DeckCardSwap. That
 * method either shows skill info or swaps cards through KotodamaCommon.myCardDeck, either inside
 * the deck or between the deck and the pool. Deck paging, auto-building from the popup choices,
 * sorting and swapping all change the deck in myCardDeck first and then redraw it with the same
 * NonFilterSortList, ListUpdate, WaitStart sequence. Any change enters edit mode, and
 * DeckEditCancel leaves it. The fix button saves to the server when UserDeckCheck returns false,
 * and isSendHttp pauses Update until the reply callback clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using UniLinq;
using System.Collections.Generic;
using Brinotor;

public class CardGeneralDeckList2 : SceneChildControll {

	public UIButton	cardStatusChangeBtn;
	public UIButton	deckAutoBtn;
	public UIButton	deckEditBtn;
	public UIButton	deckFixBtn;
	public UIButton	deckLeftBtn;
	public UIButton	deckRightBtn;

	// 確認用のシステムウィンドウ
	public SystemWindowController systemWindowCtrl;

	// デッキ選択番号
	public int selectDeckNo;
	
	public WindowController	windowCtrl;
	
	public UIButtonOnOff	deckDirectionOnOff;
	
	public UIPopupList	order1Popup;
	public UIPopupList	order2Popup;
	public UIPopupList	order3Popup;


	public UIButton	deckAutoFixBtn;

	public UIPopupList	orderCostPopup1;
	public UIPopupList	orderCostPopup2;

	public UIScrollablePopupList	orderProgramPopup;

	public UIButton	SortOpenBtn;
	public CardSortDeckWindow	SortDeckWindow;

	/// <summary>
	/// Holds the return value of SaveServerAllDeck. While it is true, Update skips all per-frame
	/// work, lock icon syncing included, until OnFinishserif_deck2 resets it.
	/// </summary>
	public bool	isSendHttp;

	//UI関連
	public CardViewControll	cvCtrl;
	public CardGeneralDeckItem	deckItem;

//  ソートーフィルター設定
	public CardGeneralDeckList2Filter	CvFilter;
	/// <summary>
	/// Maps each cost popup label to a cost. The first key is a text-table label mapped to 0,
	/// followed by one key per distinct card cost in ascending order.
	/// </summary>
	Dictionary<string, int> popCostDict = new Dictionary<string, int>();
	Dictionary<string, int> popProgramDict = new Dictionary<string, int>();
	/// <summary>
	/// DeckAuto casts the position of the chosen entry straight to CharaType. Index 0, the
	/// text-table label, gives value 0, and the eight type names sit at 1 through 8, so this order
	/// has to match the enum values they should select.
	/// </summary>
	List<string> popListString = new List<string>();
	
	//排出3パネル時の警告表示
	public GameObject NoCardWarningObj;
	public UiLabelTextId warningTextLabel;
	public UIButtonOnOff warningSwitch;
	public GameObject tutorialGuideObj;
	
	const string FIX_BTN_MOVE_BOOL = "BtnMove_bool";
	const string SKILL_PANEL_BOOL = "SkillPanel_bool";
	const string LOCK_HIDE_BOOL = "LockHide_bool";
	const string CHANGE_CARD_BOOL = "ChangeCard_bool";
	const string WARNING_BOOL = "WarningPanel_bool";
	const string LEFT_MOVE_TRG = "LeftMove_trg";
	const string RIGHT_MOVE_TRG = "RightMove_trg";

	public List<UIButtonOnOff> lockBtnList = new List<UIButtonOnOff>();
	//編集状態モード
	public bool EditMode  { get; private set; }
	/// <summary>
	/// Setting this to true makes the next Update reset the scroll view position once and clear the
	/// flag again.
	/// </summary>
	public bool r_p;

	/// <summary>
	/// Starts at the enum's default value, and CardStatusChangeDelegate cycles it Normal,
	/// ScoreCost, Level, Normal.
	/// </summary>
	CardPrefab2.ScoreMode	cp2_mode;

#region Awake Start Update

	void Awake() {

		// Without player status the component destroys itself before it wires any listener or
		// builds any list.
		if (KotodamaCommon.myStatus == null) {
			Destroy (this);
			return;
		}
		InitSceneChildControll ();
		CvFilter.InitFilter(ChangeListUpdate);

		// Editing begins on whichever deck myCardDeck currently marks as active.
		selectDeckNo = KotodamaCommon.myCardDeck.NowDeckIdx;

		InitDeck (selectDeckNo);

		EventDelegate.Add(cardStatusChangeBtn.onClick, CardStatusChangeDelegate);
		EventDelegate.Add(deckAutoBtn.onClick, DeckAutoDelegate);
		EventDelegate.Add(deckEditBtn.onClick, DeckEditMode);
		EventDelegate.Add(deckFixBtn.onClick, DeckFixDelegate);
		EventDelegate.Add(deckLeftBtn.onClick, DeckLeftDelegate);
		EventDelegate.Add(deckRightBtn.onClick, DeckRightDelegate);
		EventDelegate.Add(deckAutoFixBtn.onClick, DeckAuto);
		EventDelegate.Add(SortOpenBtn.onClick, DeckSortDelegate);
		SortDeckWindow.SetOkAction(DeckSortFix);
		
		popListString.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50200022, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Happy, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Angry, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Sorry, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Funny, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Love, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Hate, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Desire, 1));
		popListString.Add(Card.GetTypeText((int)Brinotor.CharaType.Brave, 1));

		// All three type popups share one list instance, so changing popListString later would
		// change all three.
		order1Popup.items 	= popListString;
		order2Popup.items 	= popListString;
		order3Popup.items 	= popListString;
		
		EventDelegate.Add(order1Popup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(order2Popup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(order3Popup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(order1Popup.onChange, popLiseEvent2);
		EventDelegate.Add(order2Popup.onChange, popLiseEvent2);
		EventDelegate.Add(order3Popup.onChange, popLiseEvent2);
		
		// Builds the cost choices from every card in all decks: group by cost, keep one card per
		// group, then sort by cost. Costs 3, 1, 3, 2 give the keys label, "1", "2", "3". Grouping
		// leaves one entry per cost for the Add calls below.
		var tmpdcl 			= KotodamaCommon.myCardDeck.AllDeckCardList().GroupBy(p => p.Cost);
		List<Card> tmpCl 	= new List<Card>();
		{
			foreach(var data in tmpdcl)
			{
				tmpCl.Add(data.FirstOrDefault());
			}
		}
		tmpCl = tmpCl.OrderBy(p => p.Cost).ToList();

		popCostDict.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50200022, 1), 0);
		foreach(Card cardData in tmpCl)
		{
			popCostDict.Add(cardData.Cost.ToString(), cardData.Cost);
		}
		orderCostPopup1.items	= popCostDict.Keys.ToList();
		orderCostPopup2.items	= popCostDict.Keys.ToList();

		EventDelegate.Add(orderCostPopup1.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderCostPopup2.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderCostPopup1.onChange, popLiseEvent2);
		EventDelegate.Add(orderCostPopup2.onChange, popLiseEvent2);
		
		popProgramDict 			= CardProgramListMaker.MakePgDict(true);
		orderProgramPopup.items	= popProgramDict.Keys.ToList();
		
		EventDelegate.Add(orderProgramPopup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderProgramPopup.onChange, popLiseEvent2);
		
		deckEditBtn.isEnabled = true;

		int button_idx=0;


		// Each lock button gets its position as an index, and LockOnOff later uses that index into
		// the current deck's card list.
		foreach(var btn in lockBtnList)
		{
			btn.SetActionIndex(button_idx, LockOnOff);
			++button_idx;
		} 
		warningSwitch.SwitchOffActive();

	}

	void popLiseEvent() {
		KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
	}

	void popLiseEvent2() {
		// The select sound plays only if at least one of the six popups is open, so value changes
		// made while all of them are closed stay silent.
		if (!order1Popup.isOpen && !order2Popup.isOpen && !order3Popup.isOpen && !orderCostPopup1.isOpen && !orderCostPopup2.isOpen && !orderProgramPopup.isOpen) {
			return;
		}
		KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
	}

	void Update() {
		if (this.isSendHttp) {
			return;
		}

		UpdateSceneChild ();
		LockIconUpdate();
		if (r_p) { r_p = false; cvCtrl.ScrViewContrll.ResetPosition(); }
	}

#endregion

#region Action

	/// <summary>
	/// Each press moves to the next display mode. The new mode is then pushed to the deck item,
	/// both list controllers and every card prefab in both lists, and each prefab is turned face
	/// up.
	/// </summary>
	void CardStatusChangeDelegate() {
		if (cp2_mode == CardPrefab2.ScoreMode.Normal)					cp2_mode = CardPrefab2.ScoreMode.ScoreCost;
		else if (cp2_mode == CardPrefab2.ScoreMode.ScoreCost)	cp2_mode = CardPrefab2.ScoreMode.Level;
		else if (cp2_mode == CardPrefab2.ScoreMode.Level)			cp2_mode = CardPrefab2.ScoreMode.Normal;
		
		deckItem.SetDispMode(cp2_mode);
		cvCtrl.SetScoreMode(cp2_mode);
		foreach(var card_yard in cvCtrl.cardYardList)
		{
			card_yard.cardPrefab2.SetScoreMode(cp2_mode);
			card_yard.cardPrefab2.Front();
		}
		
		CvFilter.changeCvCtrl.SetScoreMode(cp2_mode);
		foreach(var card_yard in CvFilter.changeCvCtrl.cardYardList)
		{
			card_yard.cardPrefab2.SetScoreMode(cp2_mode);
			card_yard.cardPrefab2.Front();
		}
	}

	/// <summary>
	/// Runs DeckChangeCheck before the base start, then reloads the active deck into the list and
	/// clears any selection left from earlier.
	/// </summary>
	public override void StartSceneChild() {
		DeckChangeCheck();
		base.StartSceneChild ();
		Debug.Log ("StartSceneChild:" );
		cvCtrl.NonFilterSortList (KotodamaCommon.myCardDeck.NowDeckCardList ());
		cvCtrl.ListUpdate ();
		cvCtrl.ChoiceAllClear ();
		StartCoroutine(WaitStart ());
		deckItem.UpdateDeckStatus();
	}

	/// <summary>
	/// Waits at least one frame, then waits until the list controller reports its list is built,
	/// and only then resets the scroll position. Resetting earlier would position a list that is
	/// not finished yet.
	/// </summary>
	IEnumerator WaitStart() {
		yield return 0;
		while(!cvCtrl.IsListCreateEnd) {
			yield return 0;
		}
		cvCtrl.ScrViewContrll.ResetPosition ();
	}

	public override void EndSceneChild() {
		base.EndSceneChild ();
		// On leaving the screen, the deck being viewed becomes the active deck and its lock list
		// is checked and saved.
		KotodamaCommon.myCardDeck.ChangeDeckIdx (selectDeckNo);
		KotodamaCommon.myCardDeck.CheckAndSaveDeckLockList(selectDeckNo);
	}

	public void InitDeck(int select_no) {

		deckItem.SetDeck (select_no);
		Debug.Log ("InitDeckCardList:" + select_no);

		if( TutorialSystem.TutorialFlag){
			cvCtrl.TutorialFirstCardSelectMode("1150_FirstCard");
			CvFilter.changeCvCtrl.TutorialFirstCardSelectMode("1151_FirstCard");
		}

		// Both list controllers are marked NoRecreateList before the new card list is assigned and
		// ListUpdate runs.
		cvCtrl.ScrViewContrll.NoRecreateList = true;
		CvFilter.changeCvCtrl.ScrViewContrlLR.NoRecreateList = true;
		cvCtrl.NonFilterSortList (KotodamaCommon.myCardDeck.SelectDeckCardList (select_no));
		cvCtrl.extraFilter = CardSortFilterSetting.ExtraFilterMode.None;
		cvCtrl.BusyMode = CardYard.YardIconBusyMode.None;
		cvCtrl.ListUpdate ();
		StartCoroutine(WaitStart ());
		// Both the deck list and the pool list send clicks to DeckCardSwap, which works out from
		// deck membership which card is being replaced.
		cvCtrl.SetOnClickChoiceModeDeck2 (DeckCardSwap);
		
		CvFilter.changeCvCtrl.BusyMode = CardYard.YardIconBusyMode.None;
		CvFilter.changeCvCtrl.SetOnClickChoiceModeDeck2 (DeckCardSwap);
	}
	
	void DeckAuto() {
		
		Brinotor.CharaType order1 			= CharaType.None;
		Brinotor.CharaType order2 			= CharaType.None;
		Brinotor.CharaType order3 			= CharaType.None;
		// Either cost popup may hold the larger value, so min and max are computed from the pair.
		// Picking 5 and 2 gives min 2 and max 5, and the label entry counts as 0.
		int order1_cost	=	popCostDict[orderCostPopup1.value];
		int order2_cost	=	popCostDict[orderCostPopup2.value];
		int min_cost	=	(order1_cost > order2_cost) ? order2_cost : order1_cost;
		int max_cost	=	(order1_cost > order2_cost) ? order1_cost : order2_cost;
		
		int order_pg	  =	popProgramDict[orderProgramPopup.value];	

		int idx = 0;
		// Compares each popup value with every entry. A popup whose value matches no entry keeps
		// CharaType.None.
		foreach(var str in popListString) {
			
			if (str.CompareTo(order1Popup.value) == 0) {
				order1 	= (Brinotor.CharaType)idx;
			}
			if (str.CompareTo(order2Popup.value) == 0) {
				order2 	= (Brinotor.CharaType)idx;
			}
			if (str.CompareTo(order3Popup.value) == 0) {
				order3 	= (Brinotor.CharaType)idx;
			}
			++idx;
		}

		KotodamaCommon.myCardDeck.ChangeDeckIdx (selectDeckNo);
		// With the direction toggle on the deck is built for Score, otherwise for Balance, using
		// the same types, cost range and program value.
		if ( deckDirectionOnOff.IsOnActive) {
			KotodamaCommon.myCardDeck.AutoMakeDeckType3(selectDeckNo, Deck.DeckDirection.Score, order1, order2, order3, min_cost, max_cost, order_pg);
		}else {
			KotodamaCommon.myCardDeck.AutoMakeDeckType3(selectDeckNo, Deck.DeckDirection.Balance, order1, order2, order3, min_cost, max_cost, order_pg);
		}
		cvCtrl.NonFilterSortList (KotodamaCommon.myCardDeck.SelectDeckCardList(selectDeckNo));
		cvCtrl.ListUpdate ();
		deckItem.UpdateDeckStatus ();
		StartCoroutine (WaitStart ());

		KotodamaSound.PlaySE (KotodamaSound.SeList.Ok);

		// After the build the auto window closes, edit mode starts, and the pool list is rebuilt
		// so it reflects the new deck.
		windowCtrl.Close ();

		DeckEditMode ();
		CvFilter.MakeList ();
	}

	public void DeckAutoDelegate() {

		windowCtrl.Open ();
	}

	/// <summary>
	/// FIX_BTN_MOVE_BOOL is set to the negation of UserDeckCheck, so it is true whenever that check
	/// returns false.
	/// </summary>
	void DeckChangeCheck() {

		bool flag = !KotodamaCommon.myCardDeck.UserDeckCheck ();
		Debug.Log ("DeckChangeCheck" + flag);
		SetBoolNoCheck (FIX_BTN_MOVE_BOOL, flag);
	}

	/// <summary>
	/// DeckChangeCheck runs on every call. The animator flag, EditMode and the pool rebuild happen
	/// only on the first call until the next cancel.
	/// </summary>
	public void DeckEditMode() {

		DeckChangeCheck ();

		if( EditMode ) return;
		SetBool (CHANGE_CARD_BOOL, true);
		EditMode = true;
		CvFilter.MakeList();
		if( TutorialSystem.TutorialFlag ){
		 	tutorialGuideObj.SetActive(true);
		}

	}
	
	/// <summary>
	/// Callback from CvFilter with the candidate count and a maximum. With 0 candidates the no-card
	/// object shows and the warning panel is off. With 12 candidates against a maximum of 10, the
	/// panel turns on and the label shows 12 and 10. Up to the maximum, only the panel is turned
	/// off.
	/// </summary>
	void ChangeListUpdate(int cd_num, int max_num){
		if (cd_num == 0) {
			NoCardWarningObj.SetActive(true);	
			SetBoolNoCheck (WARNING_BOOL, false);
		} else {
			NoCardWarningObj.SetActive(false);	
			if (cd_num > max_num) {
				SetBoolNoCheck (WARNING_BOOL, true);	
				warningSwitch.SwitchOnActive ();
				warningTextLabel.LabelReplaceP1ReWrite (cd_num);
				warningTextLabel.LabelReplaceP2 (max_num );
			} else{
				SetBoolNoCheck (WARNING_BOOL, false);
			} 
		}
	}

	public void DeckSelectMode() {

		DeckEditCancel (1);
	}
	
	/// <summary>
	/// A prm of 0 does nothing. Any other value calls UserDeckSet, leaves edit mode, reloads the
	/// selected deck and saves its lock list.
	/// </summary>
	public void DeckEditCancel(int prm) {
		if (prm == 0) {
			return;
		}

		KotodamaCommon.myCardDeck.UserDeckSet ();
		SetBool (CHANGE_CARD_BOOL, false);
		EditMode = false;
		InitDeck (selectDeckNo);
		DeckChangeCheck ();
		KotodamaCommon.myCardDeck.CheckAndSaveDeckLockList(selectDeckNo);
	}

	public void DeckFixDelegate() {

		KotodamaSound.PlaySE (KotodamaSound.SeList.Ok);
		KotodamaCommon.myCardDeck.ChangeDeckIdx (selectDeckNo);
		TutorialSystem.TutorialStepUpdateCheck(GameScene.card_general);
		// The server save runs only when UserDeckCheck returns false. Otherwise the screen goes
		// straight back to deck selection without a request.
		if (!KotodamaCommon.myCardDeck.UserDeckCheck ()) {
			isSendHttp = KotodamaCommon.myCardDeck.SaveServerAllDeck (OnFinishserif_deck2);
		}
		else {
			DeckSelectMode ();
		}
	}

	/// <summary>
	/// Server reply handler: it clears isSendHttp so Update resumes and leaves edit mode. During
	/// the tutorial it marks the first card of the active deck as favorite. It returns 0 in every
	/// case.
	/// </summary>
	private int OnFinishserif_deck2( HttpRecvData_serif_Deck recvData){

		isSendHttp = false;
		Debug.Log ("デッキ作成送信終了");
		DeckSelectMode();
		
		if( TutorialSystem.TutorialFlag ){
			Card fav  = KotodamaCommon.myCardDeck.NowDeck.CardList[0];
			KotodamaCommon.myCardDeck.SetFavorite(fav.CardId);
		}
		return 0;
	}

	void DeckLeftDelegate() {
		SetTriggerNoCheck (RIGHT_MOVE_TRG);
		// Adding USER_DECK_MAX minus 1 instead of subtracting 1 keeps the value non-negative
		// before the modulo. If the maximum is 5, deck 0 moves to deck 4.
		selectDeckNo = (selectDeckNo + CardDeckSet.USER_DECK_MAX - 1) % CardDeckSet.USER_DECK_MAX;
		KotodamaCommon.myCardDeck.ChangeDeckIdx (selectDeckNo);
		KotodamaCommon.myCardDeck.CheckAndSaveDeckLockList(selectDeckNo);
		InitDeck (selectDeckNo);
	}

	void DeckRightDelegate() {
		SetTriggerNoCheck (LEFT_MOVE_TRG);
		// Wraps forward, so with a maximum of 5, deck 4 moves to deck 0.
		selectDeckNo = (selectDeckNo + 1) % CardDeckSet.USER_DECK_MAX;
		KotodamaCommon.myCardDeck.ChangeDeckIdx (selectDeckNo);
		KotodamaCommon.myCardDeck.CheckAndSaveDeckLockList(selectDeckNo);
		InitDeck (selectDeckNo);
	}

	// -------------------- ここからスキル ---------------------------

	Card skill_cd;
	/// <summary>
	/// The select sound plays only when a non-null card differs from the one already shown. Passing
	/// true needs a non-null card, because its skill name and text are read.
	/// </summary>
	void SkillInfoDisp(bool flag, Card cd = null) {
		if (this.skill_cd != cd && cd != null) {
			KotodamaSound.PlaySE (KotodamaSound.SeList.Select);
		}
		if (flag) {
			deckItem.skillName.SetLabelText(cd.SkillName);
			deckItem.skillInfo.SetLabelText(cd.SkillText);
			SetBool( SKILL_PANEL_BOOL, true );
			SetBool( LOCK_HIDE_BOOL, true );
			this.skill_cd = cd;
		}else{
			deckItem.skillName.SetLabelText(string.Empty);
			deckItem.skillInfo.SetLabelText(string.Empty);
			SetBool( SKILL_PANEL_BOOL, false );
			SetBool( LOCK_HIDE_BOOL, false );
			this.skill_cd = null;
		}
		
	}

	public void DeckCardSwap(CardYard base_yard, CardYard tgt_yard, bool set_flag) {
		// Taps are ignored until the deck list has finished building.
		if(!cvCtrl.IsListCreateEnd) {	return; }
		// A tap without set_flag only shows skill info, preferring the target card, then the base
		// card, and otherwise hides the panel.
		if(!set_flag) {
			if(tgt_yard != null) {
				SkillInfoDisp(true, tgt_yard.card);
			}else if( base_yard != null){
				SkillInfoDisp(true, base_yard.card);
			}else{
				SkillInfoDisp(false);
			}
			return;
		}else{
			// If both cards are in the deck, their positions swap. If only one is, that card
			// leaves the deck for the other one and its lock is cleared. If neither is, nothing
			// changes, but the list is still redrawn below.
			if(KotodamaCommon.myCardDeck.NowDeckCardCheck(base_yard.card.CardId) ) {
				if(KotodamaCommon.myCardDeck.NowDeckCardCheck(tgt_yard.card.CardId)) {
					KotodamaCommon.myCardDeck.DeckPosSwap(base_yard.card, tgt_yard.card);
					cvCtrl.ChangeCard(base_yard.card, tgt_yard.card);
					DeckEditMode ();
				}else{
					KotodamaCommon.myCardDeck.DeckMakeChangeCard = base_yard.card;
					KotodamaCommon.myCardDeck.DeckMakeSwap(tgt_yard.card);
					CvFilter.changeCvCtrl.ChangeCard (base_yard.card, tgt_yard.card);
					KotodamaCommon.myCardDeck.SetDeckLockCard(selectDeckNo,base_yard.card.CardId,false);
				if( TutorialSystem.TutorialFlag ){
 						TutorialSystem.SubStepAdd("1150_FirstCard");
 						tutorialGuideObj.SetActive(false);
				}
				}
			}else if(KotodamaCommon.myCardDeck.NowDeckCardCheck(tgt_yard.card.CardId) ) {
				KotodamaCommon.myCardDeck.DeckMakeChangeCard = tgt_yard.card;
				KotodamaCommon.myCardDeck.DeckMakeSwap(base_yard.card);
				CvFilter.changeCvCtrl.ChangeCard (tgt_yard.card,  base_yard.card );
				KotodamaCommon.myCardDeck.SetDeckLockCard(selectDeckNo,tgt_yard.card.CardId,false);
				if( TutorialSystem.TutorialFlag ){
					TutorialSystem.SubStepAdd("1151_FirstCard");
					tutorialGuideObj.SetActive(false);
				}
			}
		}
		
		// Every swap path ends here: the deck list is redrawn, the status and change flag are
		// refreshed, and the skill panel is hidden.
		cvCtrl.NonFilterSortList (KotodamaCommon.myCardDeck.SelectDeckCardList(selectDeckNo));
		cvCtrl.ListUpdate ();
		StartCoroutine(WaitStart ());
		deckItem.UpdateDeckStatus();
		DeckChangeCheck();

		SkillInfoDisp(false);
	}
#endregion

	void DeckSortDelegate() {
		
		SortDeckWindow.Open();
	}
	
	/// <summary>
	/// Callback from the sort window. It reorders the selected deck in myCardDeck by the chosen
	/// mode and order, redraws the list, then closes the window and enters edit mode.
	/// </summary>
	void DeckSortFix( CardSortFilterSetting.SortMode s_mode, CardSortFilterSetting.SortOrder s_order ) {
		
		Debug.Log("s_mode="+s_mode+"/s_order="+s_order);
		KotodamaCommon.myCardDeck.SortMakeDeck(selectDeckNo, s_mode, s_order);
		cvCtrl.NonFilterSortList (KotodamaCommon.myCardDeck.SelectDeckCardList(selectDeckNo));
		cvCtrl.ListUpdate ();
		deckItem.UpdateDeckStatus ();
		StartCoroutine (WaitStart ());
		
		KotodamaSound.PlaySE (KotodamaSound.SeList.Ok);
		
		SortDeckWindow.Close();

		DeckEditMode ();
	}

	//ロックアイコンを操作する
	void LockOnOff(int cd_idx, bool flag){
		// cd_idx is the lock button's position and indexes the active deck's card list, so buttons
		// and cards have to line up one-to-one.
		var card = KotodamaCommon.myCardDeck.NowDeckCardList()[cd_idx];
		KotodamaCommon.myCardDeck.SetDeckLockCard(selectDeckNo,card.CardId, flag);
	}

	//ロックアイコンの表示更新
	void LockIconUpdate(){
		// Runs every frame. It walks the displayed cards by position and flips the lock button at
		// the same index only when its state differs from the deck's lock list. lockBtnList needs
		// at least as many entries as cvCtrl.cardYardList.
		var lockCardIdList = KotodamaCommon.myCardDeck.GetDeckLockCardList(selectDeckNo);
		int idx=0;
		foreach(var yard in cvCtrl.cardYardList){
			if(lockCardIdList.Contains(yard.card.CardId)){
				if( !lockBtnList[idx].IsOnActive){ lockBtnList[idx].ChangeActive(true); }
			}else{
				if( lockBtnList[idx].IsOnActive ){ lockBtnList[idx].ChangeActive(false);}
			}
			idx++;
		}
	}
}
