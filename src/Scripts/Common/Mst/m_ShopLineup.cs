public class m_ShopLineup
{
	public int id;//連番
	public int shopCateId;//ラインナップが含まれるセリフショップカテゴリ
	public int textId;
	public int imgId;
	public int prizeSetId;//特典セットのID
	/// <summary>
	/// Each cap is checked on its own, and 0 turns that cap off, so all three at 0 means no limit.
	/// </summary>
	public int maxInDay;//日購入可能上限数(0は全期間なし)
	public int maxInMonth;//月購入可能上限数(0は全期間なし)
	public int maxInLifetime;//生涯購入可能上限数(0は全期間なし)
	public int resourceKind;//リソース種別
	public int resourceVol;//リソース数
	public int shopPriceReviNo;//リソース数に対する係数のNo
	public int fromTime;//開始日時
	public int toTime;//終了日時
}
