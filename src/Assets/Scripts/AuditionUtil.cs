/*
 * Decides which auditions are visible and when they end, tracks newly unlocked ones, and clears
 * play records from earlier terms. checkNewAuditionSetBefore snapshots the auditions already
 * unlocked or played, and getNewAutidionIdList compares against that snapshot afterwards.
 * isShowable sends serial-code auditions to an end time built from registered codes. All others
 * must pass the unlock conditions, the overall period and the day-of-week window.
 */
using System.Collections.Generic;
using System.Linq;

public static class AuditionUtil {

    /// <summary>
    /// Only the keys are used, and every value stored is false. The field stays null until
    /// checkNewAuditionSetBefore runs.
    /// </summary>
    private static Dictionary<int, bool> befEnableAuditionIdList;
    public static void checkNewAuditionSetBefore()
    {
    	// Each call replaces the previous snapshot entirely.
    	befEnableAuditionIdList = new Dictionary<int, bool>();
        foreach (m_Audition ma in KotodamaDataManager.getMst<m_Audition>())
        {
            if (isShowableForNewMsg(ma))
            {   // 表示条件を満たしている
                // Add throws on a repeated key, so master ids are expected to be unique.
                befEnableAuditionIdList.Add(ma.id, false);
                continue;
            }

            // An audition that is locked now but already has a player record also counts as known,
            // so it is never reported as new.
            u_Audition ua = KotodamaDataManager.getUser<u_Audition>().Where(p => p.auditionId == ma.id).FirstOrDefault();
            if (ua != null)
            {   // 挑戦済み
                befEnableAuditionIdList.Add(ma.id, false);
            }

        }
    }//checkNewAuditionSetBefore

    public static List<int> getNewAutidionIdList()
    {
        
        List<int> newIdAuditionList = new List<int>();

        foreach(m_Audition ma in KotodamaDataManager.getMst<m_Audition>())
        {
            // Needs the snapshot from checkNewAuditionSetBefore, since this dictionary is read
            // without a null check.
            if (befEnableAuditionIdList.ContainsKey(ma.id))
            {
                continue;
            }
            if (isShowableForNewMsg(ma))
            {
                newIdAuditionList.Add(ma.id);
            }
        }

        // Returns null instead of an empty list when nothing new was unlocked.
        if (newIdAuditionList.Count > 0)
        {
            return newIdAuditionList;
        }
        else
        {
            return null;
        }
    }//getNewAutidionIdList

    public static bool isShowable(m_Audition ma)
    {
        // Serial-code auditions skip every other check, including the unlock conditions.
        if (ma.serialCateId > 0)
        {
            return isShowableBySerialCode(ma);
        }
        if (isShowableForNewMsg(ma) == false)
        {
            return false;
        }
        if (KotodamaDataManager.CheckNowTime(ma.StartTime, ma.EndTime) == false)
        {
            return false;
        }
        if (KotodamaDataManager.CheckToDaySecAndDayOfWeek(ma.DayOfWeek, ma.FromHms, ma.ToHms) == false)
        {
            return false;
        }

        return true;

    }//isShowable

    private static bool isShowableBySerialCode(m_Audition ma)
    {

        // Visible while the current time is at or before the accumulated end. With no registered
        // codes the end is 0.
        if (KotodamaDataManager.nowTime <= getEndTimeBySerialCode(ma))
        {
            return true;
        }


        return false;
    }//isShowableBySerialCode

    /// <summary>
    /// Each need field set to zero means no requirement. A needed story or audition must have a
    /// nonzero clearedTime, and a needed condition flag only has to exist.
    /// </summary>
    public static bool isShowableForNewMsg(m_Audition ma)
    {
        if (ma.enable == 0)
        {
            return false;
        }
        if (ma.needStoryId != 0)
        {
            if (KotodamaDataManager.getUserNow<u_Story>().Any(p => (p.storyId == ma.needStoryId) && (p.clearedTime != 0)) == false)
            {   // ストーリー条件を満たしていない
                return false;
            }
        }

        if (ma.needAuditionId != 0)
        {
            if (KotodamaDataManager.getUser<u_Audition>().Any(p => (p.auditionId == ma.needAuditionId) && (p.clearedTime != 0)) == false)
            {   // オーディション条件を満たしていない
                return false;
            }
        }

        if (ma.needConditionFlagNo != 0)
        {
            if (KotodamaDataManager.getUser<u_ConditionFlag>().Any(p => p.no == ma.needConditionFlagNo) == false)
            {   // 特殊条件条件を満たしていない
                return false;
            }
        }
        return true;
    } // isShowableForNewMsg

