/// <summary>
/// Master row for one prize: a kind plus two int parameters.
/// </summary>
public class m_Prize
{
	public int id;
	public int kind;
	public int prm1;
	public int prm2;
}
