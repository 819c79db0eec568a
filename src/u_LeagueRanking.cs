/// <summary>
/// ユーザーランキング情報
/// </summary>
public class u_LeagueRanking
{
    /// <summary>本当の順位</summary>
    public int ranking;

    /// <summary>表示上の順位</summary>
    public int showRanking;
}
