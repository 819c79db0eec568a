/*
 * Builds the confirmation panel that a shop shows before a lineup item is bought, and the variants
 * for a top-up, lacking currency, sold-out and over-limit. Every public entry point first calls
 * Init to clear the product icon left from the last use. It then toggles the parent objects and
 * sets labels from the text tables, and SetIconText draws the product icon and name. The purchase
 * and shortage paths read the first prize of the lineup's prize set. Dress prizes go through
 * SetDressData and ChangeParam, which fill eight before/after stat rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using Brinotor;

// 情報をまとめたオブジェクトクラス
public class ShopInfomation : MonoBehaviour {
	const int COIN_TEXT = 50100001;
	const int CRYSTAL_TEXT = 50100003;
	const int INFO_TEXT = 50359010;

	/// <summary>
	/// Pieces of child paths looked up under each stat row; ChangeParam joins them, so TYPE + PARAM
	/// finds "TypeLabelSet/Label".
	/// </summary>
	const string TYPE = "TypeLabelSet/";
	const string PARAM = "Label";
	const string PLUS = "PlusLabel";
	const string MINOUS = "MinousLabel";
	const string CHANGE = "LabelRa";

	public GameObject itemIcon;			// 中身購入のアイテムアイコン
	public UiLabelTextId itemNameText;		// 中身購入のアイテム名テキスト

	public RoomComponentIcon dressIcon;		// 衣装切り替えのアイテムアイコン
	public UIButtonOnOff buttonSwitching;	// 衣装の切り替え
	/// <summary>
	/// ChangeParam and SetDressData read indices 0 to 7 of this list, so the inspector must fill at
	/// least eight rows.
	/// </summary>
	public List<GameObject> dressParamList;	// 衣装の切り替えのパラメータ

	public GameObject posseIcon;			// 所持品のアイコン
	public GameObject posseMark;			// 所持品のマーク（所持しているマークなのでマークのみ）
	public UiLabelTextId posseNameText;		// 所持品の名前テキスト
	public UiLabelTextId posseBeforeText;	// 所持品の今現在の所持数テキスト
	public UiLabelTextId posseAfterText;	// 所持品の実行後の所持数テキスト

	public GameObject costIcon;				// 消費アイテムのアイコン
	public UiLabelTextId costNameText;		// 消費アイテムの名前
	public UiLabelTextId costBeforeText;	// 消費アイテムの今現在の所持数テキスト
	public UiLabelTextId costAfterText;		// 消費アイテムの実行後の所持数テキスト

	public UiLabelTextId titleText;			// タイトルテキスト
	public UiLabelTextId infoText;			// 情報テキスト
	public GameObject LabelInfoObj;			// 変更後表記の親オブジェクト
	public GameObject CheckObj;				// 変更後表記と実行と戻るボタンの親オブジェクト
	public UiLabelTextId applyButtonText;	// 実行ボタンテキスト
	public UiLabelTextId cancelButtonText;	// 戻るボタンテキスト

	public GameObject beforeAfterObj;

	// カード専用
	public GameObject cardGaugeObj;
	public UiLabelTextId cardGaugeLabel;
	public UISprite cardGaugeSpr;
	
	/*
	 * 初期化
	 */
	void Init() {
		// Hidden on every reset; only SetDressData turns it on again, so a non-dress prize never
		// shows the dress switch.
		buttonSwitching.gameObject.SetActive(false);

		// Without an item icon there is nothing to clear; the switch button above is still hidden.
		if(itemIcon == null) {
			return;
		}

		UITexture iconTex = itemIcon.GetComponent<UITexture>();
		iconTex.mainTexture = null;
		// Child objects under the icon are removed so the next icon built by SetIconText does not
		// sit on top of the last one; Unity destroys them at the end of the frame.
		foreach(GameObject obj in itemIcon.GetChildren(true)) {
			Destroy(obj);
		}
	}

	// 衣装の切り替えのデータ設定
	void SetDressData(u_Dress _uDress, int _upLv) {
		if(_uDress == null) {
			return;
		}

		// The shown levels come from the master dress record's MyDressLevel; only the dress id of
		// _uDress is used here.
		Brinotor.Dress dress = SingletonMonoBehaviour<AllCsvList>.instance.GetDress2Id(_uDress.dressId);
		if(dress == null){
			return;
		}

		buttonSwitching.gameObject.SetActive(true);
		buttonSwitching.SwitchOnActive();

		Brinotor.CharaTypeParam beforeParam = dress.TargetLvTypeParam(dress.MyDressLevel);
		// Each row compares stats at the current level with the stats _upLv levels higher; with
		// _upLv 0 both sides match and ChangeParam shows no change marker.
		Brinotor.CharaTypeParam afterParam = dress.TargetLvTypeParam(dress.MyDressLevel + _upLv);

		// Stat types are numbered 1 to 8 by TypeParamGet, so row i shows type i + 1.
		for(int i = 0; i < 8; i++) {
			ChangeParam(dressParamList[i], beforeParam.TypeParamGet(i + 1), afterParam.TypeParamGet(i + 1));
		}
	}

	// 変更のあるパラメータの変更をする
	void ChangeParam(GameObject _obj, int _beforeP, int _afterP) {
		// The base label always shows the old value, and the change label is hidden until a branch
		// below shows it again.
		UiLabelTextId label = _obj.transform.FindChild(TYPE + PARAM).GetComponent<UiLabelTextId>();
		label.LabelReplaceP1ReWrite(_beforeP);

		label = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
		label.gameObject.SetActive(false);

		// Example: 3 to 5 shows the plus label with 5 and the change label with text number 1 and
		// a difference of 2. Any drop to zero or above, such as 4 to 1, leaves only the base label
		// shown. Equal values fall into the else branch.
		if(_afterP > _beforeP) {
			label = _obj.transform.FindChild(TYPE + PLUS).GetComponent<UiLabelTextId>();
			if(_afterP > 0) {
				label.gameObject.SetActive(true);
				label.LabelReplaceP1ReWrite(_afterP);

				label = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
				label.gameObject.SetActive(true);
				label.SetTextNo(1);
				label.LabelReplaceP1ReWrite(_afterP - _beforeP);
			}
			else {
				label.gameObject.SetActive(false);
			}

			label = _obj.transform.FindChild(TYPE + MINOUS).GetComponent<UiLabelTextId>();
			label.gameObject.SetActive(false);
		}
		else {
			label = _obj.transform.FindChild(TYPE + MINOUS).GetComponent<UiLabelTextId>();
			// Example: 2 to -3 shows the minus label with -3 and the change label with text number
			// 2 and a difference of 5.
			if(_afterP < 0) {
				label.gameObject.SetActive(true);
				label.LabelReplaceP1ReWrite(_afterP);

				label = _obj.transform.FindChild(TYPE + CHANGE).GetComponent<UiLabelTextId>();
				label.gameObject.SetActive(true);
				label.SetTextNo(2);
				label.LabelReplaceP1ReWrite(_beforeP - _afterP);
			}
			else {
				label.gameObject.SetActive(false);
			}

			label = _obj.transform.FindChild(TYPE + PLUS).GetComponent<UiLabelTextId>();
			label.gameObject.SetActive(false);
		}
	}

	/*
	 * 購入
	 */
	public void PurchaseInfomation(m_ShopLineup _mShopLineup) {
		// Purchase mode hides the info block and shows the block with the before/after rows and
		// the confirm and back buttons.
		LabelInfoObj.SetActive(false);
		CheckObj.SetActive(true);
			
		posseMark.SetActive(false);
		posseBeforeText.gameObject.SetActive(false);
		posseAfterText.gameObject.SetActive(false);

		// Init runs after the mark and count labels are hidden but before any icon is built, so
		// the icon set below survives the reset.
		Init();

		titleText.SetTextId(INFO_TEXT);
		applyButtonText.SetTextId(INFO_TEXT);
		applyButtonText.SetTextNo(3);
		cancelButtonText.SetTextId(INFO_TEXT);
		cancelButtonText.SetTextNo(4);

		// The product itself is drawn first; the block below fills in the owned-item row with what
		// the player will receive.
		SetIconText(_mShopLineup);

		// 商品設定
		List<m_PrizeSet> setPrize = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);
		
		beforeAfterObj.SetActive(true);
		cardGaugeObj.SetActive(false);
		
		if(setPrize != null) {
			Debug.Log("受け取る種類の数 = " + setPrize.Count);
			
			// 必要首も大変だから特別扱い
			m_Prize prize =	KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == setPrize[0].prizeId).FirstOrDefault();
            // Without a prize record the method returns here and skips the cost rows at the end,
            // which keep their earlier text.
            if ( prize == null ) return;
			// For this kind, prm1 is an item id and prm2 is the count received. Example: holding 3
			// with prm2 = 5 shows 3 then 8; an unheld item starts from 0.
			if (prize.kind == (int)PrizeKind.Type.NeckErrand) {
				m_Item item = KotodamaDataManager.getMst<m_Item>().Where(p => p.id == prize.prm1).FirstOrDefault();
				KotodamaIconKind.IconSet(posseIcon, Brinotor.KotodamaCommon.IconName(item.imgId));
				posseNameText.SetTextId(item.textId);

				posseMark.SetActive(true);
				int hidden = 0, after = 0;
				u_Item haveItem = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == item.id).FirstOrDefault();
				if(haveItem != null) {
					hidden = haveItem.num;
				}
				after = hidden + prize.prm2;

				posseBeforeText.gameObject.SetActive(true);
				posseAfterText.gameObject.SetActive(true);
				posseBeforeText.LabelReplaceP1ReWrite(hidden);
				posseAfterText.LabelReplaceP1ReWrite(after);
			}
			else {
				// 必要性チェック
				KotodamaPrizeData.SetPrizeIcon(posseIcon, prize); // アイテムのアイコンをセット
				KotodamaPrizeData.SetPrizeText(posseNameText, prize); // 名前をセット
				
				int hidden = 0, after = 0, upLv = 0;
				// For dresses, prm1 is the dress id and prm2 is the levels gained.
				if (prize.kind == (int)PrizeKind.Type.Dress) {
					// 衣装の場合
					posseMark.SetActive(true);
					u_Dress haveDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == prize.prm1).FirstOrDefault();
					if(haveDress == null) {
						hidden = 0;
						posseMark.SetActive(false);
						posseBeforeText.gameObject.SetActive(false);
						after = hidden + prize.prm2;
						posseAfterText.gameObject.SetActive(true);
						posseAfterText.LabelReplaceP1ReWrite(after);

						haveDress = new u_Dress();
						haveDress.dressId = prize.prm1;
						upLv = 0;
					}
					else {
						hidden = haveDress.lv;
						posseBeforeText.gameObject.SetActive(true);
						posseBeforeText.LabelReplaceP1ReWrite(hidden);
						// The owned level is shown as "+lv", and the after label as "+(lv +
						// prm2)".
						posseBeforeText.SetLabelText("+" + hidden);
						after = hidden + prize.prm2;
						posseAfterText.gameObject.SetActive(true);
						posseAfterText.LabelReplaceP1ReWrite(after);
						posseAfterText.SetLabelText("+" + after);
						upLv = prize.prm2;
					}
					SetDressData(haveDress, upLv);
				}
				else if (prize.kind == (int)PrizeKind.Type.Serif) {
					// カードの場合
					posseMark.SetActive(true);
					u_Serif haveSerif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == prize.prm1).FirstOrDefault();
					if(haveSerif == null) {
						hidden = 0;
						posseMark.SetActive(false);
						posseBeforeText.gameObject.SetActive(false);
						after = hidden + prize.prm2;
						posseAfterText.gameObject.SetActive(true);
						posseAfterText.LabelReplaceP1ReWrite(after);
					}
					else {
						// For an owned card, the before/after counts are swapped for the card's
						// level gauge. The gauge is built from the master card's character and the
						// owned level.
						beforeAfterObj.SetActive(false);
						cardGaugeObj.SetActive(true);

						m_Serif mSerif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == haveSerif.serifId).FirstOrDefault();
						Card card1 = new Card(mSerif.charaId, haveSerif.serifId, haveSerif.lv);
						CardDetail.NextGaugeAndLabel(card1, cardGaugeLabel, cardGaugeSpr);
					}
				}
				else {
					// For any other prize kind, only the amount received is shown, with no held
					// count.
					posseMark.SetActive(false);
					after = prize.prm2;
					posseBeforeText.gameObject.SetActive(false);
					posseAfterText.gameObject.SetActive(true);
					posseAfterText.LabelReplaceP1ReWrite(after);
				}
			}
		}

		// 消費アイテム
		int point = 0, after2 = 0;
		// The balance after purchase is the current balance minus the lineup price. Example: 1000
		// held and a price of 300 show 1000 and 700. The result is not clamped, so it can go
		// negative. A category other than 1 to 3 leaves the cost rows untouched.
		int price = ShopPrizeSetting.GetPrizeVol(_mShopLineup);
		switch (_mShopLineup.shopCateId) {
		case 1:		// スケルトン
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(1, 0, 0) );
			costNameText.SetTextId(COIN_TEXT);
			point = KotodamaDataManager.coin;
			after2 = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after2);
			break;

		case 2:		// クリスタル
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(3, 0, 0) );
			costNameText.SetTextId(CRYSTAL_TEXT);
			point = KotodamaDataManager.crystal;
			after2 = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after2);
			break;

		case 3:		// イベントコイン
			// Event currency gets its icon, name and held count from the lineup's resourceKind
			// instead of a fixed currency.
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(_mShopLineup.resourceKind, 0, 0) );
			costNameText.SetLabelText(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));
			point = KotodamaIconKind.IconNum(_mShopLineup.resourceKind, 0);
			after2 = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after2);
			break;
		}
	}

	/*
	 * 振り込み
	 */
	public void ChargeInfomation(m_ShopLineup _mShopLineup) {
		Init();

		// The non-purchase modes show the info block and hide the before/after block with its
		// buttons; each mode uses one text table for the title, info, and button labels.
		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		titleText.SetTextId(50359012);
		infoText.SetTextId(50359012);
		infoText.SetTextNo(2);
	
		applyButtonText.SetTextId(50359012);
		applyButtonText.SetTextNo(3);
		cancelButtonText.SetTextId(50359012);
		cancelButtonText.SetTextNo(4);

		SetIconText(_mShopLineup);
	}

	/*
	 * 不足
	 */
	public void ShortageInfomation(m_ShopLineup _mShopLineup) {
		// The cancel label is not set here, unlike in ChargeInfomation, so it keeps whatever text
		// it had before.
		Init();

		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		titleText.SetTextId(50359013);
		infoText.SetTextId(50359013);
		infoText.SetTextNo(2);
	
		applyButtonText.SetTextId(50359013);
		applyButtonText.SetTextNo(3);

		SetIconText(_mShopLineup);

		// 商品設定
		List<m_PrizeSet> setPrize = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);

		if(setPrize != null) {
			// 必要性チェック
			m_Prize prize =	KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == setPrize[0].prizeId).FirstOrDefault();
            if ( prize == null ) return;
			// A dress prize still shows its stat rows here, with the levels to be gained if owned,
			// so the player sees what they are missing out on.
			if (prize.kind == (int)PrizeKind.Type.Dress) {
				u_Dress haveDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == prize.prm1).FirstOrDefault();
				int upLv = 0;
				if(haveDress == null) {
					haveDress = new u_Dress();
					haveDress.dressId = prize.prm1;
					upLv = 0;
				}
				else {
					upLv = prize.prm2;
				}
				SetDressData(haveDress, upLv);
			}
		}

		// 不足しているポイント設定
		switch (_mShopLineup.shopCateId) {
		case 1:		// ポイント
			break;

		case 2:		// ポイント
			infoText.LabelReplaceP1ReWrite(SingletonMonoBehaviour<AllCsvList>.instance.GetText(CRYSTAL_TEXT, 1));
			break;

		case 3:		// ポイント
			infoText.LabelReplaceP1ReWrite(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));
			break;
		}
	}

	/*
	 * 売り切れ
	 */
	public void SoldOutInfomation(m_ShopLineup _mShopLineup) {
		Init();

		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		titleText.SetTextId(50359014);
		infoText.SetTextId(50359014);
		infoText.SetTextNo(2);
	
		applyButtonText.SetTextId(50359014);
		applyButtonText.SetTextNo(3);

		SetIconText(_mShopLineup);
		
		// 商品設定
		List<m_PrizeSet> setPrize = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);

		if(setPrize != null) {
			// 必要性チェック
			m_Prize prize = KotodamaDataManager.getMst<m_Prize>().Where(p => p.id == setPrize[0].prizeId).FirstOrDefault();
            if (prize == null) return;
			if (prize.kind == (int)PrizeKind.Type.Dress) {
				u_Dress haveDress = KotodamaDataManager.getUser<u_Dress>().Where(p => p.dressId == prize.prm1).FirstOrDefault();
				int upLv = 0;
				if(haveDress == null) {
					haveDress = new u_Dress();
					haveDress.dressId = prize.prm1;
					upLv = 0;
				}
				else {
					upLv = prize.prm2;
				}
				SetDressData(haveDress, upLv);
			}
		}
	}

	/*
	 * 上限
	 */
	public void OverLimitInfomation(m_ShopLineup _mShopLineup) {
		Init();

		LabelInfoObj.SetActive(true);
		CheckObj.SetActive(false);

		titleText.SetTextId(50359015);
		infoText.SetTextId(50359015);
		infoText.SetTextNo(2);
	
		applyButtonText.SetTextId(50359015);
		applyButtonText.SetTextNo(3);

		SetIconText(_mShopLineup);
	}

	void SetIconText(m_ShopLineup _mShopLineup) {
		// An imgId of zero or less means the lineup has no image of its own, so the icon comes
		// from the prize the lineup maps to.
		if(_mShopLineup.imgId <= 0) {
			// 画像がラインナップIDでない場合は報酬セットIDから画像IDを見つける
			KotodamaPrizeData.SetPrizeIcon(itemIcon, ShopPrizeSetting.GetLineup2Prize(_mShopLineup));
		}
		else {
			// アイコン生成
			KotodamaIconKind.IconSet(itemIcon, Brinotor.KotodamaCommon.IconName(_mShopLineup.imgId));
		}
		ShopProgress.ShopLineupTextReplaceCheck(itemNameText, _mShopLineup);
	}
}
