namespace Brinotor
{
	/// <summary>
	/// カードを出した時の属性の相性結果(前に出ていたカードとの比較)
	/// </summary>
	public enum AttrResult
	{
		Win,		// 有利
		Lost,		// 不利
		First,		// 最初の１枚(比較なし)
		Draw,		// 同じ属性
		Match,		// 属性一致
	}
}
