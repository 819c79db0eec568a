/*
 * Limits how often the home regular request reaches the server. A request is sent when 600 units
 * of nowTime have passed since the last one, or when a login bonus can be claimed. Otherwise the
 * caller's callback runs immediately with a NotCommunicated reply. The callback is held in a
 * static field and forwarded when the server replies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

public static class  HomeHttpAccessor {

    /// <summary>
    /// Starts at 0, so the first call sends as long as nowTime is at least 600.
    /// </summary>
    private static int accessedTime = 0;

    public static void home_Regular(Func<HttpRecvData_home_Regular, int> onFinish)
    {
        // Stored even when no request goes out. A second call before a reply replaces the earlier
        // callback.
        onFinish_home_RegularFunc = onFinish;

        bool calc = false;

        // For example, after a send at 1000, a call at 1500 is not due and a call at 1600 is.
        if (accessedTime + 600 <= KotodamaDataManager.nowTime)
        {
            calc = true;
        }
        else if(existLoginBonus() == true)
        {
            calc = true;
        }

        if (calc == true)
        {
            accessedTime = KotodamaDataManager.nowTime;

            string registrationId = KotodamaNotification.instance.m_registrationId;
            KotodamaHttpAccessor.home_Regular(onFinish_home_Regular, registrationId);

            // The registration id is read first and then cleared through the singleton accessor,
            // so it goes out with only this request.
            SingletonMonoBehaviour<KotodamaNotification>.instance.m_registrationId = string.Empty;
        }
        else
        {
            // A locally built reply lets callers handle the throttled case through the same
            // callback.
            HttpRecvData_home_Regular recvData = new HttpRecvData_home_Regular();
            recvData.r = HttpRecvDataBase.RCode.NotCommunicated;
            onFinish.Invoke(recvData);
        }
    }

    private static Func<HttpRecvData_home_Regular, int> onFinish_home_RegularFunc;

    private static int onFinish_home_Regular(HttpRecvData_home_Regular recvData)
    {
        onFinish_home_RegularFunc.Invoke(recvData);
        return 0;
    }

    public static bool existLoginBonus()
    {
        // Returns true when any active bonus (fromTime <= now < toTime) whose registration window
        // contains the user's regTime has never been claimed. It also returns true when the last
        // claim falls before the current daily boundary and totalDay is still below the bonus's
        // prize count.
        int now = KotodamaDataManager.nowTime;

        List<m_LoginBonus> m_loginBonusList = KotodamaDataManager.getMst<m_LoginBonus>()
                                              .Where(p => (p.fromTime <= now && now < p.toTime)).ToList();
        if (m_loginBonusList.Count() == 0)
        {
            return false;
        }

        System.DateTime dt = CommonUtil.ut2dt(now);
        // Only the first u_User record's regTime is used.
        int regTime = KotodamaDataManager.getUser<u_User>()[0].regTime;

        //ループ処理
        foreach (m_LoginBonus m_loginBonus in m_loginBonusList)
        {
            //u_userが所属している期間（ログインボーナスidの期間内にないとしたらスキップ）
            if (KotodamaDataManager.CheckTime(regTime, m_loginBonus.regFromTime, m_loginBonus.regToTime) == false)
            {
                continue;
            }

            // bonusを取得
            u_LoginBonus uLoginBonus = KotodamaDataManager.getUser<u_LoginBonus>().Where(p => p.loginBonusId == m_loginBonus.id).FirstOrDefault();

            if (uLoginBonus == null)    //まだ受け取ってない場合はボーナスを与えて終了
            {
                return true;
            }

            DateTime dt1 = CommonUtil.ut2dt(m_loginBonus.fromTime);
            // The daily boundary is the bonus fromTime's time of day placed on today's date. If
            // fromTime is 04:00 and the time is 02:30 on day D, the boundary moves back to 04:00
            // on D-1.
            DateTime dt2 = new System.DateTime(dt.Year, dt.Month, dt.Day, dt1.Hour, dt1.Minute, dt1.Second);
            if (dt < dt2)
            {
                dt2 = dt2.AddDays(-1);
            }

            int fromTimeInt = CommonUtil.dt2ut(dt2);

            if (KotodamaDataManager.CheckTime(uLoginBonus.time, fromTimeInt, m_loginBonus.toTime) == false
                && uLoginBonus.totalDay < KotodamaDataManager.getMst<m_LoginBonusPrize>().Where(p => p.loginBonusId == m_loginBonus.id).Count())
            {
                return true;
            }
        }
        return false;
    }
	
}
