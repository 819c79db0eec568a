/// <summary>
/// Shop lineup id with a new flag and a latest time.
/// </summary>
public class u_Shop
{
    public int shopLineupId;
    public bool isNew;
    public int latestTime;
}
