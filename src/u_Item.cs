/// <summary>アイテムデータ</summary>
public class u_Item
{
    /// <summary>アイテムID</summary>
    public int itemId;
    /// <summary>個数</summary>
    public int num;
    /// <summary>既読か、1で既読</summary>
    public int isPrize;
}
