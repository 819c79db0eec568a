/// <summary>
/// Counts of cleared auditions for four difficulty levels.
/// </summary>
public class u_AuditionStat
{
	public int clearedNumEasy;
	public int clearedNumNormal;
	public int clearedNumHard;
	public int clearedNumExtra;
}
