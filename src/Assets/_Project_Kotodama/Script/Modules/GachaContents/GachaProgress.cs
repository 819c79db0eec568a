/*
 * Works out which lessons (gacha) are open in each category and how many times the player can run
 * one. The static helpers find a lesson's master row and choose item or point payment.
 * BuyCheckAndNum uses that choice to return either the item count or the point count. Those counts
 * come from CheckLessonBuyItem and CheckLessonBuyPoint, which read the player's holdings and cap
 * them through BuyNum.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// レッスン（ガチャ）の情報
/// </summary>
public class GachaProgress : UnityEngine.MonoBehaviour
{
    // 支払い方法
    public enum BuyMode
    {
        ITEM,   // アイテム
        POINT,  // ポイント
    }

    // レッスンの部 (m_Lesson.cate)
    private const int CATE_EVENT = 1;      // ギフトガチャ
    private const int CATE_PAYMENT = 2;    // プレミアムガチャ
    private const int CATE_NORMAL = 3;     // フリーガチャ

    // まとめてレッスンできる最大回数
    private const int BUY_NUM_MAX = 10;

    /// <summary>
    /// IDからレッスンのマスタ
    /// </summary>
    public static m_Lesson GetMasterLesson(int lesson_id)
    {
        // Returns null when no master row has this id. If ids repeat, the first row in master
        // order wins.
        return KotodamaDataManager.getMst<m_Lesson>().Where(p => p.id == lesson_id).FirstOrDefault();
    }

    /// <summary>
    /// 支払い方法の判定
    /// アイテムで始められるレッスンは、アイテムを持っているか、ポイントで始められない時にアイテム
    /// </summary>
    public static BuyMode BuyModeCheck(m_Lesson m_lesson, int buy_item_num)
    {
        // A lesson with itemId 0 has no item cost, so it always pays by point.
        if (m_lesson.itemId != 0)
        {
            // Item is chosen when the player has any, or when pointKind 0 means no point payment
            // exists. For example, itemId 5, buy_item_num 0 and pointKind 2 falls through to
            // POINT.
            if (buy_item_num > 0 || m_lesson.pointKind == 0)
            {
                return BuyMode.ITEM;
            }
        }
        return BuyMode.POINT;
    }

    /// <summary>
    /// 支払い方法に合わせた実行できる回数
    /// </summary>
    public static int BuyCheckAndNum(m_Lesson m_lesson, int buy_item_num, int buy_point_num)
    {
        // The same buy_item_num decides the mode and is returned for ITEM. So 0 with a point cost
        // present yields buy_point_num.
        if (BuyModeCheck(m_lesson, buy_item_num) == BuyMode.ITEM)
        {
            return buy_item_num;
        }
        return buy_point_num;
    }

    // 開催中のレッスン一覧（優先度順）
    private List<m_Lesson> LessonList(int cate)
    {
        // Keeps enabled lessons of this cate whose start/end window contains now, highest priority
        // first. The list is empty when none qualify.
        return KotodamaDataManager.getMst<m_Lesson>()
            .Where(p => p.cate == cate && p.enable != 0 && KotodamaDataManager.CheckNowTime(p.startTime, p.endTime))
            .OrderByDescending(p => p.priority)
            .ToList();
    }

    /// <summary>
    /// イベント中ガチャ
    /// </summary>
    public List<m_Lesson> EventList()
    {
        return this.LessonList(CATE_EVENT);
    }

    /// <summary>
    /// 課金ガチャ
    /// </summary>
    public List<m_Lesson> PaymentList()
    {
        return this.LessonList(CATE_PAYMENT);
    }

    /// <summary>
    /// 通常ガチャ
    /// </summary>
    public List<m_Lesson> NormalList()
    {
        return this.LessonList(CATE_NORMAL);
    }

    /// <summary>
    /// 必要なアイテムの所持数
    /// </summary>
    public int GetLessonItemNum(m_Lesson m_lesson)
    {
        return KotodamaIconKind.IconNum(KotodamaIconKind.IconKind.Item, m_lesson.itemId);
    }

    /// <summary>
    /// 必要なポイントの所持数
    /// </summary>
    public int GetLessonPoint(m_Lesson m_lesson)
    {
        return KotodamaIconKind.IconNum(m_lesson.pointKind);
    }

    // 所持数で実行できる回数 1回引き(kind=1)は最大回数まで、それ以外は1回
    private int BuyNum(m_Lesson m_lesson, int have_num, int vol)
    {
        // Only kind 1 may run in bulk, up to 10; every other kind is capped at one run.
        int max = (m_lesson.kind == 1) ? BUY_NUM_MAX : 1;
        // A cost per run of 0 or less puts no limit on holdings, so the cap is returned directly.
        if (vol <= 0)
        {
            return max;
        }
        // Integer division rounds down. Holding 25 at cost 3 gives 8, which kind 1 keeps and other
        // kinds cut to 1; a holding below the cost gives 0.
        int num = have_num / vol;
        if (num > max)
        {
            num = max;
        }
        return num;
    }

    /// <summary>
    /// アイテムで実行できる回数
    /// </summary>
    public int CheckLessonBuyItem(m_Lesson m_lesson)
    {
        if (m_lesson.itemId == 0)
        {
            return 0;
        }
        return this.BuyNum(m_lesson, this.GetLessonItemNum(m_lesson), m_lesson.itemVol);
    }

    /// <summary>
    /// ポイントで実行できる回数
    /// </summary>
    public int CheckLessonBuyPoint(m_Lesson m_lesson)
    {
        if (m_lesson.pointKind == 0)
        {
            return 0;
        }
        return this.BuyNum(m_lesson, this.GetLessonPoint(m_lesson), m_lesson.pointVol);
    }

    /// <summary>
    /// 送信するレッスンID　チュートリアル中はチュートリアル専用のレッスン
    /// </summary>
    public int TrueLessonId(int lesson_id)
    {
        // Replaced only while the tutorial flag is on and tutoLessonId is non-zero.
        if (TutorialSystem.TutorialFlag && KotodamaDataManager.m_general.tutoLessonId != 0)
        {
            return KotodamaDataManager.m_general.tutoLessonId;
        }
        return lesson_id;
    }
}
