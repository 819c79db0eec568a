/// <summary>
/// Holds one condition flag number for the user.
/// </summary>
public class u_ConditionFlag
{
	public int no;
}
