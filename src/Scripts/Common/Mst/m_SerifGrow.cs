public class m_SerifGrow
{
	/// <summary>
	/// Takes the same value as m_Serif.serifGrowType.
	/// </summary>
	public int type;//帰属するセリフ系統タイプ
	public int lv;//レベル
	public int scoreGrowRate;//基本スコアに対する上乗せ率倍率値
	public int nextSerifNum;//次のレベルに必要な数
}
