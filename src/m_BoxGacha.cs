/*
 * Holds a box gacha master row with cost, reset and period settings, plus properties that join it
 * with other tables through the data manager. These give the user's box gacha record for this id,
 * the total lineup count of master rows active now, and the image to show. The image is chosen
 * from an active term first, then the first-time image, then the default.
 */
using System.Linq;

/// <summary>ボックスガチャマスタ<summary>
public class m_BoxGacha
{
    public enum ResetKind
    {
        NONE = 0,
        EMPTY = 1,
        MONTHLY = 2,
    }

    /// <summary>ID</summary>
    public int id;

    /// <summary>カテゴリ</summary>
    public int cate;

    /// <summary>テキストID</summary>
    public int textId;

    /// <summary>画像ID</summary>
    public int imgId;

    /// <summary>最初の画像ID</summary>
    public int firstImgId;

    /// <summary>表示順を決める為の番号</summary>
    public int priority;

    public int outLimit;

    /// <summary>支払いコイン数</summary>
    public int coinVol;

    /// <summary>支払いポイント種類</summary>
    public int pointKind;

    /// <summary>支払いポイント数</summary>
    public int pointVol;

    /// <summary>支払いアイテムID</summary>
    public int itemId;

    /// <summary>支払いアイテム数</summary>
    public int itemVol;

    /// <summary>リセット種別</summary>
    public int resetKind;

    /// <summary>リセット数</summary>
    public int resetNum;

    /// <summary>実施期間From</summary>
    public int startTime;

    /// <summary>実施期間To</summary>
    public int endTime;

    /// <summary>シリアル引き換え券カテゴリ</summary>
    public int serialCateId;

    /// <summary>有効判定バージョン1</summary>
    public int enableVer1;

    /// <summary>有効判定バージョン2</summary>
    public int enableVer2;

    /// <summary>
    /// Returns the first user box gacha row with this id, or null when the user has none.
    /// </summary>
    public u_BoxGacha UboxGacha { get {
        return KotodamaDataManager.getUser<u_BoxGacha>().Where(p =>
        {
            return (p.boxGachaId == this.id);
        }).FirstOrDefault();
    } }

    /// <summary>
    /// Sums num over lineup master rows for this id whose from/to window contains now; with no such
    /// rows the result is 0. For example, active rows with num 10 and 5 give 15.
    /// </summary>
    public int TotalNum { get {
        return KotodamaDataManager.getMst<m_BoxGachaLineup>().Any(p => {
            return (p.boxGachaId == id) && KotodamaDataManager.CheckNowTime(p.fromTime, p.toTime);
        }) ? KotodamaDataManager.getMst<m_BoxGachaLineup>().Where(p => { return (p.boxGachaId == id) && KotodamaDataManager.CheckNowTime(p.fromTime, p.toTime); }).Sum(p => { return p.num; })
        : 0;
    } }

    public int ImgId { get {
        // An active term for this id overrides both other images, and the first active term in
        // table order wins.
        m_BoxGachaTerm term = KotodamaDataManager.getMst<m_BoxGachaTerm>().Where(p => { return p.boxGachaId == id && KotodamaDataManager.CheckNowTime(p.fromTime, p.toTime); }).FirstOrDefault();
        if (term != null) return term.imgId;
        // firstImgId is used only when it is nonzero and the user already has at least one lineup
        // row for this box gacha.
        if (firstImgId != 0 && KotodamaDataManager.getUser<u_BoxGachaLineup>().Any(p => { return (p.boxGachaId == id); }))
            return firstImgId;
        // With no active term and no first-time image in play, the row's own imgId is used.
        return imgId;
    } }
}
