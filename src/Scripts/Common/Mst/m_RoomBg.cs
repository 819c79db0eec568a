public class m_RoomBg
{
	public int bgId;//背景ID
	public int charaId;//キャラID
	public int place;//登場場所
	public int priority;//優先順位
	public int toTime;//終了日時
	public int fromTime;//開始日時
	public int toHms;//終了時刻
	public int fromHms;//開始時刻
	public int needStoryId;//解放ストーリー
	public int rate;//確率
	public int reactionId;//リアクションID
}
