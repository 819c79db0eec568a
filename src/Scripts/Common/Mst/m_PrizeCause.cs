/// <summary>
/// Master row pairing a prize cause id with its text id.
/// </summary>
public class m_PrizeCause
{
	public int id;
	public int textId;
}
