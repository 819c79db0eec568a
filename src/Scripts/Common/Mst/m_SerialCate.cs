public class m_SerialCate
{
	public int id;//シリアルコードグループID
	public int textId;//シリアル名
	public int prizeSetNo;//特典品
	public int allowDuplicate;//複数受取可能か
	public int fromTime;//使用可能開始日時
	public int toTime;//使用可能終了日時
	public int playHours;//再利用可能時間
}
