/*
 * Fills the purchase panel for a lineup whose prize set can hold several prizes. It builds one
 * scroll-view item per prize and passes each item's ShopComponent2 its prize id. It then draws the
 * product icon and name and shows the currency balance before and after paying the price.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

// 情報をまとめたオブジェクトクラス
public class ShopInfomation2 : MonoBehaviour {
	const int COIN_TEXT = 50100001;
	const int CRYSTAL_TEXT = 50100003;
	const int INFO_TEXT = 50359010;
	const int EVENT_ID = 24000000;

	public ScrollViewItemControll scrollView;

	public GameObject itemIcon;			// 中身購入のアイテムアイコン
	public UiLabelTextId itemNameText;		// 中身購入のアイテム名テキスト

	public RoomComponentIcon dressIcon;		// 衣装切り替えのアイテムアイコン

	public GameObject costIcon;				// 消費アイテムのアイコン
	public UiLabelTextId costNameText;		// 消費アイテムの名前
	public UiLabelTextId costBeforeText;	// 消費アイテムの今現在の所持数テキスト
	public UiLabelTextId costAfterText;		// 消費アイテムの実行後の所持数テキスト

	/*
	 * 初期化
	 */
	void Init() {
		// Clears the previous product icon's texture and destroys its child objects, so a new icon
		// is not layered over the old one.
		if(itemIcon == null) {
			return;
		}

		UITexture iconTex = itemIcon.GetComponent<UITexture>();
		iconTex.mainTexture = null;
		foreach(GameObject obj in itemIcon.GetChildren(true)) {
			Destroy(obj);
		}
	}

	/*
	 * 購入
	 */
	public void PurchaseInfomation(m_ShopLineup _mShopLineup) {
		// Init runs first so the icon set later in this method is not cleared.
		Init();

		// 商品設定
		List<m_PrizeSet> setPrize = KotodamaDataManager.getMst<m_PrizeSet>().FindAll(p => p.no == _mShopLineup.prizeSetId);
		
		if(setPrize != null) {
			Debug.Log("受け取る種類の数 = " + setPrize.Count);
			// スクロールビューのアイテムを作り、あとは流す
			scrollView.CreateScrollViewItem(setPrize.Count);
			scrollView.ItemIn();
			// スクロールビューの中身は生成できたので、パーツに報酬のIDをセットするだけ
			List<GameObject> views = scrollView.ItemList;
			for(int i = 0; i < views.Count; i++) {
				GameObject view = views[i];
				ShopComponent2 comp = view.GetComponent<ShopComponent2>();
				// If an entry lacks a ShopComponent2, the method returns here and also skips the
				// product icon, name and cost rows below.
				if(comp == null) {
					return;	// からっぽ管理
				}
				comp.Init(setPrize[i].prizeId);
			}
		}

		// An imgId of zero or less takes the icon from the lineup's prize instead of its own
		// image.
		if(_mShopLineup.imgId <= 0) {
			// 画像がラインナップIDでない場合は報酬セットIDから画像IDを見つける
			KotodamaPrizeData.SetPrizeIcon(itemIcon, ShopPrizeSetting.GetLineup2Prize(_mShopLineup));
		}
		else {
			// アイコン生成
			KotodamaIconKind.IconSet(itemIcon, Brinotor.KotodamaCommon.IconName(_mShopLineup.imgId));
		}
		ShopProgress.ShopLineupTextReplaceCheck(itemNameText, _mShopLineup);

		// 消費アイテム
		int point = 0, after = 0;
		// The after value is the balance minus the price. Example: 50 crystals and a price of 20
		// show 50 and 30. It is not clamped, and a category other than 1 to 3 leaves the cost rows
		// as they were.
		int price = ShopPrizeSetting.GetPrizeVol(_mShopLineup);
		switch (_mShopLineup.shopCateId) {
		case 1:		// スケルトン
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(1, 0, 0) );
			costNameText.SetTextId(COIN_TEXT);
			point = KotodamaDataManager.coin;
			after = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after);
			break;

		case 2:		// クリスタル
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(3, 0, 0) );
			costNameText.SetTextId(CRYSTAL_TEXT);
			point = KotodamaDataManager.crystal;
			after = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after);
			break;

		case 3:		// イベントコイン
			KotodamaIconKind.IconSet( costIcon, KotodamaIconKind.IconName(_mShopLineup.resourceKind, 0, 0) );
			costNameText.SetLabelText(KotodamaIconKind.Text(_mShopLineup.resourceKind, 0, 0));
			point = KotodamaIconKind.IconNum(_mShopLineup.resourceKind, 0);
			after = point - price;
			costBeforeText.LabelReplaceP1ReWrite(point);
			costAfterText.LabelReplaceP1ReWrite(after);
			break;
		}
	}
}
