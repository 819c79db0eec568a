/*
 * Static helpers that work out a user work's status and timings from three inputs: the user
 * record, its master record found by workId, and the shared clock KotodamaDataManager.nowTime. The
 * start time is not stored. It is derived as the end time minus the master term, so every state
 * and countdown rests on uw.endTime. The one-argument overloads look up the master record
 * themselves and then forward to the two-argument forms. Other helpers find the running work,
 * count the skip items it needs, pick a random mini-game audition and add a level-based bonus to a
 * work's resource cost.
 */
using UnityEngine;
using UniLinq;
using Brinotor;
using System.Collections.Generic;

public class WorkCalc
{
    //マスタのお仕事をユーザのお仕事IDから返す
    public static m_Work uWork2mWork(u_Work uw)
    {
        if(uw==null)
        {
            return null;
        }
        // Scans the whole master table. When no master row has the user's workId, FirstOrDefault
        // yields null, and the callers below treat that like a missing record.
        return KotodamaDataManager.getMst<m_Work>().
            Where(p => p.id == uw.workId).FirstOrDefault();
    }

    //お仕事の状態チェック
    public enum State
    {
        None,
        Wait,
        Now,
        End,
        Story,
        AllEnd
    }
    public static State GetState(u_Work uw,m_Work mw)
    {
        if(uw==null || mw==null)
        {
            return State.None;
        }
        // Order matters here. The stored states AllEnd and DuringEvent are checked before any
        // timing test, so a work past its end time that is marked AllEnd still reports AllEnd
        // rather than End.
        if(uw.state==u_Work.State.AllEnd)
        {
            return State.AllEnd;
        }

        if(uw.state == u_Work.State.DuringEvent)
        {
            return State.Story;
        }
        int nowTime = KotodamaDataManager.nowTime;


        // Example: endTime 1000 and term 300 give a start of 700. At nowTime 650 the state is
        // Wait. From 700 through 1000 inclusive it is Now, and from 1001 on it is End.
        if (StartTime(uw, mw) > nowTime)
        {
            return State.Wait;
        }
        if (EndTime(uw) < nowTime)
        {
            return State.End;
        }

        return State.Now;
    }
    //お仕事の状態チェック(開始時間)
    public static int StartTime(u_Work uw, m_Work mw)
    {
        if(uw==null || mw==null)
        {
            return 0;
        }
        // Because the start is derived from endTime and the master term, changing term in master
        // data moves the start time that every caller sees.
        return EndTime(uw) - mw.term;
    }
    //お仕事の状態チェック(終了時間)
    public static int EndTime(u_Work uw)
    {
        if(uw==null)
        {
            return 0;
        }
        return uw.endTime;
    }

    //お仕事が始まるまでの時間（秒）
    public static int Now2StartTime(u_Work uw, m_Work mw)
    {
        // The difference is clamped at zero, so a work that has already started reports 0 instead
        // of a negative countdown.
        int sabun = StartTime(uw, mw) - KotodamaDataManager.nowTime;
        if (sabun < 0) return 0;
        return sabun;
    }
    //お仕事が終了するまでの時間（秒）
    public static int Now2EndTime(u_Work uw)
    {
        int sabun = EndTime(uw) - KotodamaDataManager.nowTime;
        if (sabun < 0) return 0;
        return sabun;
    }

    //お仕事の状態チェック(state)
    public static State GetState(u_Work uw)
    {
        return GetState(uw, uWork2mWork(uw));
    }


    //お仕事の状態チェック(開始時間)
    public static int StartTime(u_Work uw)
    {
        return StartTime(uw,uWork2mWork(uw));
    }
    //お仕事が始まるまでの時間（秒）
    public static int Now2StartTime(u_Work uw)
    {
        return Now2StartTime(uw, uWork2mWork(uw));
    }

    /// <summary>
    /// Returns true only in the last 10 seconds of a running work. Example: with endTime 1000 it is
    /// true for nowTime 990 through 1000. It is false before the start, after the end, and in the
    /// AllEnd and DuringEvent states.
    /// </summary>
    public static bool IsNotCancel(u_Work uw)
    {
        m_Work mw = uWork2mWork(uw);
        if (uw == null || mw == null)
        {
            return false;
        }
        if (uw.state == u_Work.State.AllEnd)
        {
            return false;
        }
        if (uw.state == u_Work.State.DuringEvent)
        {
            return false;
        }
        int nowTime = KotodamaDataManager.nowTime;


        if (StartTime(uw,mw) > nowTime)
        {
            return false;
        }
        if(EndTime(uw)-10<=nowTime && nowTime <= EndTime(uw))
        {
            return true;
        }

        return false;
    }

