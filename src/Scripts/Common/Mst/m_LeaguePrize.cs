/// <summary>
/// Master row linking prize table no and a starting value to a prize set.
/// </summary>
public class m_LeaguePrize
{
	public int no;
	public int valueFrom;//開始値
	public int prizeSetNo;//結果となったランクの獲得品
}
