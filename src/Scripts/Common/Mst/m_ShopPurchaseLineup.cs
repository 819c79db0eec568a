public class m_ShopPurchaseLineup
{
	/// <summary>
	/// Every productId here is sent to Google Play as a SKU by KotodamaGoogleShop.queryInventory.
	/// </summary>
	public string productId;//商品ID
	public int vol;//配布するアイテムの量
	public int price;//日本円で購入する時の価格（税込）
}
