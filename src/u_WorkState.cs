/// <summary> ユーザー仕事状況データ </summary>
public class u_WorkState
{
    /// <summary> キャラID </summary>
    public int charaId;

    /// <summary> 仕事ID </summary>
    public int workId;

    /// <summary>開始回数</summary>
    public int startCount;
}
