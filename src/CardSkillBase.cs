/*
 * Wraps one row of the m_Skill master and exposes its raw columns as typed properties, which
 * CardSkill builds its condition checks and display text on. The row is looked up once in the
 * constructor, and each property reads it again on every access with nothing beyond an enum cast.
 */
using UnityEngine;
using System.Linq;

/*
 * カードスキルの基本クラス(マスターデータ<m_Skill>の値)
 */
public class CardSkillBase
{
    /// <summary>
    /// 発揮タイミング
    /// </summary>
    public enum TrgTiming
    {
        Instant = 1,    // 即時発動
        Field = 2,      // フィールド(場に効果が残る)
    }

    /// <summary>
    /// 条件を数える範囲
    /// </summary>
    public enum TgtRange
    {
        None = 0,       // 条件なし(無条件で発動)
        Table = 1,      // 場のカード
        All = 2,        // 場のカードすべて
    }

    /// <summary>
    /// 条件の対象者・効果の対象者
    /// </summary>
    public enum TgtUser
    {
        My = 1,         // 自分
        Enemy = 2,      // 相手
        Both = 3,       // 両方
    }

    /// <summary>
    /// 特殊条件
    /// </summary>
    public enum TgtExtra
    {
        None = 0,
        Attr = 1,           // 属性
        Type = 2,           // タイプ
        Cost = 3,           // コスト
        Programs = 4,       // ジャンル(番組)
        Chain = 5,          // チェイン数
        CardTotalScore = 6, // カードの素点
        RoundSub = 7,       // 点数差
        Burst = 8,          // バースト中
    }

    /// <summary>
    /// 効果の倍率(発動数の数え方)
    /// </summary>
    public enum EftRate
    {
        None = 0,
        Single = 1,     // 1回分
        Multi = 2,      // 条件を満たしたカードの枚数分
        Chain = 3,      // チェイン数分
    }

    /// <summary>
    /// 効果種類
    /// </summary>
    public enum EftType
    {
        ScoreAdd = 1,               // スコア加算
        /// <summary>
        /// Members after ScoreAdd take consecutive values, so StateAttrBoost is 18 and
        /// StateChainDown is 23; CardSkill builds icon names and text ids from these numbers, so
        /// inserting or reordering members changes both.
        /// </summary>
        ScoreSub,                   // スコア減算
        ScoreAbsorb,                // スコア吸収
        CostRecovery,               // コスト回復
        CostDamage,                 // コスト減少
        BurstGaugeAdd,              // バーストゲージ上昇
        BurstGaugeSub,              // バーストゲージ減少
        DrawControll,               // ドローコントロール
        HandChange,                 // 手札交換
        FieldCardChange,            // 場のカード変更
        StateReset,                 // フィールド効果消去
        StateResetScoreAdd,         // フィールド効果消去(消した数だけスコア加算)
        StateResetScoreSub,         // フィールド効果消去(消した数だけスコア減算)
        StateResetCostRecovery,     // フィールド効果消去(消した数だけコスト回復)
        StateResetCostDamage,       // フィールド効果消去(消した数だけコスト減少)
        StateExtensionOfTime,       // フィールド効果延長
        StateAttrReverse,           // フィールド:属性相性反転
        StateAttrBoost,             // フィールド:属性ボーナスアップ
        StateAttrDown,              // フィールド:属性ボーナスダウン
        StateTypeBoost,             // フィールド:タイプボーナスアップ
        StateTypeDown,              // フィールド:タイプボーナスダウン
        StateChainBoost,            // フィールド:チェインボーナスアップ
        StateChainDown,             // フィールド:チェインボーナスダウン
    }

    m_Skill mSkill;

    public CardSkillBase(int skill_id)
    {
        // FirstOrDefault takes the first row with the id, so a later duplicate id is never seen;
        // when none matches, mSkill stays null after the error is logged.
        mSkill = KotodamaDataManager.getMst<m_Skill>().Where(p => p.id == skill_id).FirstOrDefault();

        if (mSkill == null)
        {
            Debug.LogError("マスターデータ<m_Skill>に存在しないスキルIDが指定されました。ID=" + skill_id);
        }
    }

    public int skillId
    {
        get
        {
            return mSkill.id;
        }
    }

    // 説明文
    protected int textId
    {
        get
        {
            return mSkill.textId;
        }
    }

    public TrgTiming trgTiming
    {
        get
        {
            // An int-to-enum cast is not range-checked in C#, so a master value outside TrgTiming
            // passes through as an unnamed value; the same holds for each enum property below.
            return (TrgTiming)mSkill.timing;
        }
    }

    // 即時:発動に必要な枚数 / フィールド:効果の続くターン数
    public int trgTimingParam
    {
        get
        {
            return mSkill.timingPrm;
        }
    }

    // 条件を数える相手
    public TgtUser trgUser
    {
        get
        {
            return (TgtUser)mSkill.checkUser;
        }
    }

    public TgtRange trgRange
    {
        get
        {
            return (TgtRange)mSkill.checkRange;
        }
    }

    public TgtExtra trgExtra
    {
        get
        {
            return (TgtExtra)mSkill.special;
        }
    }

    public int trgExtraParam
    {
        get
        {
            // Its meaning follows trgExtra: an attribute or type number, a cost, a text id for
            // Programs, a minimum score for CardTotalScore, or a score gap for RoundSub, as
            // CardSkill compares it.
            return mSkill.specialPrm;
        }
    }

    // 効果の対象者
    public TgtUser eftUser
    {
        get
        {
            return (TgtUser)mSkill.EffectUser;
        }
    }

    public EftRate eftRate
    {
        get
        {
            return (EftRate)mSkill.EffectPowerType;
        }
    }

    public EftType eftType
    {
        get
        {
            return (EftType)mSkill.EffectKind;
        }
    }

    public int eftParam
    {
        get
        {
            // Fills the @eftParam@ placeholder in skill and effect text.
            return mSkill.EffectVol;
        }
    }
}
