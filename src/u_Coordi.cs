/// <summary>コーディデータ</summary> 
public class u_Coordi
{
    /// <summary> キャラID </summary>
    public int charaId;
    /// <summary> コーディナンバー </summary>
    public int no;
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

    /// <summary>
    /// Copies no and every dress slot onto target but leaves target.charaId unchanged. Any field
    /// added to this class has to be copied here too, or it will be silently kept from target.
    /// </summary>
    public void copy2existingObj(u_Coordi target)
    {
        target.no = this.no;
        target.hairDressId = this.hairDressId;
        target.clotheDressId = this.clotheDressId;
        target.handDressId = this.handDressId;
        target.legDressId = this.legDressId;

        target.acceHeadDressId = this.acceHeadDressId;
        target.acceFaceDressId = this.acceFaceDressId;
        target.acceBodyDressId = this.acceBodyDressId;
        target.acceHandDressId = this.acceHandDressId;
        target.acceLegDressId = this.acceLegDressId;
        target.acceEarDressId = this.acceEarDressId;
        target.acceMouthDressId = this.acceMouthDressId;
    }
}