    /// <summary>
    /// Walks the registered codes from oldest to newest, each granting playHours hours. A code
    /// registered after the current end restarts the window from its regTime, and otherwise the
    /// hours are added to it. With playHours 2 (7200 s) and codes at 1000 and 3000, the end becomes
    /// 8200 and then 15400.
    /// </summary>
    private static int getEndTimeBySerialCode(m_Audition ma)
    {

        m_SerialCate serialCate = KotodamaDataManager.getMst<m_SerialCate>().Where(p => p.id == ma.serialCateId).FirstOrDefault();

        List<u_SerialCode>  serialCodelist = KotodamaDataManager.getUser<u_SerialCode>().Where(p => p.serialCateId == ma.serialCateId).OrderBy(p => p.regTime).ToList();


        int endTime = 0;
        foreach (u_SerialCode serialCode in serialCodelist)
        {
            if (endTime < serialCode.regTime)
            {
                endTime = serialCode.regTime + (serialCate.playHours * 60 * 60);
            }
            else
            {
                endTime += serialCate.playHours * 60 * 60;
            }
        }

        return endTime;
    }//getEndTimeBySerialCode

    /// <summary>
    /// For normal auditions this returns the earlier of EndTime and today's window end, ignoring a
    /// nonpositive window end. For example, EndTime 5000 with a window end of 3000 gives 3000, and
    /// a window end of 0 gives 5000.
    /// </summary>
    public static int getEndTime(m_Audition ma)
    {
        if (ma.serialCateId > 0)
        {
            return getEndTimeBySerialCode(ma);
        }

        int normalEndTime = ma.EndTime;
        int dayWeekTime = KotodamaDataManager.GetTodaySecAndDayOfWeekEndTime(ma.DayOfWeek, ma.FromHms, ma.ToHms);
        if (0 < dayWeekTime && dayWeekTime < normalEndTime)
        {
            return dayWeekTime;
        }

        return normalEndTime;
    }//getEndTime

    /// <summary>
    /// Deletes a time-limited audition's player record when it was last started before the current
    /// term began. The audition can then be played again in the new term.
    /// </summary>
    public static void resetOldAchievementtest()
    {
        foreach (m_Audition ma in KotodamaDataManager.getMst<m_Audition>())
        {
            // All five fields being zero marks an audition with no period, so it never resets.
            if ((ma.StartTime == 0) &&
                (ma.EndTime == 0) &&
                (ma.DayOfWeek == 0) &&
                (ma.FromHms == 0) &&
                (ma.ToHms == 0) )
            {//期間指定無し
                continue;
            }
            u_Audition ua = KotodamaDataManager.getUser<u_Audition>().Where(p => p.auditionId == ma.id).FirstOrDefault();
            if (ua == null)
            {
                continue;
            }

            int thisTermStartTime = KotodamaDataManager.GetStartTimeOfNowTerm(ma.DayOfWeek, ma.FromHms, ma.ToHms);

            // Clamps the term start so it never precedes the audition's overall start.
            if (thisTermStartTime < ma.StartTime)
            {
                thisTermStartTime = ma.StartTime;
            }

            // A lastStartTime at or after the term start means the record belongs to this term, so
            // it is kept.
            if (thisTermStartTime <= ua.lastStartTime)
            {//この開催は一度クリアとリトライ済
                continue;
            }


            //以下２つの条件により、この期間はクリアでもリトライ済に戻す。
            //・一回でもクリアしている
            //・この開催期間内にはクリアしていない
            KotodamaDataManager.getUser<u_Audition>().RemoveAll(p => p.auditionId == ma.id);
        }
    }
}//AuditionUtil
