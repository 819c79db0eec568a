/// <summary>衣装データ</summary>
public class u_Dress
{
    /// <summary>アイテムID</summary>
    public int dressId;
    /// <summary>レベル</summary>
    public int lv;
    /// <summary>強化レベル</summary>
    public int upLv;
}
