/// <summary>
/// Master row for a work: requirements to start it (chara level, audition, time window, stamina,
/// resource), its term, three end states each paired with a prize set, dress settings, and
/// mini-game settings that can shorten the time and raise prizes.
/// </summary>
public class m_Work{
	public int id;
	public int textId;
	public int cate;
	public int grade;
	public int color;
	public int eventGroupNo;
	public int needCharaLv;
	public int needAuditionId;
	public int startTime;
	public int endTime;
	public int term;
	public int stamina;//仕事開始時にかかるスタミナ
	public int resourceKind;//スタートに必要となるもの
	public int resourcePrm1;//消費するリソース量
	public int resourcePrm2;//無料消費するリソース量
	public int endState1;
	public int prizeSetId1;
	public int endState2;
	public int prizeSetId2;
	public int endState3;
	public int prizeSetId3;
	public int dressId;//コーデのキャッシュで必要
	public int dressReviseRate;//服パラ補正係数
	public int miniGameKind;//仕事で行なわれるミニゲーム種類
	public int miniGameNo;//仕事で行なわれるミニゲームの規定回数
	public int miniGameRelashipExp;//仕事のミニゲームで獲得する解放ポイント
	public int miniGamePrizeStepNo;//仕事で行なわれるミニゲーム達成度報酬セットステップ No
	public int miniGameTimeShortening; // ミニゲーム成功後に短縮される仕事時間（単位は秒
	public int miniGamePrizeRevice; // ミニゲーム成功後に上方修正される報酬量（単位は％
}
