/*
 * Shows the coin purchase window. Opening it fills the product list from the m_ShopPurchaseLineup
 * master and then asks KotodamaPurchaseManager for purchases that are still waiting to be
 * received. Choosing a product starts a purchase. Each of the two callbacks refreshes the coin
 * label and may open a result message. The isPurchase flag is set before each request and cleared
 * in its callback, so product taps are ignored while a request is open.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// まごころ（コイン）購入ウィンドウ
/// 商品は m_ShopPurchaseLineup、購入はアプリ内課金（KotodamaPurchaseManager）を通す
/// </summary>
public class ChargeWindowController : WindowController
{
	const int PURCHASED_TEXT = 50300120;		// 購入済みメッセージ
	const int PURCHASE_SUCCESS_TEXT = 50359017;	//[完了][購入が完了しました]
	const int PURCHASE_FAILED_TEXT = 50359018;	//[失敗][購入に失敗しました]

	// 商品リスト
	public ScrollViewItemControll productListView;

	// 所持まごころ
	public UILabel coinLabel;

	// 購入結果のウィンドウ
	public SystemWindowController systemWindow;

	List<m_ShopPurchaseLineup> lineupList = new List<m_ShopPurchaseLineup>();

	// 課金処理中
	bool isPurchase;

	/// <summary>
	/// 購入ウィンドウを開く
	/// </summary>
	public void OpenChargeWindow()
	{
		Open();
		coinLabel.text = KotodamaDataManager.coin.ToString();

		// 商品リスト
		lineupList = KotodamaDataManager.getMst<m_ShopPurchaseLineup>();
		// ProductSelect indexes lineupList with the number it receives, so the item order must
		// match the lineup order.
		productListView.CreateScrollViewItemAction(lineupList.Count, ProductSelect);
		for (int i = 0; i < productListView.ItemList.Count; i++)
		{
			m_ShopPurchaseLineup m = lineupList[i];
			productListView.ItemList[i].GetComponentInChildren<UILabel>().text = string.Format("×{0}　￥{1}", m.vol, m.price);
		}
		productListView.ItemIn();

		// 未処理の購入があれば先に受け取る
		isPurchase = true;
		// isPurchase was set just before this call, so a product tap during the inventory check is
		// dropped until OnFinishInventory clears the flag.
		SingletonMonoBehaviour<KotodamaPurchaseManager>.instance.inventory(OnFinishInventory);
	}

	void ProductSelect(int idx)
	{
		// Only the two callbacks clear the flag, so a second tap before the first purchase ends
		// does nothing.
		if (isPurchase) return;

		isPurchase = true;
		KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		SingletonMonoBehaviour<KotodamaPurchaseManager>.instance.purchase(lineupList[idx].productId, OnFinishPurchase);
	}

	void OnFinishInventory(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
		isPurchase = false;
		coinLabel.text = KotodamaDataManager.coin.ToString();

		// 購入済みの商品を受け取った
		if (recvData.r == HttpRecvDataBase.RCode.Succeed && recvData.showPrizeBuy != null)
		{
			systemWindow.SystemWindowOpen(PURCHASED_TEXT);
		}
	}

	void OnFinishPurchase(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
		isPurchase = false;
		coinLabel.text = KotodamaDataManager.coin.ToString();

		// Any code other than Succeed is shown as a failure. The coin label has already been
		// refreshed in both cases.
		if (recvData.r != HttpRecvDataBase.RCode.Succeed)
		{
			systemWindow.SystemWindowOpen(PURCHASE_FAILED_TEXT);
			return;
		}
		systemWindow.SystemWindowOpen(PURCHASE_SUCCESS_TEXT);
	}
}
