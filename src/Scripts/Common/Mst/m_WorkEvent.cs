public class m_WorkEvent {
	public int eventGroupNo;//イベントグループ
	public int charaId;//選択対象キャラID
	public int storyId;//便りボタンから始まるストーリー
	public int rate;//選出率
	public int enable;//ストーリーID方式では役に立たないのでバグチェック用
	public int startTime;//ストーリーID方式では役に立たないのでバグチェック用
	public int endTime;//ストーリーID方式では役に立たないのでバグチェック用
}
