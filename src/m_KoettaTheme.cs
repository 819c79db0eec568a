/// <summary>こえったテーママスタ<summary>
public class m_KoettaTheme
{
    /// <summary>
    /// Values for the side field: 1 when the character speaks in the thread and 2 when the player
    /// speaks.
    /// </summary>
    public enum Side
    {
        /// <summary>ヒロイン</summary>
        Chara = 1,
        /// <summary>プレイヤー</summary>
        Player = 2
    }

    /// <summary>
    /// Values for the needKind field. needPrm1 and needPrm2 carry the parameters of whichever kind
    /// is chosen, so their meaning changes with this value. The numbering runs from 1 to 10 without
    /// gaps.
    /// </summary>
    public enum NeedKind
    {
        LpMax = 1,
        BpMax = 2,
        PvpBpMax = 3,
        AllWorkEnd = 4,
        AuditionResult = 5,
        WorkResult = 6,
        MiniGameResult = 7,
        StoryChoice = 8,
        CharaLv = 9,
        AuditionCleare = 10
    }

    /// <summary>テーマID</summary>
	public int id;

    /// <summary>グループID</summary>
    public int groupId;

    /// <summary>キャラが発言するスレかプレイヤーが発言するスレか</summary>
    public int side;

    /// <summary>最初のトークID</summary>
    public int firstTalkId;

    /// <summary>表示順番</summary>
    public int priority;

    /// <summary>登場確率</summary>
    public int rate;

    /// <summary>このテーマを担当するキャラ</summary>
    public int charaId;

    /// <summary>仲良しレベル条件</summary>
    public int needRelashipLv;

    /// <summary>前提条件のストーリーID</summary>
    public int needStoryId;

    /// <summary>前提条件種別</summary>
    public int needKind;

    /// <summary>指定パラメータ1</summary>
    public int needPrm1;

    /// <summary>指定パラメータ2</summary>
    public int needPrm2;

    /// <summary>開始時間</summary>
    public int fromTime;

    /// <summary>終了時間</summary>
    public int toTime;

    /// <summary>開始時間（秒）</summary>
    public int fromHms;

    /// <summary>終了時間（秒）</summary>
    public int toHms;

    /// <summary>インターバル時間（秒）</summary>
    public int intervalSec;

    /// <summary>１回しか起動しないフラグ</summary>
    public int onceOnly;

    /// <summary>報酬セットNo</summary>
    public int prizeSetNo;
}
