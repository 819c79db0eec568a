/*
 * Holds the user's box gacha state. It resolves its master row lazily and, for a monthly-reset
 * gacha played in an earlier calendar month, reports ResetNum and TotalNum as 0 without changing
 * the stored fields.
 */
using System.Linq;
using UnityEngine;

/// <summary>ボックスガチャデータ</summary>
public class u_BoxGacha
{
    /// <summary>ガチャID</summary>
    public int boxGachaId;
    /// <summary>最終プレイ時間</summary>
    public int lastPlayTime;
    /// <summary>リセット回数</summary>
    public int resetNum;

    private m_BoxGacha _mbg;

    public m_BoxGacha MboxGacha { get {
        if (_mbg == null) {
            // The lookup runs once and is cached. If no master row matches, an error is logged and
            // the first master row is used for all later reads.
            _mbg = KotodamaDataManager.getMst<m_BoxGacha>().Where(p => { return (p.id == boxGachaId); }).FirstOrDefault();
            if (_mbg == null)
            {
                Debug.LogError("m_BoxGacha == null! ID=" + boxGachaId);
                _mbg = KotodamaDataManager.getMst<m_BoxGacha>().FirstOrDefault();
            }
        }
        return _mbg;
    } }

    public int ResetNum { get {
        if (MonthOverCheck()) return 0;
        return resetNum;
    } }

    public int TotalNum { get {
        if (MonthOverCheck()) return 0;
        return KotodamaDataManager.getUser<u_BoxGachaLineup>().Any(p => { return (p.boxGachaId == boxGachaId); })
        ? KotodamaDataManager.getUser<u_BoxGachaLineup>().Where(p => { return (p.boxGachaId == boxGachaId); }).Sum(p => { return p.num; })
        : 0;
    } }

    private bool MonthOverCheck() {
        // A gacha that has never been played has nothing to reset.
        if (lastPlayTime == 0) return false;
        if (MboxGacha.resetKind != (int)m_BoxGacha.ResetKind.MONTHLY) return false;
        System.DateTime now = CommonUtil.ut2dt(KotodamaDataManager.nowTime);
        System.DateTime last = CommonUtil.ut2dt(lastPlayTime);
        // Only calendar year and month are compared, so a last play on 31 March and a read on 1
        // April count as a new month.
        if (now.Year == last.Year && now.Month == last.Month) return false;
        return true;
    }
}
