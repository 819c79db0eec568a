/*
 * Lets the player pick one of their unlocked dress sets from a scrolling banner and shows the
 * per-type parameter bonus that results. The flow follows the deck picker: one Init call fixes the
 * mode and fills the banner with body-dress icons. The stored index for that mode in
 * KotodamaCommon.myDressSetList is then shown. Update polls the banner and writes any change back.
 * DressParam totals the type parameters, and LabelReplace colours each value by its sign.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

/// <summary>
/// ドレス選択用
/// </summary>
public class UserDressSelect : MonoBehaviour
{
	/// <summary>
	/// Set by Init. It blocks a second initialisation, and SetDressBanner and Update do nothing
	/// before it is set.
	/// </summary>
	bool isInit;
	/// <summary>
	/// ドレス切替用ボタン
	/// </summary>
	public UIButton editDressButton;
	/// <summary>
	/// Stored only when editDressButton is assigned; DressChange invokes it on click.
	/// </summary>
	private System.Action dressEditAction;
	/// <summary>
	/// 現在のドレスの名前表示用
	/// </summary>
	public UiLabelTextId dressLabel;
	/// <summary>
	/// ドレス選択用のバナー
	/// </summary>
	public ScrollBanner dressBanner;
	/// <summary>
	/// ドレス選択用のインデックス記憶
	/// </summary>
	private int dressBannerIdx;

	/// <summary>
	/// Caller's callback, given the zero-based dress set index after each refresh; may be null.
	/// </summary>
	private System.Action<int> selectUpdateAction;

	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type01Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type02Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type03Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type04Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type05Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type06Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type07Label;
	/// <summary>
	/// ドレス情報表示用のラベル（タイプ）
	/// </summary>
	public UiLabelTextId type08Label;
	/// <summary>
	/// ドレス選択の用途
	/// </summary>
	public enum DressSelectMode {
		/// <summary>
		/// The modes map to myDressSetList's BattleDressIdx, WorkDressIdx and LeagueReadyDressIdx,
		/// which are read on entry and written on each change.
		/// </summary>
		AuditionMode,
		WorkMode,
		LeagueReadyMode,
	}
	/// <summary>
	/// ドレス選択の用途
	/// </summary>
	public DressSelectMode selectMode = DressSelectMode.WorkMode;

	/// <summary>
	/// Static, so the same totals can be computed without an instance. It builds a new
	/// CharaTypeParam and adds three sources to it: the seiyu's base type params, the dress set's
	/// own type params, and the ability bonus for that dress set.
	/// </summary>
	public static CharaTypeParam DressParam(int dress_idx) {
		DressSet d_set = KotodamaCommon.myDressSetList.SelDressSet(dress_idx);
		CharaTypeParam ct = new CharaTypeParam();
		ct.TypeParamAdd(KotodamaCommon.myStatus.GetSeiyu().BaseTypesParam);
		ct.TypeParamAdd(d_set.DressTypesParam);
		ct.TypeParamAdd(KotodamaCommon.myAbility.GetDressSetParam(d_set).TypeParam);
		return ct;
	}

	/// <summary>
	/// 選択したドレスセットのインデックスを取得する
	/// </summary>
	public int DressIdx {
		get {
			// Zero-based; holds the banner page as of the last refresh.
			return this.dressBannerIdx;
		}
	}
	/// <summary>
	/// 現在値をバナーに反映する
	/// </summary>
	public void SetDressBanner() {
		if (this.isInit == false) {
			return;
		}
		if (selectMode == DressSelectMode.AuditionMode) {
			this.dressBannerIdx = KotodamaCommon.myDressSetList.BattleDressIdx;
		} else if (selectMode == DressSelectMode.WorkMode) {
			this.dressBannerIdx = KotodamaCommon.myDressSetList.WorkDressIdx;
		} else if (selectMode == DressSelectMode.LeagueReadyMode) {
			this.dressBannerIdx = KotodamaCommon.myDressSetList.LeagueReadyDressIdx;
		}
		// The refresh is called directly because Update reacts only when the banner index differs
		// from dressBannerIdx, which already matches here.
		this.dressBanner.RequestPage(this.dressBannerIdx);
		DressStatusUpdate();
	}
	/// <summary>
	/// ドレスの表示部まわりの表示を更新する
	/// </summary>
	private void DressStatusUpdate() {
		// Writing back stores the choice in the shared dress state for this mode.
		if (selectMode == DressSelectMode.AuditionMode) {
			KotodamaCommon.myDressSetList.ChangeBattleSetIdx(this.dressBannerIdx);
		} else if (selectMode == DressSelectMode.WorkMode) {
			KotodamaCommon.myDressSetList.ChangeWorkDressIdx(this.dressBannerIdx);
		} else if (selectMode == DressSelectMode.LeagueReadyMode) {
			KotodamaCommon.myDressSetList.ChangeLeagueReadyDressIdx(this.dressBannerIdx);
		}
		// The name text number is one-based: index 0 shows text 1.
		this.dressLabel.SetTextNo(this.dressBannerIdx + 1);

		CharaTypeParam ct = UserDressSelect.DressParam(this.dressBannerIdx);

		this.LabelReplace(this.type01Label, ct.TypeParamGet(CharaType.Happy));
		this.LabelReplace(this.type02Label, ct.TypeParamGet(CharaType.Angry));
		this.LabelReplace(this.type03Label, ct.TypeParamGet(CharaType.Sorry));
		this.LabelReplace(this.type04Label, ct.TypeParamGet(CharaType.Funny));
		this.LabelReplace(this.type05Label, ct.TypeParamGet(CharaType.Love));
		this.LabelReplace(this.type06Label, ct.TypeParamGet(CharaType.Hate));
		this.LabelReplace(this.type07Label, ct.TypeParamGet(CharaType.Desire));
		this.LabelReplace(this.type08Label, ct.TypeParamGet(CharaType.Brave));

		// The callback runs after the shared index and labels are updated.
		if (this.selectUpdateAction != null) {
			this.selectUpdateAction(this.dressBannerIdx);
		}
	}
	/// <summary>
	/// ラベルの差し替えを行う
	/// </summary>
	private void LabelReplace(UiLabelTextId ui_label, int num) {
		// Unassigned labels are skipped.
		if(ui_label == null) {
			return;
		}

		// The bracketed hex prefix colours the text. Zero shows grey "0". Positive values are
		// green with an explicit plus, e.g. 5 becomes "[0cff00]+5". Negative values are pink, and
		// ToString supplies the minus, e.g. -3 becomes "[ff00d2]-3".
		string act_txt_col = "[acacac]0";
		if (num != 0) {
			if (num > 0) {
				act_txt_col = "[0cff00]+" + num.ToString();
			} else {
				act_txt_col = "[ff00d2]" + num.ToString();
			}
		}
		ui_label.SetLabelText(act_txt_col);
	}
	/// <summary>
	/// お試し用として初期化をする
	/// </summary>
	public void InitAudition(System.Action<int> select_update_action, System.Action dress_edit_action) {
		// Calls after the first Init are ignored, so the mode and callbacks stay fixed.
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DressSelectMode.AuditionMode;
		this.Init(select_update_action, dress_edit_action);
	}
	/// <summary>
	/// お仕事用として初期化をする
	/// </summary>
	public void InitWork(System.Action<int> select_update_action) {
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DressSelectMode.WorkMode;
		// Work mode passes no edit action, so clicking the edit button does nothing.
		this.Init(select_update_action, null);
	}
	/// <summary>
	/// リーグ戦用として初期化をする
	/// </summary>
	public void InitLeagueReady(System.Action<int> select_update_action, System.Action deck_edit_action) {
		if (this.isInit == true) {
			return;
		}
		this.selectMode = DressSelectMode.LeagueReadyMode;
		this.Init(select_update_action, deck_edit_action);
	}
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(System.Action<int> select_update_action, System.Action dress_edit_action) {
		this.isInit = true;

		this.selectUpdateAction = select_update_action;
		if (this.editDressButton != null) {
			this.dressEditAction = dress_edit_action;
			EventDelegate.Add(this.editDressButton.onClick, this.DressChange);
		}
		// Creates UN_LOCK_NUM banner items, one per unlocked dress set.
		this.dressBanner.SetBannerList(DressSetList.UN_LOCK_NUM);
		List<GameObject> oll = this.dressBanner.GetBannerItemObjects();
		for (int id = 0; id < oll.Count; id++) {
			// Each item's icon comes from the Body-category dress of the set with the same index.
			Dress d = KotodamaCommon.myDressSetList.SelDressSet(id).GetDress(DressBase.DressCategory.Body);
			RoomComponentIcon rci = oll[id].GetComponent<RoomComponentIcon>();
			rci.SetIcon(0, KotodamaCommon.DressIconFileName(d.IconId));
			rci.NumIconSetting(0, false);
		}
		this.SetDressBanner();
	}

	/// <summary>
	/// 適切なタイミングでステータスを更新する
	/// </summary>
	private void Update () {
		if (this.isInit == false) {
			return;
		}
		// Polls every frame; a page change triggers exactly one refresh.
		if (this.dressBannerIdx != this.dressBanner.NowBannerIdx) {
			this.dressBannerIdx = this.dressBanner.NowBannerIdx;
			this.DressStatusUpdate();
		}
	}

	/// <summary>
	/// ドレスの編集画面に切り替える
	/// </summary>
	private void DressChange() {
		// Null in WorkMode, or when no edit button is assigned.
		if (this.dressEditAction != null) {
			this.dressEditAction();
		}
	}
}
