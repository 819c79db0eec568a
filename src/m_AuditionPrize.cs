/// <summary>試験報酬設定テーブル</summary> 
public class m_AuditionPrize
{
    /// <summary>試験ID</summary>
    public int auditionId;

    /// <summary>報酬対象キャラ・このキャラが試験を行ったら、報酬を渡す</summary>
    public int charaId;

    /// <summary>スコア報酬Sの報酬種別</summary>
    public int scorePrizeS;

    /// <summary>スコア報酬Aの報酬種別</summary>
    public int scorePrizeA;

    /// <summary>スコア報酬Bの報酬種別</summary>
    public int scorePrizeB;

    /// <summary>スコア報酬Cの報酬種別</summary>
    public int scorePrizeC;

    /// <summary>コンボ報酬Sの報酬種別</summary>
    public int chainPrizeS;

    /// <summary>コンボ報酬Aの報酬種別</summary>
    public int chainPrizeA;

    /// <summary>コンボ報酬Bの報酬種別</summary>
    public int chainPrizeB;

    /// <summary>コンボ報酬Cの報酬種別</summary>
    public int chainPrizeC;

    /// <summary>達成条件報酬Sの報酬種別</summary>
    public int challPrizeS;

    /// <summary>達成条件報酬Aの報酬種別</summary>
    public int challPrizeA;

    /// <summary>達成条件報酬Bの報酬種別</summary>
    public int challPrizeB;

    /// <summary>達成条件報酬Cの報酬種別</summary>
    public int challPrizeC;
}
