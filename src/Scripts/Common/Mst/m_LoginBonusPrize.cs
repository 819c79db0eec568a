/// <summary>
/// Master row giving the prize set for a bonus sheet and day.
/// </summary>
public class m_LoginBonusPrize
{
	public int loginBonusId;
	public int sheetNo;
	public int day;
	public int prizeSetNo;
}
