/*
 * Window for choosing a saved dress set from a scrolling banner. It shows the selected set's
 * summed type values, loads or saves a set through caller-supplied callbacks, and buys more set
 * slots with coins. Init must be called once before Update does anything. After that, Update
 * watches the banner index and refreshes the labels and buttons whenever the selection changes.
 * Banner index n stands for set n + 1, because the banner leaves out set 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class RoomDressSetWindow : MonoBehaviour {
	//Model表示
	public CardModelView cdModelView;
	//バナースクロール
	public ScrollBanner scrBanner;
	//中身のバナー
	private List<RoomDressSetItem> dressSetItemList = new List<RoomDressSetItem>();
	//LOAD
	public UIButton loadBtn;
	//SAVE
	public UIButton saveBtn;
	//セットアップ枠拡張
	public UIButton OpenLimitBtn;
	public UiLabelTextId OpenLimitLabel;
	//コイン無い時の購入表示windo
	public ChargeWindowController chargeWindowCtrl;
	
	//ジュエル払い確認window
	public WindowController playCheckWindowCtrl;
	//アイコンYard
	public GameObject playCheckIconYard;
	//通貨種類label
	public UiLabelTextId playCheckKindLabel;
	//所持通貨label
	public UiLabelTextId playCheckBeforeLabel;
	//購入後所持通貨label
	public UiLabelTextId playCheckAfterLabel;
	//Infomation価格情報
	public UiLabelTextId playCheckInfoLabel;
	//PlayYESbutton
	public UIButton playCheckOkBtn;
	
	//システムwindow
	public SystemWindowController systemWindowCtrl;

	//選択中のNo1オリジン
	public int selectNo;

	//ロード時のコールバック
	public System.Func<int,bool> LoadAction;
	
	//保存時のコールバック
	public System.Func<int,bool> SaveAction;
	
	//副性格ラベル
	public UiLabelTextId type01Label;
	public UiLabelTextId type02Label;
	public UiLabelTextId type03Label;
	public UiLabelTextId type04Label;
	public UiLabelTextId type05Label;
	public UiLabelTextId type06Label;
	public UiLabelTextId type07Label;
	public UiLabelTextId type08Label;


	/// <summary>
	/// Guards both Init and Update, so the window stays inactive until Init has run.
	/// </summary>
	private bool isInit = false;

	//初期化
	public void Init() {
		// Repeated calls return at once, so handlers and banners are set up only once.
		if(isInit) return;
		isInit = true;
	//バナー表示
		InitDressBanner();
	//LOADBtn
		EventDelegate.Add(loadBtn.onClick,LoadBtnDelegate);
	//SAVEBtn
		EventDelegate.Add(saveBtn.onClick,SaveBtnDelegate);
	//LimitOPENBtn
		EventDelegate.Add(OpenLimitBtn.onClick,CoordinateSetComponentDelegateClickLock);
		// Shows the slot unlock price on the unlock button's label.
		OpenLimitLabel.LabelReplaceP1ReWrite(KotodamaDataManager.m_general.coodiLimitUpPrice);
	//Fix
		EventDelegate.Add(playCheckOkBtn.onClick,Step1PaymentListOpen);
	}


	//副性格計算
	public CharaTypeParam DressParam(int dress_idx) {
		// Adds the set's own type values to those granted by its dresses' abilities.
		var dress_set = KotodamaCommon.myDressSetList.SelDressSet(dress_idx);
		var type = new CharaTypeParam();
		type.TypeParamAdd(dress_set.DressTypesParam);
		type.TypeParamAdd(KotodamaCommon.myAbility.GetDressSetParam(dress_set).TypeParam);
		return type;
	}
	
	//副性格ラベルへ
	void SetParam() {
		CharaTypeParam param;
		//正規枠
		if(selectNo < DressSetList.UN_LOCK_NUM) {
			// Unlocked sets get their values and the load and save buttons. Locked sets show zeros
			// and only the unlock button.
			param = DressParam(selectNo);
			OpenLimitBtn.gameObject.SetActive(false);
			loadBtn.gameObject.SetActive(true);
			saveBtn.gameObject.SetActive(true);
		//拡張枠
		} else {
			param = new CharaTypeParam();
			OpenLimitBtn.gameObject.SetActive(true);
			loadBtn.gameObject.SetActive(false);
			saveBtn.gameObject.SetActive(false);
		}
		LabelReplace(type01Label,param.TypeParamGet(CharaType.Happy));
		LabelReplace(type02Label,param.TypeParamGet(CharaType.Angry));
		LabelReplace(type03Label,param.TypeParamGet(CharaType.Sorry));
		LabelReplace(type04Label,param.TypeParamGet(CharaType.Funny));
		LabelReplace(type05Label,param.TypeParamGet(CharaType.Love));
		LabelReplace(type06Label,param.TypeParamGet(CharaType.Hate));
		LabelReplace(type07Label,param.TypeParamGet(CharaType.Desire));
		LabelReplace(type08Label,param.TypeParamGet(CharaType.Brave));
	}
	
	//ラベル文字の装飾
	void LabelReplace(UiLabelTextId ui_label,int num) {
		//考慮の必要なし
		if(ui_label == null) return;
		// Zero shows "0" with the first color tag. Positive values get a "+", e.g. "+3", and
		// negative ones keep their sign, e.g. "-2", each with its own color tag.
		var wk_text = "[acacac]0";
		if(num != 0) {
			if(num > 0) {
				wk_text = "[0cff00]+" + num.ToString();
			} else {
				wk_text = "[ff00d2]" + num.ToString();
			}

		}
		ui_label.SetLabelText(wk_text);
	}
	
	//更新
	void Update() {
		if(isInit == false) return;
		// Polls the banner each frame, e.g. banner index 0 selects set 1. SetParam runs only when
		// the selection changes.
		if(selectNo != scrBanner.NowBannerIdx + 1) {
			selectNo = scrBanner.NowBannerIdx + 1;
			SetParam();
		}
	}

	//バナーリスト初期セット
	public void InitDressBanner() {
		
	    // One banner per set from 1 to DRESS_SET_LIST_MAX - 1. For example, a maximum of 10 gives
	    // 9 banners for sets 1 to 9.
	    var item_max = DressSetList.DRESS_SET_LIST_MAX - 1;
		scrBanner.ClearBannerList();
		scrBanner.SetBannerList(item_max);
		
		var bg_list = scrBanner.GetBannerItemObjects();
		for(int n = 0;n < bg_list.Count;n++) {
			var dress_set_item = bg_list[n].GetComponent<RoomDressSetItem>();
			dress_set_item.SetDress(n + 1);
			dressSetItemList.Add(dress_set_item);
		}
	}

	//ロードボタン押した時
	void LoadBtnDelegate() {
		// Banners are redrawn only when the callback reports success by returning true.
		if(LoadAction != null && LoadAction(selectNo)) {
			DressSetItemListUpdate();
		}
	}
	
	//セーブボタン押した時
	void SaveBtnDelegate() {
		//確認windowを開く
		systemWindowCtrl.SystemWindowOpen(50357010,SaveFix);
	}
	
	//セーブ決定
	void SaveFix(int sel) {
		// A selection of 0 cancels the save.
		if(sel == 0) return;
		
		if(SaveAction != null && SaveAction(selectNo)) {
			//セーブした
			DressSetItemListUpdate();
			// SetParam runs again because the saved set's type values may have changed.
			SetParam();
		}
	}
	
	//表示更新
	void DressSetItemListUpdate() {
		foreach (var dress_set_item in dressSetItemList) {
			dress_set_item.UpdateDressList();
		}
	}
	
	#region	拡張
	//ロック類のデリゲート
	void CoordinateSetComponentDelegateClickLock() {
		Debug.Log("CoordinateSetComponentDelegateClickLock");
	//所持宝石チェック
	//足りてなければweindowOPEN
		if(KotodamaIconKind.CheckCoin(KotodamaDataManager.m_general.coodiLimitUpPrice)) {
			// With enough coins the confirmation window opens. Otherwise a system message offers a
			// way to charge coins.
			WakuFixCheck();
		} else {
            systemWindowCtrl.SystemWindowOpen(50300201, SystemWindowChargeClick);
		}
	}
	
	//Play付きwindow
	void SystemWindowChargeClick(int param) {
		// Only a selection of 1 opens the charge window.
		if(param == 1) {
			chargeWindowCtrl.OpenChargeWindow();
		}
		Debug.Log("SystemWindowClick:" + param);
	}
	
	//解放確認
	void WakuFixCheck() {
		playCheckWindowCtrl.Open();
		var be_num = KotodamaIconKind.IconNum(KotodamaIconKind.IconKind.Coin,0);
		// Coins left after paying, e.g. 500 - 300 = 200.
		var af_num = be_num - KotodamaDataManager.m_general.coodiLimitUpPrice;
		KotodamaIconKind.IconSet(playCheckIconYard,KotodamaIconKind.IconName(KotodamaIconKind.IconKind.Coin,0,0),true);
		playCheckKindLabel.SetLabelText(KotodamaIconKind.Text(KotodamaIconKind.IconKind.Coin,0,0));
		playCheckBeforeLabel.SetLabelText(be_num.ToString());
		playCheckAfterLabel.SetLabelText(af_num.ToString());
		playCheckInfoLabel.SetText(50300200,2);
	}
	public void WakuFixCheckClose() {
		playCheckWindowCtrl.Close();
	}
	
	//Step1
	void Step1PaymentListOpen() {
		Debug.Log("課金枠解放通信！");
		// The confirmation window is closed before the unlock request is sent.
		WakuFixCheckClose();
		KotodamaHttpAccessor.dress_UpCoordiLimit(OnFinishdress_UpCoordiLimit);
	}
	int OnFinishdress_UpCoordiLimit(HttpRecvData_dress_UpCoordiLimit recvData) {
		DressSetItemListUpdate();
		// Redraws every banner, then centers banner index UN_LOCK_NUM - 2, which stands for set
		// UN_LOCK_NUM - 1, and refreshes the labels.
		scrBanner.SetCenterIdx(DressSetList.UN_LOCK_NUM - 2);
		SetParam();
		Debug.Log("課金枠解放通信！:FIX");
		return 0;
	}
	#endregion
}
