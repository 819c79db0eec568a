/*
 * Lists the player's cards one program at a time and opens a detail window for a tapped card.
 * Awake wires the buttons and fills the program popup from CardProgramListMaker without the "all"
 * entry. Start pre-creates cached rows in a coroutine. Choosing a program with the popup or the
 * wrap-around arrow buttons calls ListRemake, which resolves the program text id and rebuilds the
 * list. A card click stores the CardYard in selectCardYard. The favorite, lock, voice and info
 * handlers all read it, so they need a prior click.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

//-------------------------------------------------------------------
public class CardGeneralCardList : SceneChildControll
{
	public CardViewControll cvCtrl;
	public WindowController windowCtrl;
	public UIButton windowInfoBtn;
	public GameObject CardYardPrefab;
	public GameObject windowCardYard;
	public UiLabelTextId windowInfo01;
	public UiLabelTextId windowInfo02;
	public UiLabelTextId windowInfo03;
	public UiLabelTextId windowInfo04;
	//--------
	public UIButton CardFavoriteBtn;
	public GameObject favoriteOn;
	public GameObject favoriteOff;
	public UIButtonOnOff CardSafeOnOff;
	public UiLabelTextId cardLabelSkillName;
	public UiLabelTextId cardLabelSkillInfo;
	public UiLabelTextId cardLabelExp;
	public UISprite cardExpSprite;
	public GameObject cardAttr01;
	public GameObject cardAttr02;
	public GameObject cardAttr03;
	public GameObject cardAttr04;
	public GameObject cardChara01;
	public GameObject cardChara02;
	public GameObject cardChara03;
	public GameObject cardChara04;
	//--------
	public GameObject favoritePrefab;
	CardYard selectCardYard = null;
	CardYard infoCardYard = null;
	//--------
	public ScrollViewItemControll cvCtrlCache;
	public UIButton CardVoiceBtn;
	//--------
	public UIButton programSelectLeftBtn;
	public UIButton programSelectRightBtn;
	public UIScrollablePopupList orderProgramPopup;	
	int ProgramTextId; //1〜

	/// <summary>
	/// Maps popup item text to program text id; ListRemake looks the current popup value up here.
	/// </summary>
	private Dictionary<string, int> popProgramDict = new Dictionary<string, int>();

	//-------------------------------------------------------------------
	void Start() {
		StartCoroutine(createlist());
	}

	IEnumerator createlist() {
		int pg_max_num = KotodamaCommon.myCardDeck.ProgramMaxCardNum();
		// Ceiling of pg_max_num / 4, one row per four cards; for example, 10 cards give (10 + 3) /
		// 4 = 3 rows.
		int num = (pg_max_num + 3) / 4;
		for (int n = 0; n < num; n++) {
			// Yields a frame at n = 0, 100, 200 and so on, so creation is spread over frames; the
			// first yield comes before any row is made.
			if ((n % 100) == 0)
				yield return 0;
			cvCtrlCache.ExtraCreateItem(n);
		}
		yield break;
	}

	void Awake () {
		// Without player status the component removes itself and skips all wiring.
		if (KotodamaCommon.myStatus == null) {
			UnityEngine.Object.Destroy(this);
			return;
		}

		InitSceneChildControll();
		cvCtrl.SetOnClickAction(CardOnClickAction);
		cvCtrl.SetOnPressInfomationMode();

		EventDelegate.Add(CardFavoriteBtn.onClick, CardFavoriteDelegate);
		EventDelegate.Add(windowInfoBtn.onClick, windowInfoDelegate);
		EventDelegate.Add(CardVoiceBtn.onClick, CardVoiceDelegate);
		EventDelegate.Add(programSelectLeftBtn.onClick, ProgramPageLeft);
		EventDelegate.Add(programSelectRightBtn.onClick, ProgramPageRight);

		popProgramDict = CardProgramListMaker.MakePgDict(false);
		orderProgramPopup.items = popProgramDict.Keys.ToList();

		// Indexing items[0] needs at least one owned card; an empty program list throws here.
		orderProgramPopup.value = orderProgramPopup.items [0];
		EventDelegate.Add(orderProgramPopup.gameObject.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderProgramPopup.onChange, popLiseEvent2);

	}

	//--------------------
	void popLiseEvent() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}
	void popLiseEvent2() {
		// Limits the sound and rebuild to changes made while the popup is open.
		if (orderProgramPopup.isOpen) { // ←popするとどうしても呼ばれてくるがうまいことはじく方法がない
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
			ListRemake();
		}
	}
	void ProgramPageLeft() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		var idx = orderProgramPopup.items.IndexOf(orderProgramPopup.value);
		idx--;
		// Wraps to the last item; with 3 items, index 0 becomes -1 and then 2. A value missing
		// from the list gives IndexOf -1, which also wraps to the last item.
		if (idx < 0) {idx = (int)orderProgramPopup.items.Count-1;}
		orderProgramPopup.value = orderProgramPopup.items[idx];
		ListRemake();
	}
	void ProgramPageRight() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		var idx = orderProgramPopup.items.IndexOf(orderProgramPopup.value);
		idx++;
		// Wraps past the end to the first item; a missing value (-1) also becomes 0.
		if (idx > (orderProgramPopup.items.Count-1)) {idx = 0;}
		orderProgramPopup.value = orderProgramPopup.items[idx];
		ListRemake();
	}
	
	void ListRemake() {

		// Clearing the sort-filter hooks and the extra filter keeps the list tied to the chosen
		// program only.
		cvCtrl.SortFilterScript = null;
		cvCtrl.SortFilterOpenBtn = null;
		cvCtrl.SortFilterOpenLabel = null;

		cvCtrl.extraFilterOnOff = null;
		cvCtrl.extraFilter = CardSortFilterSetting.ExtraFilterMode.None;

		// Throws if the popup value is not a key, so the popup items must come from
		// popProgramDict.
		ProgramTextId = popProgramDict[orderProgramPopup.value];
		// Moves the cached rows under the list before FirstCreate, then applies the favorite
		// prefab, loads this program's cards and refreshes.
		cvCtrl.ScrViewContrll.ExtraCache2Parent(cvCtrlCache);
		cvCtrl.FirstCreate();
		cvCtrl.SetFavorite(favoritePrefab);

		//ソートあり

		var card_list = KotodamaCommon.myCardDeck.ProgramCardList(ProgramTextId);
		cvCtrl.NonFilterSortList(card_list);

		cvCtrl.ListUpdate();
		Debug.Log("prog_no=" + ProgramTextId + "/" + orderProgramPopup.value);
	}

	//-------------------------------------------------------------------

	void Update() {
		UpdateSceneChild();
	}

	public override void StartSceneChild() {
		base.StartSceneChild();
		// Rebuilds the list each time this child scene starts, so it reflects the current popup
		// value.
		ListRemake();
	}

	public override void EndSceneChild() {
		base.EndSceneChild();
		// Calls DeleteFavorite to pair with the SetFavorite call made in ListRemake.
		cvCtrl.DeleteFavorite();
	}

	//-------------------------------------------------------------------

	void CardOnClickAction(CardYard card_yard) {
		selectCardYard = card_yard;
		// Clears the previous preview so the window holds exactly one card.
		windowCardYard.DestroyChildren(true);
		infoCardYard = CardYard.CardYardInit(CardYardPrefab, windowCardYard, card_yard.card, null, null, CardYard.YardIconBusyMode.All);
		infoCardYard.YardIconAllOff();
		infoCardYard.YardIconLockSet();



		windowInfo01.SetLabelText(infoCardYard.card.CardName);
		windowInfo02.LabelReplaceP1ReWrite(infoCardYard.card.Level);
		windowInfo03.LabelReplaceP1ReWrite(infoCardYard.card.Price);
		windowInfo04.LabelReplaceP1ReWrite(infoCardYard.card.ToCrystal);
		var card = infoCardYard.card;

		FavoriteButtonDisp();
		CardSafeOnOff.ChangeActive(KotodamaCommon.myCardDeck.GetLockCard(card.CardId));
		CardSafeOnOff.SetAction(windowSafeDelegate);
		cardLabelSkillName.SetLabelText(card.SkillName);
		cardLabelSkillInfo.SetLabelText(card.SkillText);
		CardDetail.NextGaugeAndLabel(card, cardLabelExp, cardExpSprite);
		// Exactly one attribute object stays on; the same holds for CardCharaNo 1 to 4, and any
		// other number leaves all four character objects off.
		cardAttr01.SetActive(card.Attr == CardBase.Attribute.Red);
		cardAttr02.SetActive(card.Attr == CardBase.Attribute.Green);
		cardAttr03.SetActive(card.Attr == CardBase.Attribute.Blue);
		cardAttr04.SetActive(card.Attr == CardBase.Attribute.Almighty);
		cardChara01.SetActive(card.CardCharaNo == 1);
		cardChara02.SetActive(card.CardCharaNo == 2);
		cardChara03.SetActive(card.CardCharaNo == 3);
		cardChara04.SetActive(card.CardCharaNo == 4);
		windowCtrl.Open();
	}

	//--------

	void FavoriteButtonDisp() {
		var fav_card = KotodamaCommon.myCardDeck.GetFavoriteCard();
		// The button is disabled when the selected card is already the favorite, since setting it
		// again would change nothing.
		if (fav_card != null && fav_card.CardId == selectCardYard.card.CardId) {
			CardFavoriteBtn.isEnabled = false;
			favoriteOn.SetActive(true);
			favoriteOff.SetActive(false);
		}
		else {
			CardFavoriteBtn.isEnabled = true;
			favoriteOn.SetActive(false);
			favoriteOff.SetActive(true);
		}
	}
	
	void CardFavoriteDelegate() {
		KotodamaCommon.myCardDeck.SetFavorite(selectCardYard.card.CardId);
		FavoriteButtonDisp();
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	//--------

	void windowSafeDelegate(bool flag) {
		KotodamaCommon.myCardDeck.SetLockCard(selectCardYard.card.CardId, flag);
		// Refreshes both the list item and the window preview so their lock icons agree.
		selectCardYard.YardIconLockSet();
		infoCardYard.YardIconLockSet();
	}

	//--------

	void CardVoiceDelegate() {
		Card c1 = selectCardYard.card;
		// Builds a fresh Card from character number, id and level only to read its VoiceFileName.
		Card c2 = new Card(c1.CardCharaNo, c1.CardId, c1.Level);
		SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(c2.VoiceFileName);
	}
	//-------------------------------------------------------------------

	void windowInfoDelegate() {
		selectCardYard.CardInfomation();
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
	}


}
