/*
 * Lets the player pick one of their card decks from a scrolling banner and shows how many of its
 * cards fall under each attribute and each type. One of the three Init methods must run first. It
 * fixes the mode, fills the banner with one item per deck slot and jumps to the deck stored for
 * that mode. After that, Update polls the banner every frame. When the page changes, it writes the
 * new index back to the shared KotodamaCommon.myCardDeck slot for the mode, redraws the labels and
 * passes the index to the caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Brinotor;

/// <summary>
/// デッキ選択用
/// </summary>
public class UserDeckSelect : MonoBehaviour
{
	/// <summary>
	/// Set by Init. It blocks a second initialisation, and SetDeckBanner and Update do nothing
	/// while it is false.
	/// </summary>
	bool isInit;
	/// <summary>
	/// デッキ切替用ボタン
	/// </summary>
	public UIButton editDeckButton;
	/// <summary>
	/// Stored only when editDeckButton is assigned; DeckChange invokes it on click.
	/// </summary>
	System.Action deckEditAction;
	/// <summary>
	/// 現在のデッキの名前表示用
	/// </summary>
	public UiLabelTextId deckLabel;
	/// <summary>
	/// デッキ選択用のバナー
	/// </summary>
	public ScrollBanner deckBanner;
	/// <summary>
	/// デッキ選択用のインデックス記憶
	/// </summary>
	private int deckBannerIdx;
	/// <summary>
	/// Caller's callback, given the zero-based deck index at the end of every refresh; may be null.
	/// </summary>
	private System.Action<int> selectUpdateAction;
	/// <summary>
	/// デッキ情報表示用のラベル（属性）
	/// </summary>
	public UiLabelTextId attr01Label;
	/// <summary>
	/// デッキ情報表示用のラベル（属性）
	/// </summary>
	public UiLabelTextId attr02Label;
	/// <summary>
	/// デッキ情報表示用のラベル（属性）
	/// </summary>
	public UiLabelTextId attr03Label;
	/// <summary>
	/// デッキ情報表示用のラベル（属性）
	/// </summary>
	public UiLabelTextId attr04Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type01Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type02Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type03Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type04Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type05Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type06Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type07Label;
	/// <summary>
	/// デッキ情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type08Label;

	/// <summary>
	/// デッキ選択の用途
	/// </summary>
	public enum DeckSelectMode {
		/// <summary>
		/// The mode picks which stored index of myCardDeck is read in SetDeckBanner and written in
		/// DeckStatusUpdate: NowDeckIdx, WorkDeckIdx or LeagueReadyDeckIdx.
		/// </summary>
		AuditionMode,
		WorkMode,
		LeagueReadyMode,
	}

	/// <summary>
	/// デッキ選択の用途セット
	/// </summary>
	public DeckSelectMode selectMode = DeckSelectMode.WorkMode;

	/// <summary>
	/// 選択したデッキのインデックスを取得する
	/// </summary>
	public int DeckIdx {
		get {
			// Zero-based; holds the page seen by the last SetDeckBanner or Update.
			return this.deckBannerIdx;
		}
	}
	/// <summary>
	/// 現在値をバナーに反映する
	/// </summary>
	public void SetDeckBanner() {
		if (this.isInit == false) {
			return;
		}
		if (selectMode == DeckSelectMode.AuditionMode) {
			this.deckBannerIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
		} else if (selectMode == DeckSelectMode.WorkMode) {
			this.deckBannerIdx = KotodamaCommon.myCardDeck.WorkDeckIdx;
		} else if (selectMode == DeckSelectMode.LeagueReadyMode) {
			this.deckBannerIdx = KotodamaCommon.myCardDeck.LeagueReadyDeckIdx;
		}
		// The refresh is called directly because Update only refreshes when the banner index
		// differs from deckBannerIdx, which already holds the new value here.
		this.deckBanner.RequestPage(this.deckBannerIdx);
		DeckStatusUpdate();
	}
	/// <summary>
	/// デッキの表示部まわりの表示を更新する
	/// </summary>
	private void DeckStatusUpdate() {
		// Writing the index back stores the choice in the shared deck state, so it outlives this
		// component.
		if (selectMode == DeckSelectMode.AuditionMode) {
			KotodamaCommon.myCardDeck.ChangeDeckIdx(this.deckBannerIdx);
		} else if (selectMode == DeckSelectMode.WorkMode) {
			KotodamaCommon.myCardDeck.ChangeWorkDeckIdx(this.deckBannerIdx);
		} else if (selectMode == DeckSelectMode.LeagueReadyMode) {
			KotodamaCommon.myCardDeck.ChangeLeagueReadyDeckIdx(this.deckBannerIdx);
		}
		// Deck names are looked up one-based: index 0 shows name 1.
		this.deckLabel.SetLabelText(DeckNameManager.GetName(this.deckBannerIdx + 1));
		Deck rankDeck = KotodamaCommon.myCardDeck.SelDeck(this.deckBannerIdx);
		List<Card> cl = rankDeck.CardList;
		// Attr holds one value per card, so each card adds to at most one of these four counts.
		this.LabelReplace(this.attr01Label, rankDeck.CardList.Count(p => p.Attr == CardBase.Attribute.Red));
		this.LabelReplace(this.attr02Label, rankDeck.CardList.Count(p => p.Attr == CardBase.Attribute.Green));
		this.LabelReplace(this.attr03Label, rankDeck.CardList.Count(p => p.Attr == CardBase.Attribute.Blue));
		this.LabelReplace(this.attr04Label, rankDeck.CardList.Count(p => p.Attr == CardBase.Attribute.Almighty));

		// Each card adds to at most one of these eight type counts.
		this.LabelReplace(this.type01Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Happy));
		this.LabelReplace(this.type02Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Angry));
		this.LabelReplace(this.type03Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Sorry));
		this.LabelReplace(this.type04Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Funny));
		this.LabelReplace(this.type05Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Love));
		this.LabelReplace(this.type06Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Hate));
		this.LabelReplace(this.type07Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Desire));
		this.LabelReplace(this.type08Label, rankDeck.CardList.Count(p => p.Ctype == CharaType.Brave));

		// The callback runs last, after the shared index and labels already reflect the new deck.
		if (this.selectUpdateAction != null) {
			this.selectUpdateAction(this.deckBannerIdx);
		}
	}
	/// <summary>
	/// ラベルの差し替えを行う
	/// </summary>
	private void LabelReplace(UiLabelTextId ui_label, int num) {
		// Labels left unassigned in the inspector are skipped.
		if(ui_label == null) {
			return;
		}

		ui_label.LabelReplaceP1ReWrite(num);
	}
	/// <summary>
	/// お試し用として初期化をする
	/// </summary>
	public void InitAudition(System.Action<int> select_update_action, System.Action deck_edit_action) {
		// Calls after the first Init are ignored, so the mode and callbacks cannot be changed
		// later.
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DeckSelectMode.AuditionMode;
		this.Init(select_update_action, deck_edit_action);
	}
	/// <summary>
	/// お仕事用として初期化をする
	/// </summary>
	public void InitWork(System.Action<int> select_update_action) {
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DeckSelectMode.WorkMode;
		// Work mode registers no edit action, so clicking the edit button does nothing.
		this.Init(select_update_action, null);
	}
	/// <summary>
	/// リーグ戦用として初期化をする
	/// </summary>
	public void InitLeagueReady(System.Action<int> select_update_action, System.Action deck_edit_action) {
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DeckSelectMode.LeagueReadyMode;
		this.Init(select_update_action, deck_edit_action);
	}
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(System.Action<int> select_update_action, System.Action deck_edit_action) {
		this.isInit = true;

		this.selectUpdateAction = select_update_action;
		// The click handler is added once, because Init runs only once.
		if (this.editDeckButton != null) {
			this.deckEditAction = deck_edit_action;
			EventDelegate.Add(this.editDeckButton.onClick, this.DeckChange);
		}
		// Creates USER_DECK_MAX banner items, one per deck slot.
		this.deckBanner.SetBannerList(CardDeckSet.USER_DECK_MAX);
		List<GameObject> oll = this.deckBanner.GetBannerItemObjects();
		for (int id = 0; id < oll.Count; id++) {
			// Each item shows the first card of the deck with the same index. An empty card list
			// would throw here, so every deck needs at least one card.
			Card nc = KotodamaCommon.myCardDeck.SelDeck(id).CardList[0];
			CardYard cy = oll[id].GetComponent<CardYard>();
			cy.Init(nc);
		}
		// Runs after the banner items exist, so the page request and labels act on a filled
		// banner.
		this.SetDeckBanner();
	}

	/// <summary>
	/// 適切なタイミングでステータスを更新する
	/// </summary>
	private void Update () {
		if (this.isInit == false) {
			return;
		}
		// Example: a swipe to page 3 sets deckBannerIdx to 3 and runs one refresh; nothing more
		// happens until the page changes again.
		if (this.deckBannerIdx != this.deckBanner.NowBannerIdx) {
			this.deckBannerIdx = this.deckBanner.NowBannerIdx;
			this.DeckStatusUpdate();
		}
	}

	/// <summary>
	/// デッキの編集画面に切り替える
	/// </summary>
	private void DeckChange() {
		// This is null in WorkMode, or when no edit button is assigned.
		if (this.deckEditAction != null) {
			this.deckEditAction();
		}
	}
}
