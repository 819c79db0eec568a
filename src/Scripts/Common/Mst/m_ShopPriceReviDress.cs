public class m_ShopPriceReviDress
{
	public int no;
	public int lv;//img文字から抽出
	public int addVol;//増加額
}
