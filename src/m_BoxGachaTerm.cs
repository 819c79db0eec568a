/// <summary>ボックスガチャ期間マスタ</summary>
public class m_BoxGachaTerm
{
    /// <summary>ボックスガチャID</summary>
	public int boxGachaId;

    /// <summary>期間From</summary>
	public int fromTime;

    /// <summary>期間To</summary>
    public int toTime;

    /// <summary>対象画像ID</summary>
    public int imgId;
}
