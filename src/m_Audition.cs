/*
 * Holds one audition row: difficulty, battle kind, display category, judging and rule settings,
 * rewards, required story or condition, serif counts per emotion, and score, combo and challenge
 * thresholds for grades S to C. The capitalized properties expose its schedule (start, end,
 * weekday and seconds-of-day window) through a private lookup in the audition-term table, cached
 * per current time. When this audition has no term rows, the properties return the row's own
 * schedule fields. When it has term rows, they return the first term active now, or a default term
 * if none is active.
 */
using System;
using System.Linq;

public class m_Audition
{
    public enum Difficult
    {
        None = 0,
        Easy = 1,
        Normal = 2,
        Hard = 3,
        ExHard = 4
    }

    public enum BattleKind
    {
        Npc = 1, /*楽曲 VS NPC*/
        Pc = 2, /*楽曲 VS ユーザ*/
        Solo = 3, /*楽曲 VS SOLO*/
        Tutorial = 4, /* TUTORIAL */
        Work = 5, /* Work */
    }

    /// <summary>試験データID</summary>
	public int id;

    /// <summary>シリーズとしての試験No</summary>
    public int no;

    /// <summary>難易度</summary>
    public int difficulty;

    /// <summary>試験名称</summary>
    public int textId;

    /// <summary>試験画像ID</summary>
    public int imgId;

    /// <summary>試験ロゴ画像ID</summary>
    public int logoId;

    /// <summary>試験で使用されるBGMのId</summary>
	public int bgmId;

    /// <summary>試験を象徴する色（ゲージ色とか）</summary>
    public int color;

    /// <summary>試験NPCデータ名</summary>
    public int npcListNo;

    /// <summary>使用するデッキID</summary>
    public int deckId;

    /// <summary>バトル区分</summary>
    public int battleKind;

    /// <summary>攻撃実行座標になるまでの時間（秒）</summary>
    public int attackSecond;

    /// <summary>表示カテゴリー</summary>
    public int showCate;
    public enum ShowCate
    {
        /// <summary>一人で歌う通常オーディション</summary>
        Solo = 1,
        /// <summary>チームで歌う通常オーディション</summary>
        Vs = 2,
        /// <summary>一人で歌うイベントオーディション</summary>
        SoloEvent = 3,
        /// <summary>チームで歌うイベントオーディション</summary>
        VsEvent = 4,
        /// <summary>チュートリアル用</summary>
        Tutorial = 5,
        /// <summary>仕事用</summary>
        Work = 6,
        /// <summary>特訓用一人で歌う通常オーディション</summary>
        SoloBattle = 7,
        /// <summary>新商品発表</summary>
        newGoodsAboutTo = 8,
        /// <summary>リーグ用</summary>
        SHOW_CATE_LEAGUE = 9,
    }

    /// <summary>判定種別</summary>
    public int judgeKind;
    public enum JudgeKind
    {
        ///<summary>指定した台詞種別で、規定セット数以上獲得する</summary>
        WinSetNum = 1,
        ///<summary>指定した台詞種別のスコアの合計が規定値を上回ること</summary>
        WinTotalScore = 2,
        ///<summary>指定した台詞種別のスコア合計が規定値以上であること</summary>
        ReacheTotalScore = 3,
        ///<summary>回数制限指定</summary>
        JudgeClearNum = 4
    }

    /// <summary>判定パラメータ</summary>
    public int judgePrm;

    /// <summary>ルール種別</summary>
    public int ruleKind;

    /// <summary>ルールパラメータ</summary>
    public int rulePrm;

    /// <summary>１小節分のコスト</summary>
    public int roundCost;

    /// <summary>１小節分の台詞の数</summary>
	public int roundSerifNum;

    /// <summary>本番開始してからの小節数</summary>
	public int honban;

    /// <summary>PVP開始時のウェイト時間</summary>
	public int pvpWaitTime;

    /// <summary>ライフ</summary>
    public int life;

    /// <summary>報酬種別</summary>
    public int pointKind;

    /// <summary>報酬量</summary>
    public int pointVol;

    /// <summary>判定ID</summary>
    public int judgeId;

    /// <summary>シリアルコードカテゴリーID</summary>
    public int serialCateId;

    /// <summary>必要なストーリーID</summary>
    public int needStoryId;

    /// <summary>必要な条件フラグNo</summary>
    public int needConditionFlagNo;

    /// <summary>有効フラグ</summary>
    public int enable;

    /// <summary>試験開始時間</summary>
    public int startTime;

    /// <summary>試験終了時間</summary>
    public int endTime;

    /// <summary>実施曜日</summary>
    public int dayOfWeek;

    /// <summary>開始時間（秒）</summary>
    public int fromHms;

    /// <summary>終了時間（秒）</summary>
    public int toHms;

    /// <summary>必要な事前クリア試験のID</summary>
    public int needAuditionId;

    /// <summary>元気台詞数</summary>
    public int happySign;
    /// <summary>怒り台詞数</summary>
    public int angrySign;
    /// <summary>素直台詞数</summary>
    public int sorrySign;
    /// <summary>笑顔台詞数</summary>
    public int funnySign;
    /// <summary>愛情台詞数</summary>
    public int loveSign;
    /// <summary>つんでれ台詞数</summary>
    public int hateSign;
    /// <summary>ねつい台詞数</summary>
    public int desireSign;
    /// <summary>クール台詞数</summary>
    public int braveSign;

