/*
 * Holds a static cache of master data, read lazily from local encrypted files, and of user data
 * sets received from the server, and derives player values and server-adjusted time checks from
 * them. The cache maps a slot (master, own player, enemy) to a dictionary from a type's full name
 * to a list of that type. Init or InitForce requests user data; OnFinishGetUserData stores it
 * through CacheUserDataSet, which also clears the in-flight flag, then calls the stored callback.
 * Time helpers build on nowTime, which is device time plus timeDiff, and test windows given as
 * seconds after midnight, optionally tied to a weekday.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Ionic.Zlib;

public static class KotodamaDataManager
{
    /// <summary>
    /// Slot keys of the outer cache dictionary: master data lives in slot 0, the player's own user
    /// data in slot 1 and an opponent's user data in slot 2.
    /// </summary>
    private const int CACHE_NO_MASTER = 0;
    private const int CACHE_NO_MYSELF = 1;
    private const int CACHE_NO_ENEMY = 2;

    /// <summary>
    /// 86400 seconds, used to step from one day's midnight to the next and, times 7, to count
    /// weekly terms.
    /// </summary>
    private const int DAY2SEC = 24 * 60 * 60;

    /// <summary>
    /// Set once any user data set has been cached, after which Init skips the server request.
    /// </summary>
    public static bool initFlag = false;
    /// <summary>
    /// True while a user-data request is in flight, so Init and InitForce drop further calls until
    /// CacheUserDataSet clears it.
    /// </summary>
    static bool wwwFlag = false;
    /// <summary>
    /// Callback for the pending user-data request; a later Init or InitForce call that gets past
    /// the flag checks replaces it.
    /// </summary>
    static Func<HttpRecvData_data_GetUserData, int> onFinishFunc;

    /// <summary>
    /// Created on first use by getMst or CacheUserDataSet; inner keys are typeof(T).ToString() or
    /// the m_AbVer lookup keys.
    /// </summary>
    static Dictionary<int, Dictionary<string, System.Object>> cache;

    public static int nowTime
    {
        get
        {
            return CommonUtil.deviceTime + timeDiff;
        }
        // Treats the received server time as one second later, then moves the local clock toward
        // it. A local clock that is behind jumps forward at once. One that is at most ten seconds
        // ahead eases back one second per update, and one that is further ahead snaps to ten
        // seconds past the server time.
        set
        {
            int serverTime = value + 1;
            if (CommonUtil.deviceTime + timeDiff < serverTime)
            {
                timeDiff = serverTime - CommonUtil.deviceTime;
            }
            else if (CommonUtil.deviceTime + timeDiff == serverTime)
            {
                // pass
            }
            else
            {
                // Example with device time 1000 and timeDiff 50 (local 1050): value 1060 gives
                // serverTime 1061, so timeDiff becomes 61; value 1044 gives 1045, which is within
                // ten seconds, so timeDiff drops to 49; value 1020 gives 1021, so timeDiff becomes
                // 31 and the local time is 1031.
                if (CommonUtil.deviceTime + timeDiff - 10 <= serverTime)
                {
                    timeDiff--;
                }
                else
                {
                    timeDiff = serverTime - CommonUtil.deviceTime + 10;
                }
            }
        }
    }
    public static int todayTime
    {
        get
        {
            // Midnight of the current date as CommonUtil.ut2dt converts it, returned as Unix
            // seconds; todaySec and the end-time helpers add offsets to it.
            DateTime dt = CommonUtil.ut2dt(nowTime);
            DateTime midnight = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
            return CommonUtil.dt2ut(midnight);
        }
    }

    /// <summary>
    /// Same midnight calculation for an arbitrary Unix time, used by ut2todaySec.
    /// </summary>
    public static int ut2todayTime(int unixtime)
    {
        DateTime dt = CommonUtil.ut2dt(unixtime);
        DateTime midnight = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
        return CommonUtil.dt2ut(midnight);
    }

    public static int thisMonthTime
    {
        get
        {
            DateTime dt = CommonUtil.ut2dt(nowTime);
            // First day of the current month at midnight.
            DateTime midnight = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
            return CommonUtil.dt2ut(midnight);
        }
    }
    public static int todaySec
    {
        get
        {
            // Seconds elapsed since today's midnight, the unit that the daily window checks
            // compare against.
            return nowTime - todayTime;
        }
    }

    public static int ut2todaySec(int unixtime)
    {
        return unixtime - ut2todayTime(unixtime);
    }

    /// <summary>
    /// 曜日取得
    /// </summary>
    /// <returns>
    /// 1..日,2..月,3..火,4..水,5..木,6..金,7..土
    /// </returns>
    public static int dayOfWeek
    {
        get
        {
            DateTime dt = CommonUtil.ut2dt(nowTime);
            // DayOfWeek counts Sunday as 0, so adding 1 gives the 1 (Sunday) to 7 (Saturday)
            // numbering used by the weekday checks below.
            return (int)dt.DayOfWeek + 1;
        }
    }
    public static int ut2dayOfWeek(int unixtime)
    {
        DateTime dt = CommonUtil.ut2dt(unixtime);
        return (int)dt.DayOfWeek + 1;
    }

    public static int userId
    {
        get
        {
            return u_user.id;
        }
    }
    public static int coin
    {
        get
        {
            // Total coins are the sum of the free and paid balances.
            return u_user.freeCoin + u_user.payCoin;
        }
    }
    public static int money
    {
        get
        {
            List<u_Point> points = getUser<u_Point>();
            // Money is the vol of the first own u_Point row with kind 2; with no such row it reads
            // as 0.
            u_Point point = points.Where(p => p.kind == 2).FirstOrDefault();
            if (point != null)
            {
                return point.vol;
            }
            else
            {
                return 0;
            }
        }
    }
    public static int crystal
    {
        get
        {
            List<u_Point> points = getUser<u_Point>();
            // Same lookup as money, but for kind 3.
            u_Point point = points.Where(p => p.kind == 3).FirstOrDefault();
            if (point != null)
            {
                return point.vol;
            }
            else
            {
                return 0;
            }
        }
    }
    public static int stamina
    {
        get
        {
            // Reads the first general-settings row, so the master list must not be empty here.
            int staminaRecoverTime = getMst<m_GeneralSetting>()[0].staminaRecoverTime;
            // Before staminaMaxTime, each missing point is one recover interval rounded up. For
            // example, maxStamina 100, staminaRecoverTime 180 and 361 seconds left gives
            // ceil(361/180) = 3 missing, so stamina is 97.
            int n = nowTime;
            // Once staminaMaxTime has passed, stamina is full and any overflow amount is added on
            // top.
            if (u_chara.staminaMaxTime <= n)
            {
                return (u_chara.maxStamina + u_chara.staminaOverVol);
            }
            // 切り捨てだとカウントダウンの表示が0に戻ることなく変な数値になるため切り上げる
            return u_chara.maxStamina - (int)System.Math.Ceiling((double)(u_chara.staminaMaxTime - n) / (double)staminaRecoverTime);
        }
    }
    public static int bp
    {
        get
        {
            m_GeneralSetting gs = getMst<m_GeneralSetting>()[0];
            int n = nowTime;
            if (u_chara.bpMaxTime <= n)
            {
                return gs.bpMax;
            }
            // Uses the same rounding up as stamina but with no overflow: bpMax 5, bpRecoverTime
            // 600 and 1 second left gives 5 - 1 = 4.
            return gs.bpMax - (int)System.Math.Ceiling((double)(u_chara.bpMaxTime - n) / (double)gs.bpRecoverTime);
        }
    }
    public static int pvpBp
    {
        get
        {
            m_GeneralSetting gs = getMst<m_GeneralSetting>()[0];
            int n = nowTime;
            if (u_chara.pvpBpMaxTime <= n)
            {
                return gs.pvpBpMax;
            }
            // PvP points use their own max, recover interval and full-time field.
            return gs.pvpBpMax - (int)System.Math.Ceiling((double)(u_chara.pvpBpMaxTime - n) / (double)gs.pvpBpRecoverTime);
        }
    }

    public static u_User u_user
    {
        get
        {
            // First u_User in the own slot, or null when none is cached yet; reading it can start
            // Init through getUser.
            return getUser<u_User>(CACHE_NO_MYSELF, 0).FirstOrDefault();
        }
    }

    public static u_Chara u_chara
    {
        get
        {
            List<u_Chara> charaList = getUser<u_Chara>();
            // The active character is the own u_Chara whose charaId matches u_user.charaId, or
            // null if there is none.
            return charaList.Where(p => p.charaId == u_user.charaId).FirstOrDefault();
        }
    }

    public static m_GeneralSetting m_general
    {
        get
        {
            // Returns a default-constructed settings object when the master list is empty, instead
            // of throwing or returning null.
            if (getMst<m_GeneralSetting>().Count() > 0)
            {
                return getMst<m_GeneralSetting>().First();
            }
            else
            {
                return new m_GeneralSetting();
            }
        }
    }

    /// <summary>
    /// リーグの日切り替え用ナンバー取得
    /// </summary>
    public static int leagueDaySwitchNo
    {
        get
        {
            m_League mLeague = getMst<m_League>()[0];
            s_LeagueSwitch sS = getUser<s_LeagueSwitch>()[0];

            // Adding resetHms shifts the day boundary, and integer division counts the whole days
            // since dayDate.
            int term = nowTime - sS.dayDate + mLeague.resetHms;
            int termCount = term / DAY2SEC;
            // Alternates between 1 and 2 each day. With dayNo 1, termCount 0 gives (1+0+1)%2+1 = 1
            // and termCount 1 gives 2.
            return ((sS.dayNo + termCount + 1) % 2) + 1;
        }
    }

    /// <summary>
    /// リーグの週切り替え用ナンバー取得
    /// </summary>
    public static int leagueWeekSwitchNo
    {
        get
        {
            m_League mLeague = getMst<m_League>()[0];
            s_LeagueSwitch sS = getUser<s_LeagueSwitch>()[0];

            int term = nowTime - sS.weekDate + mLeague.resetHms;
            int termCount = term / (DAY2SEC * 7);
            // Same alternation as the daily number, counted in seven-day terms from weekDate and
            // weekNo.
            return ((sS.weekNo + termCount + 1) % 2) + 1;
        }
    }
    /// <summary>
    /// 現在時刻が指定された時刻から指定された時刻の間であるか確認する。
    /// </summary>
    /// <returns><c>true</c> 現在時刻が期間内 or else <c>false</c>.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static bool CheckNowTime(int from, int to)
    {
        return CheckTime(nowTime, from, to);
    }
    /// <summary>
    /// 指定された時刻が開始時刻から終了時刻の間であるか確認する。
    /// </summary>
    /// <returns><c>true</c> 現在時刻が指定開始時間以上で、指定終了時間未満=true or else <c>false</c>.</returns>
    /// <param name="now">現在時刻.</param>
    /// <param name="from">開始時刻.</param>
    /// <param name="to">終了時刻.</param>
    public static bool CheckTime(int now, int from, int to)
    {
        // Equal bounds mean an unbounded window, so any time passes.
        if (from == to)
        {
            return true;
        }
        if (from < to)
        {
            // A normal window is half-open: from is inclusive and to is exclusive.
            if (from <= now && now < to) { return true; }
        }
        else
        {
            // A reversed window is accepted only when one bound is 0, which is read as open at
            // that end; for example, from 500 and to 0 passes any now of 500 or more. Other
            // reversed pairs always fail.
            if (from == 0 || to == 0)
            {
                if (from <= now || now < to) { return true; }
            }
            else
            {
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// 現在時刻が指定された時刻から指定された時刻の間であるか確認する。
    /// </summary>
    /// <returns><c>true</c>, if now to day sec was checked, <c>false</c> otherwise.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static bool CheckToDaySec(int from, int to)
    {
        return CheckToDaySec(todaySec, from, to);
    }

    public static bool CheckToDaySec(int argTodaySec, int from, int to)
    {
        // Equal bounds mean the window covers the whole day.
        if (from == to)
        {
            return true;
        }
        if (from < to)
        {
            if (from <= argTodaySec && argTodaySec < to) { return true; }
        }
        else
        {
            // When from is greater than to, the window wraps past midnight: from 79200 and to 7200
            // passes todaySec 80000 or 3600 but not 43200.
            if (from <= argTodaySec || argTodaySec < to)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 現在時刻が指定された時刻から指定された時刻の間であるか確認する。
    /// </summary>
    /// <returns><c>true</c>, if now to day sec was checked, <c>false</c> otherwise.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
    public static bool CheckToDaySecAndDayOfWeek(int dayOfWeek, int from, int to)
    {
        return CheckToDaySecAndDayOfWeek(nowTime, dayOfWeek, from, to);
    }
    public static bool CheckToDaySecAndDayOfWeek(int unixtime, int dayOfWeek, int from, int to)
    {
        int etodaySec = ut2todaySec(unixtime);
        // dayOfWeek 0 applies the window on every day.
        if (dayOfWeek == 0)
        {
            return CheckToDaySec(etodaySec, from, to);
        }
        int edayOfWeek = ut2dayOfWeek(unixtime);
        // For a wrapped window the part after midnight counts toward the following weekday, and
        // (dayOfWeek % 7) + 1 maps Saturday (7) to Sunday (1). Because to <= from includes equal
        // bounds, from == to with a weekday set spans from that second on the given day to the
        // same second on the next day.
        if ((from < to && edayOfWeek == dayOfWeek && from <= etodaySec && etodaySec < to) ||
        (to <= from && ((from <= etodaySec && edayOfWeek == dayOfWeek) ||
        (etodaySec < to && edayOfWeek == ((dayOfWeek % 7) + 1)))))
        {
            return true;
        }
        return false;
    }

    public static int GetStartTimeOfNowTerm(int argDayOfWeek, int from, int to)
    {
        // All zeros means no schedule and returns 0; argDayOfWeek is not used otherwise.
        if (argDayOfWeek == 0 && from == 0 && to == 0) { return 0; }
        if (from == to) { return todayTime; }
        if (from < to) { return todayTime + from; }
        // A wrapped window started today once todaySec is past from, and otherwise started
        // yesterday. For example, from 79200 and to 7200 at todaySec 3600 returns todayTime +
        // 79200 - 86400. A plain window returns today's from even before it opens.
        if (from < todaySec) { return todayTime + from; }
        return todayTime + from - DAY2SEC;
    }

    /// <summary>
    /// Returns the Unix time at which the current daily window ends, or 0 when the window is
    /// all-day or now is outside it.
    /// </summary>
    public static int GetTodaySecEndTime(int from, int to)
    {
        if (from == to)
        {
            return 0; // 常設ダンジョン
        }
        if (from < to)
        {
            if (from <= todaySec && todaySec < to)
            {
                return to + todayTime;
            }
        }
        else
        {
            // In the evening part of a wrapped window the end falls tomorrow: from 79200 and to
            // 7200 at todaySec 80000 gives todayTime + 7200 + 86400.
            if (from <= todaySec)
            {
                return to + todayTime + DAY2SEC;
            }
            if (todaySec < to)
            {
                return to + todayTime;
            }
        }
        return 0; // 期間外
    }

    public static int GetTodaySecAndDayOfWeekEndTime(int dayOfWeek, int from, int to)
    {
        if (dayOfWeek == 0)
        {
            return GetTodaySecEndTime(from, to);
        }
        // Follows the same rules as GetTodaySecEndTime, except that a plain window ends only on
        // the given weekday and the after-midnight part of a wrapped window only on the next
        // weekday.
        int eDayOfWeek = dayOfWeek;
        int nowDayOfWeek = KotodamaDataManager.dayOfWeek;
        int todaySec = KotodamaDataManager.todaySec;
        if (from < to)
        {
            if (nowDayOfWeek == eDayOfWeek && from <= todaySec && todaySec < to)
            {
                return todayTime + to;
            }
        }
        else
        {
            if (nowDayOfWeek == eDayOfWeek && from <= todaySec)
            {
                return todayTime + to + DAY2SEC;
            }
            else if (nowDayOfWeek == (eDayOfWeek % 7) + 1 && todaySec < to)
            {
                return todayTime + to;
            }
        }
        return 0;
    }

    /// <summary>
    /// 指定された時刻が本日日付であるか判定
    /// </summary>
    /// <returns><c>true</c>, if later today was checked, <c>false</c> otherwise.</returns>
    /// <param name="time">Time.</param>
    public static bool laterToday(int time)
    {
        DateTime dt = CommonUtil.ut2dt(nowTime);
        DateTime midnight = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
        // Any time at or after today's midnight counts, including future times.
        if (CommonUtil.dt2ut(midnight) <= time)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 指定された時刻が本週であるか判定
    /// 今週の日曜日0時以降であれば本週とする
    /// </summary>
    /// <returns><c>true</c>, if later this week was checked, <c>false</c> otherwise.</returns>
    /// <param name="time">Time.</param>
    public static bool laterThisWeek(int time)
    {
        DateTime dt = CommonUtil.ut2dt(nowTime);
        // Steps back DayOfWeek days to Sunday, for example three days from a Wednesday, and then
        // takes that day's midnight.
        dt = dt.AddDays(-(int)dt.DayOfWeek);
        DateTime midnight = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

        if (CommonUtil.dt2ut(midnight) <= time)
        {
            // midnight <= time
            return true;
        }
        return false;
    }

    static Action onFinishFunc_updateNowTime;
    public static void updateNowTime(Action act)
    {
        // Only one callback is held, so a second call before the reply replaces the first.
        onFinishFunc_updateNowTime = act;
        KotodamaHttpAccessor.data_GetTime(OnFinishfdata_GetTime);
    }

    public static int OnFinishfdata_GetTime(HttpRecvData_data_GetTime recvData)
    {
        // Goes through the nowTime setter, so timeDiff is adjusted rather than overwritten.
        nowTime = recvData.serverTime;
        onFinishFunc_updateNowTime();
        return 0;
    }

    /// <summary>
    /// Seconds added to CommonUtil.deviceTime to get nowTime; it is public, so it can also be set
    /// directly.
    /// </summary>
    public static int timeDiff = 0;
    
    public static m_AbVer getAbVer(string assetPath)
    {
        // The lookup dictionary is built once from the m_AbVer master and cached in the master
        // slot under this key; getMst has already created that slot by the time of the write.
        string cacheKey = "m_Dict_AbVer";

        if ((cache == null) || (cache.ContainsKey(CACHE_NO_MASTER) == false) || (cache[CACHE_NO_MASTER].ContainsKey(cacheKey) == false))
        {
            List<m_AbVer> mstList = getMst<m_AbVer>();
            // m_AbVerがリストから消えた場合の対応
            if (mstList == null)
            {
                return new m_AbVer();
            }
            Dictionary<string, m_AbVer> dict = new Dictionary<string, m_AbVer>();
            foreach (var vArr in mstList)
            {
                // The key is the part of the asset path after "BundleAssets/" (13 characters) and
                // before the next dot, so "Assets/BundleAssets/ui/icon.prefab" becomes "ui/icon".
                // A later row with the same key replaces an earlier one.
                string path = vArr.assetPath.Substring(vArr.assetPath.IndexOf("BundleAssets/") + 13);
                path = path.Substring(0, path.IndexOf("."));
                dict[path] = vArr;
            }
            // キャッシュに登録
            cache[CACHE_NO_MASTER][cacheKey] = dict;
        }

        if (((Dictionary<string, m_AbVer>)cache[CACHE_NO_MASTER][cacheKey]).ContainsKey(assetPath) == false)
        {
            // Unknown paths log a warning and get a default-constructed m_AbVer rather than null.
            Debug.LogWarning("指定されたアセット【" + assetPath + "】は登録されていません。");
            return new m_AbVer();
        }

        return ((Dictionary<string, m_AbVer>)cache[CACHE_NO_MASTER][cacheKey])[assetPath];
    }

    public static m_AbVer getAbVerByBundlePath(string bundlePath)
    {
        // Keyed by bundlePath as it stands, in a separate cache entry from the one getAbVer uses.
        string cacheKey = "m_Dict_BAbVer";

        if ((cache == null) || (cache.ContainsKey(CACHE_NO_MASTER) == false) || (cache[CACHE_NO_MASTER].ContainsKey(cacheKey) == false))
        {
            List<m_AbVer> mstList = getMst<m_AbVer>();
            // m_AbVerがリストから消えた場合の対応
            if (mstList == null)
            {
                return new m_AbVer();
            }
            Dictionary<string, m_AbVer> dict = new Dictionary<string, m_AbVer>();
            foreach (var vArr in mstList)
            {
                dict[vArr.bundlePath] = vArr;
            }
            // キャッシュに登録
            cache[CACHE_NO_MASTER][cacheKey] = dict;
        }

        if (((Dictionary<string, m_AbVer>)cache[CACHE_NO_MASTER][cacheKey]).ContainsKey(bundlePath) == false)
        {
            Debug.LogWarning("指定されたバンドル【" + bundlePath + "】は登録されていません。");
            return new m_AbVer();
        }

        return ((Dictionary<string, m_AbVer>)cache[CACHE_NO_MASTER][cacheKey])[bundlePath];
    }

    public static Dictionary<string, m_AbVer> getBAbVerDict()
    {
        string cacheKey = "m_Dict_BAbVer";

        if ((cache == null) || (cache.ContainsKey(CACHE_NO_MASTER) == false) || (cache[CACHE_NO_MASTER].ContainsKey(cacheKey) == false))
        {
            // Called only to build and cache the bundle-path dictionary; the result of the lookup
            // is discarded.
            getAbVerByBundlePath("os" + 1);
        }

        return (Dictionary<string, m_AbVer>)cache[CACHE_NO_MASTER][cacheKey];
    }

    public static List<T> getUser<T>() where T : new()
    {
        // charaId 0 returns the own slot's list for T unfiltered.
        return getUser<T>(CACHE_NO_MYSELF, 0);
    }

    public static List<T> getUserNow<T>() where T : new()
    {
        // Filters to the currently selected character.
        return getUser<T>(CACHE_NO_MYSELF, KotodamaDataManager.u_user.charaId);
    }

    public static List<T> getUserSubaru<T>() where T : new()
    {
        // Filters by a fixed charaId: 1 here, then 2, 3 and 4 in the next three methods.
        return getUser<T>(CACHE_NO_MYSELF, 1);
    }
    public static List<T> getUserNatsuhi<T>() where T : new()
    {
        return getUser<T>(CACHE_NO_MYSELF, 2);
    }
    public static List<T> getUserKotomi<T>() where T : new()
    {
        return getUser<T>(CACHE_NO_MYSELF, 3);
    }
    public static List<T> getUserSora<T>() where T : new()
    {
        return getUser<T>(CACHE_NO_MYSELF, 4);
    }

    public static List<T> getEnemy<T>() where T : new()
    {
        // With no opponent data cached, the result is empty.
        if (!cache.ContainsKey(CACHE_NO_ENEMY))
        {
            return new List<T>();
        }
        // Filters the opponent's rows by the charaId on the opponent's first u_User.
        int charaId = getUser<u_User>(CACHE_NO_ENEMY, 0)[0].charaId;
        return getUser<T>(CACHE_NO_ENEMY, charaId);
    }

    public static List<T> getUser<T>(int cacheNo, int charaId) where T : new()
    {
        // A missing own slot may start an asynchronous Init with a no-op callback, and an empty
        // list is returned now; the data is only there on a later call. A missing enemy slot just
        // returns an empty list.
        if ((cache == null) || (cache.ContainsKey(cacheNo) == false))
        {
            if (cacheNo == CACHE_NO_MYSELF)
            {
                Init(onFinishInit);
            }
            return new List<T>();
        }

        string cacheKey = typeof(T).ToString();
        if (cache[cacheNo].ContainsKey(cacheKey) == false)
        {
            // Stores an empty list for a missing type so that later reads and Add share one list
            // instance.
            cache[cacheNo][cacheKey] = new List<T>();
        }
        List<T> list = (List<T>)cache[cacheNo][cacheKey];

        if (charaId == 0)
        {
            // An unfiltered result is the cached list itself, so changes to it change the cache;
            // filtered results are new lists.
            return list;
        }

        // Filtering reads a public field named charaId by reflection and casts it to int; types
        // without that field are returned unfiltered.
        FieldInfo ci = typeof(T).GetField("charaId");
        if (ci == null)
        {
            return list;
        }
        List<T> retList = new List<T>();
        foreach (T t in list)
        {
            if ((int)ci.GetValue(t) == charaId)
            {
                retList.Add(t);
            }
        }
        return retList;
    }

    /// <summary>
    /// No-op callback for the Init started from getUser.
    /// </summary>
    public static int onFinishInit(HttpRecvData_data_GetUserData recvData)
    {
        return 0;
    }

    public static List<T> getMst<T>() where T : new()
    {
        if (cache == null)
        {
            cache = new Dictionary<int, Dictionary<string, object>>();
        }
        if (!cache.ContainsKey(CACHE_NO_MASTER))
        {
            cache.Add(CACHE_NO_MASTER, new Dictionary<string, object>());
        }

        string cacheKey = typeof(T).ToString();
        if (cache[CACHE_NO_MASTER].ContainsKey(cacheKey) == false)
        {
            // The key is the type's full name, which is also the file name under "data". A null
            // read is not cached, so the next call tries the file again.
            List<T> t = KotodamaFileManager.readEncFile<List<T>>("data", cacheKey);
            if (t == null)
            {
                return new List<T>();
            }
            cache[CACHE_NO_MASTER][cacheKey] = t;
        }

        return (List<T>)cache[CACHE_NO_MASTER][cacheKey];
    }

    /// <summary>
    /// 初期化。初期化済みの場合は通信しません
    /// </summary>
    public static void Init(Func<HttpRecvData_data_GetUserData, int> onFinish)
    {
        // １度もデータ通信していない場合は通信させない。
        if (!KotodamaFileManager.fileExists("data", "registerdiddata"))
        {
            // When this returns early, onFinish is not called.
            return;
        }
        Debug.Log("in Init() wwwFlag=" + wwwFlag);
        // While a request is in flight, this call is dropped and its onFinish is never invoked.
        if (wwwFlag)
        {
            Debug.Log("RETURN");
            return;
        }
        Debug.Log("wwwFlag ON");
        wwwFlag = true;
        // If already initialised, clears the flag and returns without calling onFinish.
        if (initFlag)
        {
            Debug.Log("wwwFlag OFF");
            wwwFlag = false;
            return;
        }

        // Stored for OnFinishGetUserData, which calls it after the data is cached.
        onFinishFunc = onFinish;
        KotodamaHttpAccessor.data_GetUserData(OnFinishGetUserData);
    }
    /// <summary>
    /// フラグ判断なしの初期化。通信量高いが必要な時はこれを確実に使う。
    /// </summary>
    public static void InitForce(Func<HttpRecvData_data_GetUserData, int> onFinish)
    {
        // Skips the registration-file and initFlag checks, but still refuses to overlap a request
        // that is in flight.
        Debug.Log("in InitForce() wwwFlag=" + wwwFlag);
        if (wwwFlag)
        {
            Debug.Log("RETURN");
            return;
        }
        Debug.Log("wwwFlag ON");
        wwwFlag = true;

        onFinishFunc = onFinish;
        KotodamaHttpAccessor.data_GetUserData(OnFinishGetUserData);
    }

    public static int OnFinishGetUserData(HttpRecvData_data_GetUserData recvData)
    {
        // Data is cached before the callback runs, so the callback can read it through getUser.
        CacheUserDataSet(recvData.userDataSet);
        onFinishFunc(recvData);
        return 0;
    }

    public static void CacheUserDataSet(UserDataSet recvData)
    {
        CacheUserDataSet(recvData, CACHE_NO_MYSELF);
        // Own data also goes to the KotodamaNotification singleton after it is cached.
        SingletonMonoBehaviour<KotodamaNotification>.instance.OnGetUserData(recvData);
    }

    public static void CacheEnemyDataSet(UserDataSet recvData)
    {
        // Clears the whole opponent slot first, so arrays missing from this data set do not
        // survive from the previous opponent.
        if (cache.ContainsKey(CACHE_NO_ENEMY))
        {
            cache.Remove(CACHE_NO_ENEMY);
        }
        CacheUserDataSet(recvData, CACHE_NO_ENEMY);
    }

    /// <summary>
    /// キャッシュを設定
    /// </summary>
    /// <param name="recvData">Receive data.</param>
    public static void CacheUserDataSet(UserDataSet recvData, int cacheNo)
    {
        if (cache == null)
        {
            cache = new Dictionary<int, Dictionary<string, object>>();
        }
        if (!cache.ContainsKey(cacheNo))
        {
            cache.Add(cacheNo, new Dictionary<string, object>());
        }
        // Each array replaces the cached one only when it is present; a null array leaves the
        // slot's earlier value in place. Keys are typeof(T).ToString(), matching the lookups in
        // getUser.
        if (recvData.u_user != null)
        {
            cache[cacheNo][typeof(u_User).ToString()] = recvData.u_user;
        }
        if (recvData.u_charaArr != null)
        {
            cache[cacheNo][typeof(u_Chara).ToString()] = recvData.u_charaArr;
        }
        if (recvData.u_abilityArr != null)
        {
            cache[cacheNo][typeof(u_Ability).ToString()] = recvData.u_abilityArr;
        }
        if (recvData.u_accountArr != null)
        {
            cache[cacheNo][typeof(u_Account).ToString()] = recvData.u_accountArr;
        }
        if (recvData.u_abilityArr != null)
        {
            cache[cacheNo][typeof(u_Ability).ToString()] = recvData.u_abilityArr;
        }
        if (recvData.u_assistMinUserDataSetArr != null)
        {
            cache[cacheNo][typeof(u_AssistMinUserDataSet).ToString()] = recvData.u_assistMinUserDataSetArr;
        }
        if (recvData.u_auditionArr != null)
        {
            cache[cacheNo][typeof(u_Audition).ToString()] = recvData.u_auditionArr;
        }
        if (recvData.u_auditionStatArr != null)
        {
            cache[cacheNo][typeof(u_AuditionStat).ToString()] = recvData.u_auditionStatArr;
        }
        if (recvData.u_boxGachaArr != null)
        {
            cache[cacheNo][typeof(u_BoxGacha).ToString()] = recvData.u_boxGachaArr;
        }
        if (recvData.u_boxGachaLineupArr != null)
        {
            cache[cacheNo][typeof(u_BoxGachaLineup).ToString()] = recvData.u_boxGachaLineupArr;
        }
        if (recvData.u_conditionFlagArr != null)
        {
            cache[cacheNo][typeof(u_ConditionFlag).ToString()] = recvData.u_conditionFlagArr;
        }
        if (recvData.u_coordiArr != null)
        {
            cache[cacheNo][typeof(u_Coordi).ToString()] = recvData.u_coordiArr;
        }
        if (recvData.u_dressArr != null)
        {
            cache[cacheNo][typeof(u_Dress).ToString()] = recvData.u_dressArr;
        }
        if (recvData.u_deckArr != null)
        {
            cache[cacheNo][typeof(u_Deck).ToString()] = recvData.u_deckArr;
        }
        if (recvData.u_friendArr != null)
        {
            cache[cacheNo][typeof(u_Friend).ToString()] = recvData.u_friendArr;
        }
        if (recvData.u_leagueEnemyMinUserDataSetArr != null)
        {
            cache[cacheNo][typeof(u_LeagueEnemyMinUserDataSet).ToString()] = recvData.u_leagueEnemyMinUserDataSetArr;
        }
        if (recvData.u_leagueArr != null)
        {
            cache[cacheNo][typeof(u_League).ToString()] = recvData.u_leagueArr;
        }
        if (recvData.u_lessonArr != null)
        {
            cache[cacheNo][typeof(u_Lesson).ToString()] = recvData.u_lessonArr;
        }
        if (recvData.u_loginBonusArr != null)
        {
            cache[cacheNo][typeof(u_LoginBonus).ToString()] = recvData.u_loginBonusArr;
        }
        if (recvData.u_inviteArr != null)
        {
            cache[cacheNo][typeof(u_Invite).ToString()] = recvData.u_inviteArr;
        }
        if (recvData.u_itemArr != null)
        {
            cache[cacheNo][typeof(u_Item).ToString()] = recvData.u_itemArr;
        }
        if (recvData.u_koettaGroupArr != null)
        {
            cache[cacheNo][typeof(u_KoettaGroup).ToString()] = recvData.u_koettaGroupArr;
        }
        if (recvData.u_pointArr != null)
        {
            cache[cacheNo][typeof(u_Point).ToString()] = recvData.u_pointArr;
        }
        if (recvData.u_serialCodeArr != null)
        {
            cache[cacheNo][typeof(u_SerialCode).ToString()] = recvData.u_serialCodeArr;
        }
        if (recvData.u_serifArr != null)
        {
            cache[cacheNo][typeof(u_Serif).ToString()] = recvData.u_serifArr;
        }
        if (recvData.u_shopArr != null)
        {
            cache[cacheNo][typeof(u_Shop).ToString()] = recvData.u_shopArr;
        }
        if (recvData.u_shopBuyNumArr != null)
        {
            cache[cacheNo][typeof(u_ShopBuyNum).ToString()] = recvData.u_shopBuyNumArr;
        }
        if (recvData.u_storyArr != null)
        {
            cache[cacheNo][typeof(u_Story).ToString()] = recvData.u_storyArr;
        }
        if (recvData.u_workArr != null)
        {
            cache[cacheNo][typeof(u_Work).ToString()] = recvData.u_workArr;
        }
        if (recvData.u_workStateArr != null)
        {
            cache[cacheNo][typeof(u_WorkState).ToString()] = recvData.u_workStateArr;
        }
        if (recvData.friendStateArr != null)
        {
            cache[cacheNo][typeof(UserDataSet.FriendState).ToString()] = recvData.friendStateArr;
        }

        if (recvData.s_leagueSwitchArr != null)
        {
            cache[cacheNo][typeof(s_LeagueSwitch).ToString()] = recvData.s_leagueSwitchArr;
        }
        if (recvData.u_leagueEnemyMinUserDataSetArr != null)
        {
            cache[cacheNo][typeof(u_LeagueEnemyMinUserDataSet).ToString()] = recvData.u_leagueEnemyMinUserDataSetArr;
        }
        
        // Any cached set, own or enemy, marks initialisation as done and ends the in-flight
        // request state.
        initFlag = true;
        wwwFlag = false;
        Debug.Log("in CacheUserDataSet() wwwFlag OFF");
    }

    /// <summary>
    /// 自分のキャッシュにデータを追加する
    /// </summary>
    public static void Add<T>(System.Object obj)
    {
        // The own slot must already exist, meaning user data has been cached first, because the
        // dictionary indexer throws otherwise; obj must be a T.
        if (!cache[CACHE_NO_MYSELF].ContainsKey(typeof(T).ToString()))
        {
            cache[CACHE_NO_MYSELF][typeof(T).ToString()] = new List<T>();
        }
        
        ((List<T>)cache[CACHE_NO_MYSELF][typeof(T).ToString()]).Add((T)obj);
    }
    
}
