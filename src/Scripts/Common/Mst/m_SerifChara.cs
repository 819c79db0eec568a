public class m_SerifChara
{
	public int directionId;//入力用方向id
	public int charaId;//キャラID
	public string voiceFile1;//SR音声リスト1
	public string voiceFile2;//SR音声リスト2
	public int motionId1;//motion1
	public int motionId2;//motion2
	public string motionScript1;//motionScript1
	public string motionScript2;//motionScript2
	public int coordiId;//他と違う衣装を着るパターンのマスタ
}