    //お仕事をやっているかどうか
    //一つしか出来ないお仕事なので
    //終了済みの結果が正常に受け取れていない場合は残るケースがある
    public static u_Work NowWorking()
    {
        // Returns the first entry in the state Now, in the order getUserNow gives them, or null if
        // none is running.
        foreach (u_Work uw in KotodamaDataManager.getUserNow<u_Work>())
        {
            if(WorkCalc.GetState(uw) == WorkCalc.State.Now)
            {
                return uw;
            }
        }
        return null;
    }
    public static int NowWorkingSkipItemNum()
    {
        u_Work uw = NowWorking();
        if(uw==null)
        {
            return 0;
        }
        // The per-item time comes from prm12 of the first master item that GetMstItemKindList(12)
        // returns.
        m_Item mi = ItemWork.GetMstItemKindList(12).FirstOrDefault();
        if (mi == null)
        {
            return 0;
        }
        // When prm12 is zero the method returns 0 here, before the division below would divide by
        // zero.
        int one_skip = mi.prm12;
        if (one_skip==0)
        {
            return 0;
        }

        int end_time = Now2EndTime(uw);
        Debug.Log("NowWorkingSkipItemNum:end_time=" + end_time + "/" + one_skip + "=" + (end_time + one_skip-1) / one_skip);
        // Remaining seconds divided by the seconds each item skips, rounded up. Example: 250
        // seconds left with prm12 of 100 gives (250+99)/100 = 3.
        return ((end_time + one_skip-1) / one_skip);
    }

    public static m_Audition GetMiniGameAudition(m_Work mw)
    {
        // Only miniGameKind 1 picks an audition. It also returns null when no m_MiniGame row
        // carries the work's miniGameNo.
        if (mw.miniGameKind != 1)
        {
            return null;
        }
        List<m_MiniGame> mmga_list =
            KotodamaDataManager.getMst<m_MiniGame>().
            Where(p => p.no == mw.miniGameNo).
            ToList();
        if (mmga_list.Count == 0)
        {
            return null;
        }
        //ランダム取得
        int num = Random.Range(0, mmga_list.Count);
        return
            AuditionCalc.mAudition2Id(mmga_list[num].gameId);
    }
    //アイドルお仕事IDから、お仕事取得
    public static u_Work GetUwork2Id(int uw_id)
    {
        // Matches on the user work's own id, not on its workId, and returns null if no current
        // entry has it.
        return KotodamaDataManager.getUserNow<u_Work>().
            Where(p => p.id == uw_id).FirstOrDefault();
    }

    //追加報酬分の計算
    public static int Prize2ResouceParam2(m_Work mw)
    {
        // The cost is resourcePrm2 plus a bonus. The bonus is taken from the m_ShopPriceReviDress
        // rows with no 1000, chosen by the average of the player's type parameters named by
        // kind-11 prizes with positive prm2.
        int basic_prize = mw.resourcePrm2;
        List<int> prizeSetIdList =
            PrizeWork.GetPrizeSetIdList(mw.prizeSetId1);
        int total_tgt_param = 0;
        int tgt_num = 0;
        foreach (int prize_id in prizeSetIdList)
        {
            m_Prize mp = PrizeWork.GetMasterPrize(prize_id);
            if (mp.kind == 11)
            {
                if (mp.prm2 > 0)
                {
                    total_tgt_param +=
                        Brinotor.KotodamaCommon.myStatus.GetSeiyu().
                        ExtraTypesParam.
                        TypeParamGet(mp.prm1);
                    tgt_num++;
                }
            }
        }
        // With no such prize the base cost is returned unchanged.
        if (tgt_num == 0)
        {
            return basic_prize;
        }
        // Integer division truncates. Example: parameters 15 and 16 average to 15.
        int avg_tgt_param = total_tgt_param/tgt_num;

        List<m_ShopPriceReviDress> msprd_list =
            KotodamaDataManager.getMst<m_ShopPriceReviDress>().
            Where(p => p.no == 1000).
            OrderBy(p => p.lv).
            ToList();

        Debug.Log("msprd_list.count=" + msprd_list.Count + "avg_tgt_param=" + avg_tgt_param + "/total_tgt_param=" + total_tgt_param + "/tgt_num=" + tgt_num);
        int add_prize = 0;
        // The rows are sorted by lv, so the loop keeps the addVol of the last row whose lv does
        // not exceed the average. Example: rows at lv 0, 10 and 20 with addVol 5, 8 and 12 and an
        // average of 15 give 8. An average below the lowest lv leaves the bonus at 0.
        foreach (m_ShopPriceReviDress msprd in msprd_list)
        {
            Debug.Log("msprd.lv=" + msprd.lv + "/msprd.addVol=" + msprd.addVol);
            if (msprd.lv > avg_tgt_param)
            {
                break;
            }
            add_prize = msprd.addVol;
        }
        Debug.Log("base_resource=" + basic_prize + "add_value=" + add_prize);
        return basic_prize+add_prize;
    }


    //机の上が空になったか？
    public static bool IsClearWork()
    {
        // Returns true as soon as any user work has no time left. This reads getUser, while
        // NowWorking and GetUwork2Id read getUserNow.
        foreach (u_Work uw in KotodamaDataManager.getUser<u_Work>())
        {
            if (WorkCalc.Now2EndTime(uw) == 0)
            {
                return true;
            }
        }
        return false;
    }
}
