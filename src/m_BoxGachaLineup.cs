/// <summary>ボックスガチャ商品ラインナップマスタ</summary>
public class m_BoxGachaLineup
{
    /// <summary>ボックスガチャID</summary>
	public int boxGachaId;

    /// <summary>報酬排出セットNo</summary>
	public int prizeSetNo;

    /// <summary>ラインナップ数</summary>
	public int num;

    /// <summary>有効フラグ</summary>
    public int enable;

    /// <summary>開始時間</summary>
    public int fromTime;

    /// <summary>終了時間</summary>
    public int toTime;
}