    /// <summary>S評価のスコア値</summary>
    public int scoreS;
    /// <summary>A評価のスコア値</summary>
    public int scoreA;
    /// <summary>B評価のスコア値</summary>
    public int scoreB;
    /// <summary>C評価のスコア値</summary>
    public int scoreC;

    /// <summary>S評価のコンボ数</summary>
    public int chainS;
    /// <summary>A評価のコンボ数</summary>
    public int chainA;
    /// <summary>B評価のコンボ数</summary>
    public int chainB;
    /// <summary>C評価のコンボ数</summary>
    public int chainC;

    /// <summary>S評価の達成条件種別</summary>
    public int challSKind;
    /// <summary>達成条件パラメータ1</summary>
    public int challSPrm1;
    /// <summary>達成条件パラメータ2</summary>
    public int challSPrm2;

    /// <summary>A評価の達成条件種別</summary>
    public int challAKind;
    /// <summary>達成条件パラメータ1</summary>
    public int challAPrm1;
    /// <summary>達成条件パラメータ2</summary>
    public int challAPrm2;

    /// <summary>B評価の達成条件種別</summary>
    public int challBKind;
    /// <summary>達成条件パラメータ1</summary>
    public int challBPrm1;
    /// <summary>達成条件パラメータ2</summary>
    public int challBPrm2;

    /// <summary>C評価の達成条件種別</summary>
    public int challCKind;
    /// <summary>達成条件パラメータ1</summary>
    public int challCPrm1;
    /// <summary>達成条件パラメータ2</summary>
    public int challCPrm2;

    /// 試験用期間マスタ---------------------
    private int chk_time = -1; //キャッシュ時刻
    /// <summary>
    /// Term found by the last lookup, valid while chk_time equals the manager's current time. Null
    /// means this audition has no term rows, and that result is cached like any other.
    /// </summary>
    private m_AuditionTerm _maTerm = null; //キャッシュしているデータ

    /// <summary>現在時間に該当する試験用期間マスタを取得</summary>
    private m_AuditionTerm maTerm
    {
        // Each property below reads maTerm twice, once to test for null and once for the value.
        // The time check makes the second read return the cached term instead of scanning the
        // table again.
        get
        {
            int now_time = KotodamaDataManager.nowTime;
            if (chk_time == now_time)
            {
                return _maTerm;
            }
            else
            {
                // The time is recorded before the scan, so the null and default outcomes are
                // cached too. An audition without an active term is not rescanned until the time
                // changes.
                chk_time = now_time;
                _maTerm = null;
                // Scans every audition-term row for this id. Table order decides which term wins
                // when several are active at once.
                var maTermList = KotodamaDataManager.getMst<m_AuditionTerm>().Where(p => p.auditionId == this.id).ToList();
                // Returning null here makes the properties below use this row's own schedule
                // fields.
                if (maTermList.Count == 0) return _maTerm; // 対象の試験が無いケース
                foreach (var x in maTermList)
                {
                    // A term must pass the absolute start/end check and then the weekday and
                    // seconds-of-day check.
                    if (!KotodamaDataManager.CheckNowTime(x.startTime, x.endTime)) continue;
                    if (!KotodamaDataManager.CheckToDaySecAndDayOfWeek(x.dayOfWeek, x.fromHms, x.toHms)) continue;
                    // The first term that passes both checks wins, and later terms are not
                    // examined.
                    _maTerm = x; //みつけた
                    return _maTerm;
                }
                // 現在実施中の試験が存在しないケース
                _maTerm = new m_AuditionTerm();
                // Term rows exist but none is active now. A new term with these fixed start and
                // end values and zero weekday, fromHms and toHms is cached and returned, so the
                // properties report this default schedule rather than the row's own fields.
                _maTerm.startTime = 1000000000;
                _maTerm.endTime = 1100000000;
                return _maTerm;
            }
        }
    }

    /// <summary>
    /// Start time of the active term, or of the default term when terms exist but none is active.
    /// This row's startTime is used only when no term row exists for the id.
    /// </summary>
    public int StartTime { get { return maTerm == null ? this.startTime : maTerm.startTime; } }

    /// <summary>
    /// End time, chosen the same way as StartTime.
    /// </summary>
    public int EndTime { get { return maTerm == null ? this.endTime : maTerm.endTime; } }

    /// <summary>
    /// Weekday value, chosen the same way; the default term gives 0.
    /// </summary>
    public int DayOfWeek { get { return maTerm == null ? this.dayOfWeek : maTerm.dayOfWeek; } }

    /// <summary>
    /// Seconds-of-day start, chosen the same way; the default term gives 0.
    /// </summary>
    public int FromHms { get { return maTerm == null ? this.fromHms : maTerm.fromHms; } }

    /// <summary>
    /// Seconds-of-day end, chosen the same way; the default term gives 0.
    /// </summary>
    public int ToHms { get { return maTerm == null ? this.toHms : maTerm.toHms; } }

    /// <summary>
    /// Tests whether a term belongs to this audition; maTerm applies the same id condition inline.
    /// </summary>
    bool IsOwnTerm(m_AuditionTerm p) { return p.auditionId == this.id; }
}
