namespace Brinotor
{
	/// <summary>
	/// ラウンドの結果(自分側から見た勝敗)
	/// </summary>
	public enum Btl2RoundResult
	{
		/// <summary>
		/// Only two outcomes exist from our side; there is no draw value.
		/// </summary>
		Win,		// 勝ち
		Lost,		// 負け
	}
}
