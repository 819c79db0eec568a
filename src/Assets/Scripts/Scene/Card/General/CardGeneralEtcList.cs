/*
 * Runs one card screen in three modes, picked by the mode passed to StartSceneChild: selling cards
 * for money, converting them to crystal, or levelling one card up. Each mode wires cvCtrl's choice
 * callbacks, clears the current choice and rebuilds the card list through ListRemake for the
 * program picked in the popup. The choice callbacks enable or disable the OK and Clear buttons. OK
 * opens a confirm window after deck-size and currency-cap checks, and confirming sends an HTTP
 * request whose finish handler reloads the user's cards and rebuilds the list. While a request is
 * in flight Update does nothing; otherwise it pushes the mode into the animator once and refreshes
 * the running totals whenever the choice count changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ionic.Zlib;
using System.Security.Cryptography;
using System.Linq;

using Brinotor;

public class CardGeneralEtcList : SceneChildControll
{
	/// <summary>
	/// ChangStep4 passes one of these three values. Any other value matches no case in the switches
	/// below, so StartSceneChild only disables the OK and Clear buttons.
	/// </summary>
	public const int MODE_CARD_SELL = 2;
	public const int MODE_CARD_CONVERT = 3;
	public const int MODE_CARD_LEVELUP = 4;

	/// <summary>
	/// Caps how many cards can be chosen for sell or convert. It is also the number of preview
	/// slots SellWindowOpen indexes, so sellWindowCardYard must hold at least this many entries.
	/// </summary>
	private const int SELL_CONVERT_MAX = 10;
	/// <summary>
	/// Animator integer parameter that Update sets to EtcMode.
	/// </summary>
	private const string MODE_INT = "Mode_int";

	int EtcMode;
	/// <summary>
	/// Set by StartSceneChild and cleared by Update once it has written the mode to the animator.
	/// </summary>
	bool EtcModeChange;

	public KotodamaSound.SeList SellWindowOkSE = KotodamaSound.SeList.FixOk;
	public KotodamaSound.SeList ChoiceAllClearSE = KotodamaSound.SeList.Cancel;

	public CardViewControll cvCtrl;
	public WindowController sellWindowCtrl;
	public SystemWindowController systemWindowCtrl;

	public GameObject CardYardPrefab;
	public List<GameObject> sellWindowCardYard;

	public UIButton ChoiceOkBtn;
	public UIButton ChoiceClearBtn;

	public UiLabelTextId ModeTitleLabel;
	public UiLabelTextId ExtraFilterOnOffLabel;
	public UiLabelTextId SellCostLabel;
	public UiLabelTextId SellCountLabel;
	public UiLabelTextId ConvertCostLabel;
	public UiLabelTextId ConvertCountLabel;
	public UiLabelTextId sellWindowTitleLabel;
	public UiLabelTextId sellWindowMessageLabel;
	public UiLabelTextId sellWindowIconLabel;
	public UiLabelTextId sellWindowCostLabel;
	public UiLabelTextId convertRateInfomationLabel;

	public GameObject SellIconObj;
	public GameObject CrystalIconObj;

	public UIButton SellWindowOkBtn;

	/// <summary>
	/// True from the moment a dispose or level-up request is sent until its finish callback runs,
	/// and Update returns early for as long as it is true.
	/// </summary>
	bool isSendHttp = false;

	/// <summary>
	/// Last choice count seen by Update, which recomputes the total labels only when
	/// cvCtrl.ChoiceNum differs from it. StartSceneChild writes 0 to those labels directly.
	/// </summary>
	int ChoiceCount;

	/// <summary>
	/// The order matters in every mode: the choice callbacks are set, then the choice is cleared,
	/// and only then is the list rebuilt. ListRemake repeats the cache restore, FirstCreate and
	/// favourite setup for each later rebuild.
	/// </summary>
	public void StartSceneChild(int mode)
	{
		base.StartSceneChild ();
		
		cvCtrl.ScrViewContrll.ExtraCache2Parent (cvCtrlCache);

		cvCtrl.FirstCreate ();

		EtcMode = mode;
		EtcModeChange = true;

		switch (EtcMode) {
		case MODE_CARD_SELL:
			cvCtrl.SetOnClickChoiceModeMoney (SELL_CONVERT_MAX, ChoiceAction);
			cvCtrl.SetOnPressInfomationMode ();
			cvCtrl.SetFavorite (favoritePrefab);

			// Sell and convert show cards with BusyMode All, while level-up uses None.
			cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;
			
			cvCtrl.ChoiceAllClear ();

			ListRemake ();

			ModeTitleLabel.SetTextId (58005001);
			ExtraFilterOnOffLabel.SetTextNo (3);

			SellCostLabel.LabelReplaceP1ReWrite (0);
			SellCountLabel.LabelReplaceP1ReWrite (0);

			convertRateInfomationLabel.gameObject.SetActive (false);

			break;
		case MODE_CARD_CONVERT:
			// Convert also passes ChoiceTouchAction, so touching a card fills the rate label for
			// that card's rarity.
			cvCtrl.SetOnClickChoiceModeCrystal (SELL_CONVERT_MAX, ChoiceAction, ChoiceTouchAction);
			cvCtrl.SetOnPressInfomationMode ();
			cvCtrl.SetFavorite (favoritePrefab);

			cvCtrl.BusyMode = CardYard.YardIconBusyMode.All;

			cvCtrl.ChoiceAllClear ();
			
			ListRemake ();
			
			ModeTitleLabel.SetTextId (58006001);
			ExtraFilterOnOffLabel.SetTextNo (3);

			ConvertCostLabel.LabelReplaceP1ReWrite (0);
			ConvertCountLabel.LabelReplaceP1ReWrite (0);

			convertRateInfomationLabel.gameObject.SetActive (true);

			convertRateInfomationLabel.SetLabelText (string.Empty);

			break;
		case MODE_CARD_LEVELUP:
			// Level-up uses the deck-style choice with no count cap, and LvUpChoiceAction reads
			// only the first chosen card.
			cvCtrl.SetOnClickChoiceModeDeck (LvUpChoiceAction, null);
			cvCtrl.SetOnPressInfomationMode ();
			cvCtrl.SetFavorite (favoritePrefab);
			
			cvCtrl.BusyMode = CardYard.YardIconBusyMode.None;
			
			cvCtrl.ChoiceAllClear ();
			
			ListRemake ();
			
			ModeTitleLabel.SetTextId (58007001);
			ExtraFilterOnOffLabel.SetTextNo (3);
			
			ConvertCostLabel.LabelReplaceP1ReWrite (0);
			ConvertCountLabel.LabelReplaceP1ReWrite (0);
			
			convertRateInfomationLabel.gameObject.SetActive (true);
			
			convertRateInfomationLabel.SetLabelText (string.Empty);
			break;
		
		}

		// Both buttons stay disabled until a choice callback reports a non-empty choice.
		ChoiceOkBtn.isEnabled = false;
		ChoiceClearBtn.isEnabled = false;
	}

	public override void EndSceneChild ()
	{
		base.EndSceneChild ();

		// Removes the favourite marker that StartSceneChild and ListRemake attach.
		cvCtrl.DeleteFavorite ();

	}

	/// <summary>
	/// Shows the conversion ratio as m:d for the touched card's rarity, using integer division by
	/// the master row's num. For example, if BaseCalcRate were 100 and num 25, m is 4 and d is 1.
	/// If num were 300, m truncates to 0 and is raised to 1, and d becomes 3. If no master row
	/// matches the rarity, both m and d stay 0.
	/// </summary>
	private void ChoiceTouchAction(CardYard cd_yard) {

		convertRateInfomationLabel.SetTextId (58006020);

		int rarity = (int)cd_yard.card.Rare;

		int m = 0;
		int d = 0;
		var msCry = KotodamaDataManager.getMst<m_SerifCrystalNum> ().Where (p => p.rarity == rarity).FirstOrDefault();

		if (msCry != null) {
			m = KotodamaCommon.BaseCalcRate/msCry.num;
			if (m < 1) {
				m = 1;
				d = msCry.num / KotodamaCommon.BaseCalcRate;
			}else{
				d = 1;
			}
			Debug.Log("ChoiceTouchAction:"+cd_yard.card.Rare+"/param2="+m+"/param3="+d+"msCry.num="+msCry.num);
		}

		convertRateInfomationLabel.LabelReplaceP1ReWrite (cd_yard.card.RarityName);
		convertRateInfomationLabel.LabelReplaceP2 (m);
		convertRateInfomationLabel.LabelReplaceP3 (d);
	}

	/// <summary>
	/// Shared by sell and convert. When the choice becomes empty it also blanks the rate label.
	/// </summary>
	private void ChoiceAction (List<Card> choice_card_list) {
		if (choice_card_list.Count > 0) {
			ChoiceOkBtn.isEnabled = true;
			ChoiceClearBtn.isEnabled = true;
		}else{
			ChoiceOkBtn.isEnabled = false;
			ChoiceClearBtn.isEnabled = false;

			convertRateInfomationLabel.SetLabelText (string.Empty);
		}
	}
	
	/// <summary>
	/// Shows the first chosen card's level, how many more cards the next level needs (the
	/// difference of the two total-card counts) and the crystal cost. If the player owns less
	/// crystal than the cost, OK is disabled while Clear stays enabled.
	/// </summary>
	private void LvUpChoiceAction (List<Card> choice_card_list) {
		
		if (choice_card_list.Count > 0) {
			ChoiceOkBtn.isEnabled = true;
			ChoiceClearBtn.isEnabled = true;
			
			Card card = choice_card_list[0];

			convertRateInfomationLabel.SetTextId(58007020);
			
			int nowLevel = card.NowLevel2Num;
			int next_num = card.NextLevel2TotalCardNum - card.NowLevel2TotalCardNum;
			int cost = card.LvUpCrystal;

			convertRateInfomationLabel.LabelReplaceP1ReWrite(nowLevel);
			convertRateInfomationLabel.LabelReplaceP2(next_num);
			
			ConvertCostLabel.LabelReplaceP1ReWrite(cost);

			if (KotodamaDataManager.crystal < cost){
				ChoiceOkBtn.isEnabled = false;
			}
		}else{
			ChoiceOkBtn.isEnabled = false;
			ChoiceClearBtn.isEnabled = false;
			
			convertRateInfomationLabel.SetLabelText (string.Empty);

			ConvertCostLabel.LabelReplaceP1ReWrite(0);
		}
	}

	/// <summary>
	/// Sell and convert share one confirm window, and level-up has its own.
	/// </summary>
	private void ChoiceOkDelegate() {
		switch (EtcMode) {
		case MODE_CARD_SELL:
			SellWindowOpen();
			break;
		case MODE_CARD_CONVERT:
			SellWindowOpen();
			break;
		case MODE_CARD_LEVELUP:
			LvUpWindowOpen();
			break;
		}
	}

	

	private void ChoiceClearDelegate () {
		cvCtrl.ChoiceAllClear ();
		KotodamaSound.PlaySE(ChoiceAllClearSE);
	}
	
	/// <summary>
	/// The checks run in a fixed order. An empty choice does nothing. Next comes the deck-size
	/// check: for example, with 12 cards owned and 3 chosen, 9 would remain, so the deck-minimum
	/// message shows if DECK_CARD_MIN exceeds 9. The preview slots are filled next, and the
	/// currency-cap check comes last. The window opens only if every check passes.
	/// </summary>
	private void SellWindowOpen() {

		List<Card> cardList = cvCtrl.ChoiceCardList;

		if (cardList.Count == 0) {
			return;
		}

		if (Deck.DECK_CARD_MIN > KotodamaCommon.myCardDeck.CardNum () - cardList.Count) {

			int textID = 50300220;
			// Convert shows its own variant of the deck-minimum message.
			if (EtcMode == CardGeneralEtcList.MODE_CARD_CONVERT) {
				textID = 50300230;
			}

			string title = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID, 1);
			string body = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID, 2);
			string bottom = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID, 3);

			systemWindowCtrl.SystemWindowOpen (title, body, bottom);
			return;
		}
		
		// All slots are emptied first so a shorter choice leaves no cards from an earlier opening.
		// Only the first cardList.Count slots get a new preview.
		for (int i=0; i<SELL_CONVERT_MAX; i++) {
			GameObjectExtensions.DestroyChildren(sellWindowCardYard[i],true);
			if (i < cardList.Count){
				CardYard cd_yard = CardYard.CardYardInit(CardYardPrefab, sellWindowCardYard[i], cardList[i],null,null, CardYard.YardIconBusyMode.All);
				cd_yard.YardIconAllOff();
			}
		}

		switch (EtcMode) {
		case MODE_CARD_SELL:

			int sellCost = cvCtrl.ChoiceCardList.Select (p => p.Price).Sum ();

			// Blocks only when the sum of Price plus current money strictly exceeds MAX_MONEY, so
			// reaching the cap exactly is allowed.
			if (sellCost + KotodamaDataManager.money > KotodamaCommon.MAX_MONEY) {

				int textID_limitOver = 50300221;

				string title_limitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_limitOver, 1);
				string body_limitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_limitOver, 2);
				string bottom_limitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_limitOver, 3);
				
				systemWindowCtrl.SystemWindowOpen (title_limitOver, body_limitOver, bottom_limitOver);
				return;			
			}

			sellWindowTitleLabel.SetTextId(58005001);
			sellWindowMessageLabel.SetTextId(58005014);

			// Text variant 1 is used for a single card and variant 2 for several.
			sellWindowMessageLabel.SetTextNo (cardList.Count == 1 ? 1 : 2);

			sellWindowIconLabel.SetTextId(58005013);
			sellWindowCostLabel.LabelReplaceP1ReWrite(sellCost);

			SellIconObj.SetActive(true);
			CrystalIconObj.SetActive(false);

			break;
		case MODE_CARD_CONVERT:

			int convertCost = cvCtrl.ChoiceCardList.Select (p => p.ToCrystal).Sum ();

			// Same rule for crystal: the total of ToCrystal plus current crystal may equal
			// MAX_CRYSTAL but not exceed it.
			if (convertCost + KotodamaDataManager.crystal > KotodamaCommon.MAX_CRYSTAL) {

				int textID_crystalLimitOver = 50300231;

				string title_crystalLimitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_crystalLimitOver, 1);
				string body_crystalLimitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_crystalLimitOver, 2);
				string bottom_crystalLimitOver = SingletonMonoBehaviour<AllCsvList>.instance.GetText (textID_crystalLimitOver, 3);
				
				systemWindowCtrl.SystemWindowOpen (title_crystalLimitOver, body_crystalLimitOver, bottom_crystalLimitOver);
				return;			
			}
			
			sellWindowTitleLabel.SetTextId(58006001);
			sellWindowMessageLabel.SetTextId(58006012);
			
			sellWindowMessageLabel.SetTextNo (cardList.Count == 1 ? 1 : 2);
			
			sellWindowIconLabel.SetTextId(50100003);
			sellWindowCostLabel.LabelReplaceP1ReWrite(convertCost);
			
			SellIconObj.SetActive(false);
			CrystalIconObj.SetActive(true);

			break;
		}

		sellWindowCtrl.OpenDouble ();
	}

	/// <summary>
	/// Closes the window and sends the chosen cards' ids with the dispose type for the mode.
	/// isSendHttp is raised before the request so Update pauses until OnFinishserif_dispose runs.
	/// </summary>
	private void SellWindowOkDelegate() {

		KotodamaSound.PlaySE(SellWindowOkSE);
		sellWindowCtrl.Close ();

		List<int> serifIdList = CardDeckSet.Card2IdList(cvCtrl.ChoiceCardList);

		isSendHttp = true;
		switch (EtcMode) {
		case MODE_CARD_SELL:

			KotodamaHttpAccessor.serif_Dispose(serifIdList, u_Serif.DisposeType.Money, OnFinishserif_dispose);

			break;
		case MODE_CARD_CONVERT:

			KotodamaHttpAccessor.serif_Dispose(serifIdList, u_Serif.DisposeType.Crystal, OnFinishserif_dispose);

			break;
		}

	}

	/// <summary>
	/// Clears the in-flight flag and reloads the player's card data through UserSet. It then
	/// rebuilds the list so disposed cards no longer appear.
	/// </summary>
	private int OnFinishserif_dispose(HttpRecvData_serif_Dispose recvData) {
		isSendHttp = false;
		Debug.Log ("売却終了");
		
		KotodamaCommon.myCardDeck.UserSet ();

		ListRemake ();

		return 0;
	}
	
	/// <summary>
	/// Needs exactly one chosen card. It builds a throwaway Card at Level + 1 only to preview the
	/// next score. The after-crystal value is the current crystal minus LvUpCrystal, for example
	/// 500 - 120 = 380.
	/// </summary>
	private void LvUpWindowOpen() {

		if (cvCtrl.ChoiceCardList.Count != 1) {
			return;
		}

		Card orgCard = cvCtrl.ChoiceCardList [0];
		Card levelupCard = new Card (orgCard.ModelCharaNo, orgCard.CardId, orgCard.Level + 1);

		levelUpWindowCardYard.Init (orgCard);
		beforeLevelLabel.SetLabelText (orgCard.Level.ToString ());
		afterLevelLavel.SetLabelText (levelupCard.Level.ToString ());
		beforeScoreLabel.SetLabelText (orgCard.Score.ToString ());
		afterScoreLavel.SetLabelText (levelupCard.Score.ToString ());
		beforeCrystalLabel.SetLabelText (KotodamaDataManager.crystal.ToString ());
		afterCrystalLavel.SetLabelText ((KotodamaDataManager.crystal - orgCard.LvUpCrystal).ToString());

		levelUpWindowCtrl.OpenDouble ();
	}

	private void LevelUpWindowOkDelegate() {
		KotodamaSound.PlaySE(SellWindowOkSE);
		levelUpWindowCtrl.Close ();
		
		// Only the first chosen card's id is sent.
		int cardId = cvCtrl.ChoiceCardList [0].CardId;

		isSendHttp = true;
		KotodamaHttpAccessor.serif_LevelUp(cardId, OnFinishserif_levelup);
		
	}
	

	
	/// <summary>
	/// Same finish pattern as the dispose handler: clear the flag, reload the user's cards, rebuild
	/// the list.
	/// </summary>
	private int OnFinishserif_levelup(HttpRecvData_serif_LevelUp recvData) {
		isSendHttp = false;
		Debug.Log ("LvUp");
		
		KotodamaCommon.myCardDeck.UserSet ();

		ListRemake ();

		return 0;
	}
	
	#region Update

	/// <summary>
	/// Nothing, not even UpdateSceneChild, runs while a request is in flight.
	/// </summary>
	void Update () {
		
		if(isSendHttp) {
			return;
		}
		
		UpdateSceneChild ();
		
		// The mode is written once, after scState has left None.
		if (EtcModeChange && scState != SceneChildControll.SceneChildState.None) {
			EtcModeChange = false;
			SetInteger (MODE_INT, EtcMode);
		}

		// Totals are recomputed only for sell and convert. The level-up cost label is kept by
		// LvUpChoiceAction.
		if (ChoiceCount != cvCtrl.ChoiceNum) {
			ChoiceCount = cvCtrl.ChoiceNum;

			switch (EtcMode) {
			case MODE_CARD_SELL:
				int sellCost = cvCtrl.ChoiceCardList.Select (p => p.Price).Sum ();
				SellCostLabel.LabelReplaceP1ReWrite (sellCost);
				SellCountLabel.LabelReplaceP1ReWrite (ChoiceCount);		
				break;
			case MODE_CARD_CONVERT:
				int convertCost = cvCtrl.ChoiceCardList.Select (p => p.ToCrystal).Sum ();
				ConvertCostLabel.LabelReplaceP1ReWrite (convertCost);	
				ConvertCountLabel.LabelReplaceP1ReWrite (ChoiceCount);		
				break;
			}
		}
	}

	#endregion

	#region Program

	public ScrollViewItemControll cvCtrlCache;
	
	/// <summary>
	/// Maps each popup item text to a program id and is built in Awake. ListRemake looks up the
	/// popup's current value here, so that value must be one of the keys.
	/// </summary>
	private Dictionary<string,int> popProgramDict = new Dictionary<string, int> ();
	public GameObject favoritePrefab;
	
	public UIButton programSelectLeftBtn;
	public UIButton programSelectRightBtn;
	public UIScrollablePopupList orderProgramPopup;
	
	private int ProgramTextId = 0;
	
	#endregion

	#region LevelUp

	public WindowController levelUpWindowCtrl;
	public UIButton levelUpWindowOkBtn;
	public CardYard levelUpWindowCardYard;
	public UiLabelTextId beforeLevelLabel;
	public UiLabelTextId afterLevelLavel;
	public UiLabelTextId beforeScoreLabel;
	public UiLabelTextId afterScoreLavel;
	public UiLabelTextId beforeCrystalLabel;
	public UiLabelTextId afterCrystalLavel;

	#endregion
		
	/// <summary>
	/// Removes this component when there is no player status. Otherwise it registers every button
	/// and popup handler. The popup items are the dictionary keys with the first one selected,
	/// which needs at least one entry.
	/// </summary>
	void Awake () {

		if (KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}

		InitSceneChildControll ();

		EventDelegate.Add (ChoiceOkBtn.onClick, ChoiceOkDelegate);
		EventDelegate.Add (ChoiceClearBtn.onClick, ChoiceClearDelegate);
		
		EventDelegate.Add (SellWindowOkBtn.onClick, SellWindowOkDelegate);
		
		#region Program
		EventDelegate.Add (programSelectLeftBtn.onClick,ProgramPageLeft);
		EventDelegate.Add (programSelectRightBtn.onClick,ProgramPageRight);

		EventDelegate.Add (levelUpWindowOkBtn.onClick, LevelUpWindowOkDelegate);
		
		popProgramDict = CardProgramListMaker.MakePgDict (false);
		orderProgramPopup.items = popProgramDict.Keys.ToList();
		orderProgramPopup.value = orderProgramPopup.items [0];
		
		EventDelegate.Add(orderProgramPopup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderProgramPopup.onChange, popLiseEvent2);
		
		#endregion
	}

	#region ProgramFunction
	private void popLiseEvent(){
		
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}
	
	/// <summary>
	/// Rebuilds only while the popup is open; the arrow handlers call ListRemake themselves.
	/// </summary>
	private void popLiseEvent2(){
		
		if (orderProgramPopup.isOpen) {
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
			
			ListRemake();
		} 
	}
	
	/// <summary>
	/// Steps to the previous program and wraps around: with 4 items, index 0 goes to 3.
	/// </summary>
	private void ProgramPageLeft(){
		
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		
		int idx = orderProgramPopup.items.IndexOf (orderProgramPopup.value);
		idx = idx - 1;
		if (idx < 0) {
			idx = orderProgramPopup.items.Count - 1;
		}
		orderProgramPopup.value = orderProgramPopup.items[idx];
		
		ListRemake ();
	}
	
	/// <summary>
	/// Steps to the next program and wraps around: with 4 items, index 3 goes to 0.
	/// </summary>
	private void ProgramPageRight(){
		
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		
		int idx = orderProgramPopup.items.IndexOf (orderProgramPopup.value);
		idx = idx + 1;
		if (idx > orderProgramPopup.items.Count -1) {
			idx = 0;
		}
		orderProgramPopup.value = orderProgramPopup.items[idx];
		
		ListRemake ();
	}
	
	/// <summary>
	/// Detaches the sort and filter hooks and turns the extra filter off, so the list shows the
	/// program's cards unfiltered. It then resets the view, reattaches the favourite marker and
	/// fills the list with the cards of the selected program.
	/// </summary>
	private void ListRemake(){
		
		cvCtrl.SortFilterScript = null;
		cvCtrl.SortFilterOpenBtn = null;
		cvCtrl.SortFilterOpenLabel = null;
		
		cvCtrl.extraFilterOnOff = null;		
		cvCtrl.extraFilter = CardSortFilterSetting.ExtraFilterMode.None;
		
		ProgramTextId = popProgramDict [orderProgramPopup.value];
		
		cvCtrl.ScrViewContrll.ExtraCache2Parent (cvCtrlCache);
		
		cvCtrl.FirstCreate ();
		cvCtrl.SetFavorite (favoritePrefab);
		
		List<Card> cards = KotodamaCommon.myCardDeck.ProgramCardList (ProgramTextId);		
		
		cvCtrl.NonFilterSortList (cards);	
		cvCtrl.ListUpdate ();

		Debug.Log ("prog_no="+ProgramTextId+"/"+orderProgramPopup.value);
	}
	#endregion
}
