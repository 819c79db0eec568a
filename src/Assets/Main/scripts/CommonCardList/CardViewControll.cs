/*
 * Shows cards as slots in one of two scroll view controllers and handles tapping them to pick
 * cards. ListUpdate only raises a flag. Update later runs ListCreate, which takes the card list
 * from the sort/filter component when one is set. ListCreate skips the rebuild when the shown ids
 * are unchanged; otherwise it creates rows and starts the lc coroutine, which binds one card per
 * slot over several frames. The SetOnClickChoiceMode methods set the handler, limit and score mode
 * that BaseOnClickAction applies to choiceList, and FavoriteUpdate attaches a marker to the
 * favorite card's slot each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Brinotor;

public class CardViewControll : MonoBehaviour 
{
	/// <summary>
	/// When this is assigned it is used instead of ScrViewContrll; see IsScrLR.
	/// </summary>
	public ScrollViewItemControl_LR ScrViewContrlLR;
	public ScrollViewItemControll ScrViewContrll;
	/// <summary>
	/// Cards to show. ListCreate overwrites this with the sort/filter list whenever
	/// SortFilterScript is set, so NonFilterSortList only matters without it.
	/// </summary>
	List<Card> cdList;
	UIScrollView ExtraScrView;
	/// <summary>
	/// Loads the sort/filter setting only if LoadSettingFile has not already run (isLoadCsf), using
	/// the current SaveSettingFileName and extraFilter.
	/// </summary>
	void Awake()
	{
		Debug.Log ("Awake-----------------------------------------------------------------------------------+");
		if ((SortFilterScript != null) && !isLoadCsf)
			LoadSettingFile (SaveSettingFileName, extraFilter);
		if (SortFilterOpenBtn != null) {
			EventDelegate.Add (SortFilterOpenBtn.onClick,
				SortFilterScript.Open);
		}
        if (extraFilterOnOff != null) {
			// The toggle starts in the state stored in the setting and calls
			// extraFilterOnOffAction when flipped.
			extraFilterOnOff.SetAction(extraFilterOnOffAction,SortFilterScript.csfSetting.IsExtraFilter(extraFilter));
		}
	}

	[HideInInspector]
	public string ScrollViewDictName = string.Empty;
	bool IsScrLR { get { return (ScrViewContrlLR == null) ? false : true; } }


	/// <summary>
	/// Only stores the list; nothing is shown until ListUpdate is called.
	/// </summary>
	public void NonFilterSortList(List<Card> cd_list)
	{
		cdList = cd_list;
	}

	/// <summary>
	/// Passed to every slot bound by lc after this call, not to slots already bound.
	/// </summary>
	public void ExtraScrollView(UIScrollView ex_scr_view)
	{
		ExtraScrView = ex_scr_view;
	}
	

	public CardSortFilter SortFilterScript;
	string SaveSettingFileName = string.Empty;
	public CardSortFilterSetting.ExtraFilterMode extraFilter = CardSortFilterSetting.ExtraFilterMode.NowDeck;
	public UIButton SortFilterOpenBtn;
	public UiLabelTextId SortFilterOpenLabel;
	public UIButtonOnOff extraFilterOnOff;

    public UiLabelTextId CardNumLabel;

	/// <summary>
	/// Once true, ListCreate skips rebuilding when the ids match dispList; FirstCreate clears it to
	/// force the next rebuild.
	/// </summary>
	bool FirstCreateFlag=false;
	List<Card> dispList = new List<Card>();//ソート中のカード用
	/// <summary>
	/// Slots bound so far by lc, in card order; cleared at each rebuild.
	/// </summary>
	public List<CardYard> cardYardList = new List<CardYard>();

	public void FirstCreate()
	{
		FirstCreateFlag = false;
	}

	bool ListMakeFlag { get; set; }
	public void ListUpdate() { ListUpdate(ListUpdateAction); }
	/// <summary>
	/// The action replaces the stored one and runs after ListCreate; the parameterless overload
	/// reuses the last stored action.
	/// </summary>
	public void ListUpdate(System.Action list_update_action)
	{
		ListMakeFlag = true;
		ListUpdateAction = list_update_action;
	}
	protected System.Action ListUpdateAction = null;
	/// <summary>
	/// True only for a non-empty list with the same ids in the same order as dispList. For example,
	/// shown [3,5] against new [5,3] gives false, and an empty list always gives false, so it
	/// always rebuilds.
	/// </summary>
	bool ListUpdateCheck(List<Card> new_list)
	{
		if (new_list.Count == 0)
			return false;
		if (dispList.Count != new_list.Count)
			return false;
		for (int i = 0; i < new_list.Count; i++) {
			if (new_list [i].CardId != dispList [i].CardId)
				return false;
		}
		return true;
	}

	bool lc_start = false;
	bool isLoadCsf = false;
	/// <summary>
	/// Binds cards to the slots of the rows that ListCreate just created, one row per frame.
	/// </summary>
	IEnumerator lc()
	{
		lc_start = true;
		List<GameObject> cd_general_list = (!IsScrLR) ? ScrViewContrll.ItemList : ScrViewContrlLR.ItemList;
		int idx = 0;
		int loop = cd_general_list.Count;
		dispList.Clear ();
		// dispList stays empty until every row is bound, so IsListCreateEnd reads false while this
		// runs.
		yield return 0;
		for (int j = 0; j < loop; j++) {
			// Pauses while the card detail scene is shown or a caller sets LCUpdateWaitFlag.
			while (CardModelMain.IsSceneDisp)
				yield return 0;
			while (LCUpdateWaitFlag)
				yield return 0;
			GameObject cd_general_obj = cd_general_list [j];
			CardGeneralWindowList cgwl = cd_general_obj.GetComponent<CardGeneralWindowList> ();
			cgwl.Init ();
			int num_yards = cgwl.cardYardList.Count;
			// idx runs across rows. With 10 cards and four slots per row, the third row binds two
			// cards and hides its last two slots.
			for (int i = 0; i < num_yards; i++) {
				if (idx < cdList.Count) {
					CardYard cdy = cgwl.cardYardList [i];
					cdy.SetCardRequestWait = 5;
					// In tutorial mode only the first slot gets handlers and the tutorial button;
					// the rest cannot be selected, and dragging is turned off on all of them.
					if (tutoBtnSetMode) {
						if (idx == 0 && i == 0) {
							cdy.Init (cdList [idx], OnClickAction, OnPressAction, BusyMode, SwapAction);
							TutorialButtonSet tutoBtn = cdy.gameObject.AddComponent<TutorialButtonSet> ();
							tutoBtn.BtnName = tutoBtnName;
						}
						else {
							cdy.Init (cdList [idx], null, null, BusyMode, null);
							cdy.YardSetNotSel (true);
						}
						cdy.DragOff ();
					}
					else
						cdy.Init (cdList [idx], OnClickAction, OnPressAction, BusyMode, SwapAction);
					cardYardList.Add (cdy);
					if (ExtraScrView != null) {
						cdy.AddExtraScrollView (ExtraScrView);
					}
					cdy.cardPrefab2.SetScoreMode(CardScoreMode);
					idx++;
				} else {
					cgwl.cardYardList [i].gameObject.SetActive (false);
				}
			}
			Debug.Log ("idx=" + idx);
			yield return 0;
		}
		lc_start = false;
		foreach(Card cd in cdList) {
			dispList.Add (cd);
		}
	}
	
	public CardYard.YardIconBusyMode BusyMode = CardYard.YardIconBusyMode.All;//何する時のBusyか

    //LC終了待ちフラグ。そんなに長くは待たないので
    [HideInInspector]
    public bool LCUpdateWaitFlag = false;
    /// <summary>
    /// Runs from Update, never directly.
    /// </summary>
    void ListCreate()
	{
		if ((SortFilterOpenBtn != null)&&(SortFilterOpenLabel != null)) {
            // The label text id is offset by the current sort value.
            SortFilterOpenLabel.SetTextId(50025011 + (int)SortFilterScript.csfSetting.GetSort());
		}
		if (SortFilterScript != null) {
			cdList = SortFilterScript.csfSetting.GetCardList();
		}
		if (FirstCreateFlag && ListUpdateCheck (cdList)) {
            return;
		}
		// A running binder is stopped by name; this works because it was started by name.
		if (lc_start) {
			lc_start = false;
			StopCoroutine ("lc");
		}
		cardYardList.Clear ();
		// Clears any selection and notifies ChoiceUpdateAction before the slots are replaced.
		ChoiceAllClear ();
		if (IsScrLR)
			ScrViewContrlLR.CreateScrollViewItem (cdList.Count);
		else {
			if (ScrollViewDictName.CompareTo (string.Empty) == 0)
				ScrViewContrll.CreateScrollViewItem (((cdList.Count + 3) / 4));
			else
				ScrViewContrll.CreateScrollViewItem (ScrollViewDictName, ((cdList.Count + 3) / 4));
		}
		// Started after the rows exist so lc reads the new ItemList.
		StartCoroutine ("lc");
		FavoriteClear ();
		if (IsScrLR)
			ScrViewContrlLR.ItemIn ();
		else
			ScrViewContrll.ItemIn ();
		if (CardNumLabel != null) {
			// The first value is the card count. The second counts m_Serif entries that share the
			// first card's pgTextId and whose rarity is not 99; it stays 0 for an empty list.
			CardNumLabel.LabelReplaceP1ReWrite(cdList.Count);
			int serifCnt = 0;
			if (cdList.Count > 0) {
				int tgt_text_id = cdList[0].PgTextId;
				serifCnt = KotodamaDataManager.getMst<m_Serif>().Count (p => (p.rarity != 99) && (p.pgTextId == tgt_text_id));
			}
			CardNumLabel.LabelReplaceP2(serifCnt);
		}
		FirstCreateFlag = true;
	}
	
	public bool isCardDetail = false;
	
	void Start () 
	{
	}

    /// <summary>
    /// Switches the setting file. With the toggle present, the stored on/off state decides the
    /// filter; without it, the extra filter is forced on unless it is None. Either path schedules a
    /// rebuild.
    /// </summary>
    public void LoadSettingFile(string filename,CardSortFilterSetting.ExtraFilterMode extra_filter)
	{
		extraFilter = extra_filter;
		SaveSettingFileName = filename;
		SortFilterScript.ChangeCardSortFilterSetting (SaveSettingFileName);
		if (extraFilterOnOff != null) {
			extraFilterOnOffAction(SortFilterScript.csfSetting.IsExtraFilter(extra_filter));
			
		} else {
			if (extra_filter != CardSortFilterSetting.ExtraFilterMode.None) {
				SortFilterScript.csfSetting.ChangeExtraFilter (extra_filter);
				ListUpdate ();
			}
		}
		isLoadCsf = true;
	}

	public void SaveSettingFile()
	{
		SortFilterScript.SaveCardSortFilterSetting ();
	}

	public void extraFilterOnOffAction(bool flag)
	{
		if (flag)
			SortFilterScript.ChangeExtraFilter (extraFilter);
		else
			SortFilterScript.ChangeExtraFilter (CardSortFilterSetting.ExtraFilterMode.None);
		ListUpdate();
	}
	
	/// <summary>
	/// While the sort/filter window is changing state, rebuilds wait. On ClosePlay the rows slide
	/// out only if the result would differ, and on Open a rebuild is queued for a later frame.
	/// </summary>
	void Update () 
	{
		FavoriteUpdate ();
		if ((SortFilterScript != null) && (SortFilterScript.WindowStateChangeTrg)) {
			if ((SortFilterScript.windowState == WindowController.WindowState.ClosePlay) && !ListUpdateCheck(SortFilterScript.csfSetting.GetCardList())) {
				if (IsScrLR)
					ScrViewContrlLR.ItemOut ();
				else
					ScrViewContrll.ItemOut ();
			}
			if (SortFilterScript.windowState == WindowController.WindowState.Open)
				ListUpdate ();
		} else {
			if (ListMakeFlag) {
				ListMakeFlag = false;
				ListCreate();
				if (ListUpdateAction != null)
					ListUpdateAction ();
			}
			// Hides the scroll view while the card detail scene is shown and shows it again
			// afterwards.
			if (isCardDetail != CardModelMain.IsSceneDisp) {//カードカタログにはいったらスクロールビューをおまかすする
				isCardDetail = CardModelMain.IsSceneDisp;
				if (IsScrLR)
					ScrViewContrlLR.gameObject.SetActive (!isCardDetail);
				else
					ScrViewContrll.gameObject.SetActive (!isCardDetail);
			}
		}
	}
	
	public int ChoiceLimit { get; private set; }
	/// <summary>
	/// Held in pick order; the order sets the number shown on each slot.
	/// </summary>
	List<CardYard> choiceList = new List<CardYard>();
	
	public int ChoiceNum {
		get {
			return choiceList.Count;
		}
	}
	
	public List<Card> ChoiceCardList {
		get {
			return choiceList.Select (p => p.card).ToList();
		}
	}
	
	public KotodamaSound.SeList ChoiceSE = KotodamaSound.SeList.Select;
	public KotodamaSound.SeList ChoiceCancelSE = KotodamaSound.SeList.Cancel;
	public KotodamaSound.SeList ChoiceErrorSE = KotodamaSound.SeList.Error;
	Action<List<Card>> ChoiceUpdateAction;
	Action<CardYard> OnClickAction = null;
	Action<CardYard> OnPressAction = null;
	
	/// <summary>
	/// Reselects through BaseOnClickAction without sound, so limits and restrictions still apply.
	/// Only slots lc has already bound can match.
	/// </summary>
	public void ChoiceSetting(List<Card> choice_card_list)
	{
		choiceList.Clear();
		foreach (Card cd in choice_card_list)
		{
			foreach (CardYard cy in cardYardList)
			{
				if (cd.CardId == cy.card.CardId)
				{
					BaseOnClickAction(cy,false);
					break;
				}
			}
		}
	}

	/// <summary>
	/// In ability mode every slot is made selectable again.
	/// </summary>
	public void ChoiceAllClear()
	{
		foreach (var item in choiceList) {
			item.YardIconChoiceSet(false,0);
		}
		choiceList.Clear();
		if (ChoiceUpdateAction != null)
		{
			ChoiceUpdateAction(ChoiceCardList);
		}
		if (AbilityChoiceMode) {
			foreach (var item in cardYardList) {
				item.YardSetNotSel(false);
			}
		}
	}
	
	bool AbilityChoiceMode = false;
	public void SetOnClickChoiceModeMoney(int choice_limit, Action<List<Card>> choice_action)
	{
		CardScoreMode = CardPrefab2.ScoreMode.Money;
		SetOnClickChoiceMode (choice_limit, choice_action,null);
	}
	public void SetOnClickChoiceModeCrystal(int choice_limit, Action<List<Card>> choice_action, Action<CardYard> choice_touch_action)
	{
		CardScoreMode = CardPrefab2.ScoreMode.Crystal;
		SetOnClickChoiceMode (choice_limit, choice_action,choice_touch_action);
	}
	void SetOnClickChoiceMode(int choice_limit, Action<List<Card>> choice_action, Action<CardYard> choice_touch_action)
	{
		ChoiceLimit = choice_limit;
		ChoiceRestrict = true;
		OnClickAction = BaseOnClickAction;
		ChoiceUpdateAction = choice_action;
		choiceTouchAction = choice_touch_action;
	}
	public void SetOnClickChoiceModeAbility(int choice_limit, Action<List<Card>> choice_action)
	{
		CardScoreMode = CardPrefab2.ScoreMode.Normal;
		ChoiceLimit = choice_limit;
		ChoiceRestrict = true;
		AbilityChoiceMode = true;
		ChoiceUpdateAction = choice_action;
		OnClickAction = BaseOnClickAction;
}
	/// <summary>
	/// With a limit of 1, each new pick replaces the last one. Tapping the picked card calls
	/// cancel_2_action instead of deselecting it.
	/// </summary>
	public void SetOnClickChoiceModeDeck(Action<List<Card>> choice_action, Action cancel_2_action)
	{
		CardScoreMode = CardPrefab2.ScoreMode.Normal;
		ChoiceLimit = 1;
		ChoiceRestrict = false;
		ChoiceUpdateAction = choice_action;
		OnClickAction = BaseOnClickAction;
		OnPressAction = null;
		Cancel2SelectAction = cancel_2_action;
	}
	/// <summary>
	/// No click handler; only the swap action, which lc passes to slots bound after this call.
	/// </summary>
	public void SetOnClickChoiceModeDeck2(Action<CardYard,CardYard,bool> swap_action)
	{
		ChoiceLimit = 0;
		ChoiceRestrict = false;
		ChoiceUpdateAction = null;
		OnClickAction = null;
		OnPressAction = null;
		SwapAction = swap_action;
	}
	public bool ChoiceRestrict = false;
    CardPrefab2.ScoreMode CardScoreMode;
	
	Action<CardYard> choiceTouchAction;
	Action Cancel2SelectAction;
	Action<CardYard,CardYard,bool> SwapAction;
	
	public void SetScoreMode(CardPrefab2.ScoreMode mode)
	{
		CardScoreMode = mode;
	}

	public bool IsListCreateEnd { get { return (cdList.Count != dispList.Count) ? false : true; } }
	/// <summary>
	/// Swaps the two cards' places. With [A,B,C], old A and new C, the result is [C,B,A]; if
	/// new_card is not shown, old_card is simply replaced.
	/// </summary>
	public void ChangeCard(Card old_card, Card new_card)
	{
		cdList.Clear ();
		foreach (Card cd in dispList) {
			if (old_card.CardId == cd.CardId)
				cdList.Add (new_card);
			else if (new_card.CardId == cd.CardId)
				cdList.Add (old_card);
			else
				cdList.Add (cd);
		}
		dispList.Clear ();
		foreach (Card cd in cdList) {
			dispList.Add (cd);
		}
		foreach(CardYard cdy in cardYardList)
		{
			if (old_card.CardId == cdy.card.CardId)
				cdy.SetCard (new_card);
			else if (new_card.CardId == cdy.card.CardId)
				cdy.SetCard (old_card);
		}
	}
	
	//OnPressInfomationMode
	public void SetOnPressInfomationMode()
	{
		OnPressAction = BaseOnPressAction;
	}
	
	public void SetOnClickAction(Action<CardYard> action)
	{
		OnClickAction = action;
	}
	public void SetOnPressAction(Action<CardYard> action)
	{
		OnPressAction = action;
	}
	
	void BaseOnClickAction(CardYard cd_yard)
	{
		BaseOnClickAction (cd_yard,true);
	}
	
	/// <summary>
	/// se_flag is false for programmatic picks, which silences the sound effects.
	/// </summary>
	void BaseOnClickAction(CardYard cd_yard,bool se_flag)
	{
		Debug.Log("BaseOnClickAction");
		if (choiceTouchAction != null)
		{
			choiceTouchAction(cd_yard);
		}
		// Tapping a picked card deselects it, unless Cancel2SelectAction is set.
		if (choiceList.Contains(cd_yard)) {//もしすでに選択されていたらキャンセル
			if (Cancel2SelectAction != null) {
				Cancel2SelectAction();
				return;
			}
			cd_yard.YardIconChoiceSet (false, 0);
			choiceList.Remove(cd_yard);
			if (se_flag) {
				KotodamaSound.PlaySE (ChoiceCancelSE);
			}
			if (AbilityChoiceMode && choiceList.Count == 0) {
				foreach (CardYard cy in cardYardList) {
					cy.YardSetNotSel(false);
				}
			}
		}
		else {
			// Clearing first leaves ChoiceNum at 0, so a limit of 1 swaps the pick instead of
			// refusing it.
			if (ChoiceLimit == 1)//ターゲットが1人の時は以前のカードを外す
				ChoiceAllClear();
			if (ChoiceNum >= ChoiceLimit) {//もし指定人数より選択カード数が多い場合選択しない
				if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
				return;
			}
			// Locked or busy slots and the deck's favorite card are refused. Money mode also
			// refuses a Price of 0, and Crystal mode a ToCrystal of 0.
			if (ChoiceRestrict) {
				if (cd_yard.YardIconGetFlag (CardYard.YardList.Lock) || cd_yard.YardIconGetFlag (CardYard.YardList.Busy)) {
					if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
					return;
				}
				if (AbilityChoiceMode && cd_yard.card.CardId == Brinotor.KotodamaCommon.myCardDeck.GetFavoriteCard().CardId) {
						if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
					return;
				}
                if (CardScoreMode == CardPrefab2.ScoreMode.Money) {
					if (cd_yard.card.Price == 0 || cd_yard.card.CardId == Brinotor.KotodamaCommon.myCardDeck.GetFavoriteCard().CardId) {
						if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
						return;
					}
				}
                if (CardScoreMode == CardPrefab2.ScoreMode.Crystal) {
                    if (cd_yard.card.ToCrystal == 0 || cd_yard.card.CardId == Brinotor.KotodamaCommon.myCardDeck.GetFavoriteCard().CardId) {
						if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
						return;
					}
				}
			}
			// The candidate is tested together with the current picks, and after a pick only slots
			// of the same Rare stay selectable.
			if (AbilityChoiceMode) {
				List<Card> list = new List<Card>();
				list.AddRange(ChoiceCardList);
				list.Add (cd_yard.card);
				if (!AbilityEstimate.Validity(list)) {
					if (se_flag) KotodamaSound.PlaySE (ChoiceErrorSE);
					return;
				}
				foreach (CardYard cy in cardYardList) {
					if (cy.card.Rare == cd_yard.card.Rare) 
						cy.YardSetNotSel(false);
					else 
						cy.YardSetNotSel(true);
				}
			}
				choiceList.Add (cd_yard);
				if (se_flag) {
					KotodamaSound.PlaySE (ChoiceSE);
				}
		}
		// Renumbers from 1 after any change; removing the first of three picks makes the others 1
		// and 2.
		int idx=1;
		foreach (CardYard cy in choiceList) {
			cy.YardIconChoiceSet (true, (idx++));
		}
		if (ChoiceUpdateAction != null)
		{
			ChoiceUpdateAction(ChoiceCardList);
		}
	}
	
	void BaseOnPressAction(CardYard cd_yard)
	{
		cd_yard.CardInfomation();
	}

	bool tutoBtnSetMode=false;
	string tutoBtnName = string.Empty;
	/// <summary>
	/// Must be set before lc runs, because only lc reads it.
	/// </summary>
	public void TutorialFirstCardSelectMode(string str)
	{
		tutoBtnSetMode = true;
		tutoBtnName = str;
	}
	
	/// <summary>
	/// -1 means no marker is attached.
	/// </summary>
	int favoriteId = -1;
	GameObject favoritePrefab=null;
	GameObject favoriteObj=null;
	public void SetFavorite(GameObject prefab)
	{
		favoritePrefab = prefab;
		FavoriteClear ();
	}

	/// <summary>
	/// If the favorite's slot is not bound yet, favoriteId stays unchanged, so the next frame tries
	/// again and the old marker remains.
	/// </summary>
	void FavoriteUpdate()
	{
		if (favoritePrefab == null)
			return;
		if (cardYardList == null)
			return;
		Card cd = Brinotor.KotodamaCommon.myCardDeck.GetFavoriteCard();
		if (cd.CardId == favoriteId)
			return ;
		CardYard cy = cardYardList.Where(p => (p.cardPrefab2 != null) && (p.cardPrefab2.card.CardId == cd.CardId)).FirstOrDefault();
		if (cy != null) {
			FavoriteClear ();
			favoriteId = cd.CardId;
			favoriteObj = GameObject.Instantiate(favoritePrefab) as GameObject;
			NguiSupport.SetParent (favoriteObj, cy.gameObject.transform);
		}
	}
	
	/// <summary>
	/// Resetting the id makes FavoriteUpdate attach a new marker, which a rebuild needs because the
	/// old slots are replaced.
	/// </summary>
	void FavoriteClear()
	{
		if (favoriteObj)
			UnityEngine.Object.Destroy (favoriteObj);
		favoriteObj = null;
		favoriteId = -1;
	}
	
	public void DeleteFavorite()
	{
		FavoriteClear ();
		favoritePrefab = null;
	}
}
