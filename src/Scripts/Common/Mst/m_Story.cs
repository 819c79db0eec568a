/// <summary>
/// Master row for one story part: chapter and part numbers, unlock requirements (previous story,
/// chara level, audition, relationship level, flag), time window, point kind and volume, prize and
/// relationship rewards.
/// </summary>
public class m_Story{
	public int id;//ストーリーID
	public int charaId;//キャラID
	public int kind;//ストーリーの種類
	public enum KIND{ VIEW_WORK = 4 }//おしごとイベント(1..メイン,2..サブ,3..次章予告)
	public int storyNo;//ストーリー章
	public int partNo;//ストーリー話
	public int textId;//説明文
	public int scriptId;//動作形態一覧のID
	public int eventTextId;//イベント文
	public int needStoryId;//必要ストーリー
	public int enable;
	public int fromTime;
	public int toTime;
	public int needCharaLv;
	public int needAuditionId;
	public int needRelashipLv;
	public int exPointKind;
	public int exPointVol;
	public int prizeId;
	public int relashipVol1,relashipVol2,relashipVol3;
	public int conditionFlagNo;
}
