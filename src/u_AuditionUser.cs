/// <summary>
/// PvP win and loss counts plus cleared counts for each difficulty.
/// </summary>
public class u_AuditionUser
{
	public int pvpWin;
	public int pvpLose;
	public int clearedNumEasy;
	public int clearedNumNormal;
	public int clearedNumHard;
	public int clearedNumExtra;
}
