/// <summary>デッキデータ</summary>
public class u_Deck
{
    /// <summary>対象キャラID</summary>
    public int charaId;
    /// <summary>デッキ番号</summary>
    public int no;
    /// <summary>設定台詞ID</summary>
    public int serifId;
}
