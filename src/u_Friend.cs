/// <summary>
/// Friend count, maximum, and two offer counts for the user.
/// </summary>
public class u_Friend
{
    public int num;
    public int numMax;
    public int offerNum;
    public int offeredNum;
}
