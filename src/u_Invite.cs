/// <summary>
/// Invite code, a count, whether a code was used, and the code that was used.
/// </summary>
public class u_Invite
{
    public string code;
    public int num;
    public bool used;
    public string usedCode;
}
