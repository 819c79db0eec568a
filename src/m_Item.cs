/// <summary>アイテムマスタ</summary>
public class m_Item
{
    /// <summary>アイテムID</summary>
    public int id;
    /// <summary>
    /// kind1 and kind2 are plain ints, so a row may hold a value that has no name here.
    /// </summary>
    public enum Kind
    {
        RecoverStamina = 4,
        CharaType = 11,
        TimeShort = 12,
        Ability = 21,
    }
    
    /// <summary>アイテム説明テキストID</summary>
    public int textId;

    /// <summary>画像ID</summary>
    public int imgId;

    /// <summary> 効果種類１  </summary>
    public int kind1;
    /// <summary>  パラメータ１ </summary>
    public int prm11;
    /// <summary>  パラメータ２ </summary>
    public int prm12;

    /// <summary> 効果種類２ </summary>
    public int kind2;
    /// <summary> パラメータ１ </summary>
    public int prm21;
    /// <summary> パラメータ２ </summary>
    public int prm22;
}
