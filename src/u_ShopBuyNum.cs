/// <summary>
/// Purchase count for a shop lineup id within a term: day, month or lifetime.
/// </summary>
public class u_ShopBuyNum
{
    public int shopLineupId;
    public int term;
    public enum Term
    {
        Day = 20,
        Month = 40,
        Lifetime = 99
    }
    public int num;
}
