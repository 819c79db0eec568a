/// <summary>
/// ユーザーランキング情報
/// </summary>
public class u_LeagueMyRanking
{
    /// <summary>自分の通常リーグでの表示上の順位</summary>
    public int showRankingNormal;

    /// <summary>自分のイベントリーグでの表示上の順位</summary>
    public int showRankingEvent;

    /// <summary>自分の通常リーグでの表示状態</summary>
    public leagueRankingLabel showNormal;

    /// <summary>自分のイベントリーグでの表示状態</summary>
    public leagueRankingLabel showEvent;

    /// <summary>自分のプロデユース部隊での表示状態</summary>
    public leagueRankingLabel showProduction;
    
}
