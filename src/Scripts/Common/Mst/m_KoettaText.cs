public class m_KoettaText
{
	public int id;//文言ID
	public enum Kind{//リアクションの素材
		Text=0,//文言
		Voice=1,//音声
		Stamp=2,//スタンプ
		Image=3,//画像
	}
	/// <summary>
	/// Holds a Kind value as an int, 0 to 3; prm is read according to it.
	/// </summary>
	public int kind;//リアクションの素材
	public string prm;//素材情報
}
