/// <summary>各種判定マスタ</summary>
public class m_Judge
{
    /// <summary>判定ID</summary>
    public int id;

    /// <summary>No</summary>
    public int no;

    /// <summary>判定範囲From</summary>
    public int fromNum;

    /// <summary>判定範囲To</summary>
    public int toNum;

    /// <summary>レート判定用</summary>
    public int rate;

    /// <summary>
    /// Integer column without a summary, set per judge id and No alongside the range and rate
    /// fields.
    /// </summary>
    public int tgtExtra;

    /// <summary>
    /// Integer column without a summary, placed next to tgtExtra.
    /// </summary>
    public int trgExtraParam;

    /// <summary>効果種別</summary>
    public int eftType;

    /// <summary>効果パラメータ</summary>
    public int eftParam;

    //以下、判定指定テキスト群

    /// <summary>条件テキストID</summary>
    public int conditionTextId;

    /// <summary>失敗テキストID</summary>
    public int failedTextId;

    /// <summary>情報テキストID</summary>
    public int infoTextId;

    /// <summary>カードの種類</summary>
    public int cardLimitation;
}
