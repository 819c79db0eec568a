/// <summary>
/// Master row placing one prize id in prize set no.
/// </summary>
public class m_PrizeSet
{
	public int no;
	public int prizeId;
}
