/// <summary>
/// Master row giving a crystal count num for a serif rarity.
/// </summary>
public class m_SerifCrystalNum
{
	public int rarity;
	public int num;
}
