/*
 * Shows one shop lineup row. Init stores the row, the category, the list of NEW ids and the click
 * callback, and builds the item icon, name and cost icon once. It then calls UpdateMarket, which
 * refreshes the price, the held count and the sold-out and NEW marks. UpdateMarket can be called
 * again after a purchase. A click passes the component to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brinotor;

/// <summary>
/// ショップ ラインナップ1つ分(m_ShopLineup)の表示とボタン
/// </summary>
public class ShopComponent3 : MonoBehaviour
{
	const int HAVE_TEXT_ID = 100201;	//所持数(2:アイテム 3:衣装 4:カード)
	const int COST_TEXT_ID = 100202;	//価格

	public GameObject itemIcon;			//商品のアイコン
	public UiLabelTextId itemNameText;	//商品名
	public UiLabelTextId haveText;		//所持数(衣装・カードはレベル)
	public GameObject costIcon;			//支払いリソースのアイコン
	public UiLabelTextId costText;		//価格
	public GameObject newIcon;			//NEW
	public GameObject limitIcon;		//購入数制限あり
	public GameObject soldOutObj;		//売り切れ

	public m_ShopLineup mShopLineup { get; private set; }

	ShopProgress.ShopCategory myCategory;
	List<int> newList;
	Action<ShopComponent3> clickAction;

	void ButtonClickDelegate()
	{
		if (clickAction != null) clickAction(this);
	}

	/// <summary>初期化 new_list:NEW表示するラインナップID</summary>
	public void Init(m_ShopLineup msl, ShopProgress.ShopCategory categ, List<int> new_list, Action<ShopComponent3> click_action)
	{
		mShopLineup = msl;
		myCategory = categ;
		newList = new_list;
		clickAction = click_action;
		UIButton btn = GetComponent<UIButton>();
		// Each call adds another handler, so a second Init on the same object makes each click
		// call the callback one more time.
		EventDelegate.Add(btn.onClick, ButtonClickDelegate);

		//アイコン
		itemIcon.DestroyChildren(true);
		if (mShopLineup.imgId <= 0)
		{
			//画像がラインナップIDでない場合は報酬セットIDから
			KotodamaPrizeData.SetPrizeIcon(itemIcon, ShopPrizeSetting.GetLineup2Prize(mShopLineup));
		}
		else
		{
			KotodamaIconKind.IconSet(itemIcon, KotodamaCommon.IconName(mShopLineup.imgId));
		}
		ShopProgress.ShopLineupTextReplaceCheck(itemNameText, mShopLineup);
		haveText.SetTextId(HAVE_TEXT_ID);
		costText.SetTextId(COST_TEXT_ID);

		//支払いリソースのアイコン
		int cost_kind = mShopLineup.resourceKind;
		// The coin and crystal categories fix the cost icon kind and ignore the row's
		// resourceKind; every other category uses resourceKind.
		switch (myCategory)
		{
		case ShopProgress.ShopCategory.sCoin: cost_kind = 1; break;		//まごころ
		case ShopProgress.ShopCategory.sCrystal: cost_kind = 3; break;	//わだま
		}
		KotodamaIconKind.IconSet(costIcon, KotodamaIconKind.IconName(cost_kind, 0, 0), true);

		limitIcon.SetActive(ShopProgress.IsLimit(mShopLineup));

		UpdateMarket();
	}

	/// <summary>購入後などユーザーデータで変わる表示を更新</summary>
	public void UpdateMarket()
	{
		//価格(衣装・カードのレベルで変わる)
		costText.LabelReplaceP1ReWrite(ShopPrizeSetting.GetPrizeVol(mShopLineup));

		//所持数
		string have = ShopPrizeSetting.ItemNumString(mShopLineup);
		// An empty held string hides the label, but the label is still filled in.
		haveText.gameObject.SetActive(have != string.Empty);
		haveText.SetTextNo(ShopPrizeSetting.ItemTextNo(mShopLineup));
		haveText.LabelReplaceP1ReWrite(have);

		soldOutObj.SetActive(ShopProgress.IsSoldOut(mShopLineup));
		// newList is the list object passed to Init, so any change to it shows on the next
		// UpdateMarket.
		newIcon.SetActive(newList.Contains(mShopLineup.id));
	}
}
