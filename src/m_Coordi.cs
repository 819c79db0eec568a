/// <summary>コーディマスタ</summary>
public class m_Coordi
{
    /// <summary>ID</summary>
    public int id;

    /// <summary> 髪アイテムID </summary>
    public int hairDressId;
    /// <summary> 衣装アイテムID </summary>
    public int clotheDressId;
    /// <summary> 手アイテムID </summary>
    public int handDressId;
    /// <summary> 足アイテムID </summary>
    public int legDressId;

    /// <summary> 頭アクセサリアイテムID </summary>
    public int acceHeadDressId;
    /// <summary> 顔アクセサリアイテムID </summary>
    public int acceFaceDressId;
    /// <summary> 胴体アクセサリアイテムID </summary>
    public int acceBodyDressId;
    /// <summary> 手アクセサリアイテムID </summary>
    public int acceHandDressId;
    /// <summary> 足アクセサリアイテムID </summary>
    public int acceLegDressId;
    /// <summary> 耳アクセサリアイテムID </summary>
    public int acceEarDressId;
    /// <summary> 口・首アクセサリアイテムID </summary>
    public int acceMouthDressId;
}
