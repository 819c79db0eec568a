/// <summary>ポイントデータ</summary>
public class u_Point
{
    /// <summary>ポイントの種類</summary>
    public int kind;
    /// <summary>ポイントの量</summary>
    public int vol;
    /// <summary>既読か、1で既読</summary>
    public int isPrize;
}
