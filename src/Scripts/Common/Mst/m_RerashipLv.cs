public class m_RerashipLv
{
	public int id;//label用
	public int exp;//経験値下限
	public int prizeSetId;//レベルアップ時の獲得品
}
