/// <summary>u_SerialCode</summary>
public class u_SerialCode
{
    /// <summary>シリアルコードカテゴリーID</summary>
    public int serialCateId;
    /// <summary>登録時刻</summary>
    public int regTime;
}
