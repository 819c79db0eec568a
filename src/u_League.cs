/// ユーザーリーグデータ
public class u_League
{
    //実績---------------------------

    /// <summary>リーグクラス</summary>
    public int leagueClass;

    /// <summary>順位</summary>
    public int rank;

    /// <summary>ポイント累計</summary>
    public int pointTotal;

    /// <summary>ポイント週前半</summary>
    public int pointWeek1;

    /// <summary>ポイント週後半</summary>
    public int pointWeek2;

    /// <summary>ポイント日前半</summary>
    public int pointDay1;

    /// <summary>ポイント日後半</summary>
    public int pointDay2;

    /// <summary>ポイントイベント</summary>
    public int pointEvent;

    /// <summary>勝利状況・累計勝利数</summary>
    public int winNumTotal;

    /// <summary>勝利状況・累計敗北</summary>
    public int loseNumTotal;

    /// <summary>最後に戦った時間</summary>
    public int lastBattleTime;

    /// <summary>試験データID</summary>
    public int auditionId;

    //計算--------------------------

    public int pointT { get { return pointTotal; } }

    /// <summary>
    /// Weekly points come from one of two slots picked by the manager's leagueWeekSwitchNo: 1
    /// selects pointWeek1, and any other value selects pointWeek2.
    /// </summary>
    public int pointW { get {
        return (KotodamaDataManager.leagueWeekSwitchNo == 1) ? pointWeek1 : pointWeek2;
    } }

    /// <summary>
    /// Daily points come from pointDay1 when leagueDaySwitchNo is 1 and from pointDay2 otherwise;
    /// the slot not selected keeps its stored value.
    /// </summary>
    public int pointD { get
    {
        return (KotodamaDataManager.leagueDaySwitchNo == 1) ? pointDay1 : pointDay2;
    }
    }
}
