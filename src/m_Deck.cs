/// <summary>デッキデータ</summary>
public class m_Deck
{
    /// <summary>デッキID</summary>
    public int id;

    /// <summary>台詞デッキ</summary>
    public string serifDeck;
}
