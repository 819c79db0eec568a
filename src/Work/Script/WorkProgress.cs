/*
 * Supplies the work screen with the master works the player may see, and with checks for new
 * works. The visible list is filtered by isShowable (character level, a cleared prerequisite
 * audition, and the master's open period) and cached on first read. When debug_all_work_flag is
 * set, the whole master table is returned unfiltered instead. Category lists, category heads and
 * the new-work checks all read that list. A work counts as new when no u_WorkState record carries
 * its id.
 */
using UnityEngine;
using System.Collections;
using Brinotor;
using UniLinq;
using System.Collections.Generic;

public class WorkProgress : MonoBehaviour {

    //オプション情報
    //デバッグ用オプション的なもの

    //全お仕事開放テスト
    public bool debug_all_work_flag;

    //ユーザお仕事リスト
    private List<u_Work> WorkUserData { get { return KotodamaDataManager.getUser<u_Work>(); } }
    //ユーザお仕事状態リスト
    private List<u_WorkState> WorkStateUserData { get { return KotodamaDataManager.getUser<u_WorkState>(); } }

    //表示中のお仕事
    private List<m_Work> _WorkMasterData;
    /// <summary>
    /// Nothing in this class resets _WorkMasterData, so the filter reflects the level, auditions
    /// and time at the first read.
    /// </summary>
    private List<m_Work> WorkMasterData
    {
        get
        {
            if (debug_all_work_flag)
            {
                return KotodamaDataManager.getMst<m_Work>();
            }
            if (_WorkMasterData == null)
            {
                _WorkMasterData = new List<m_Work>();
                foreach (m_Work mw in KotodamaDataManager.getMst<m_Work>())
                {
                    if (isShowable(mw))
                    {
                        _WorkMasterData.Add(mw);
                    }
                }
            }
            return _WorkMasterData;
        }
    }

    //マスターからお仕事(m_Work)をIDで取得
    public m_Work Work2Id(int id)
    {
        return WorkMasterData.
            Where(p => p.id == id).
            FirstOrDefault();
    }

    //指定したカテゴリのお仕事一覧を返す
    public List<m_Work> WorkCategoryList(int category)
    {
        return WorkMasterData.
            Where(p => p.cate == category).
            ToList();
    }
    //カテゴリ一覧表示用の為、各カテゴリの先頭データのリストを戻す
    public List<m_Work> WorkCategoryAll()
    {
        // GroupBy keeps groups in the order each category first appears and keeps items in source
        // order. Each head is therefore the first visible work of its category in master order.
        IEnumerable<IGrouping<int, m_Work>> collection =
             WorkMasterData.GroupBy(p => p.cate);
        
        List<m_Work> test_list = new List<m_Work>();
        foreach (IGrouping<int, m_Work> list in collection)
        {
            test_list.Add(list.FirstOrDefault());
        }
        return test_list;
    }
    //指定したカテゴリのお仕事で新しいものがあるかどうか
    public bool WorkCategoryNewCheck(int category)
    {
        List<int> work_id_list =
            WorkMasterData.
            Where(p => p.cate == category).
            Select(p => p.id).
            ToList();
        foreach (int id in work_id_list)
        {
            if (WorkIdNewCheck(id)==true)
            {
                return true;
            }
        }
        return false;
    }

    //指定したお仕事が新しいかどうか
    public bool WorkIdNewCheck(int w_id)
    {
        // Any user state row with that id, whatever its content, marks the work as seen.
        if (WorkStateUserData.
            Any(p => p.workId == w_id) == false)
        {
            return true;
        }
        return false;
    }

    //新しいお仕事があるかどうか
    public bool IsNewWork()
    {
        foreach (m_Work mw in WorkMasterData)
        {
            if (WorkStateUserData.
                Any(p => p.workId == mw.id) == false)
            {
                return true;
            }
        }
        return false;
    }


    //お仕事最大数
    //（上限解放済みの数）
    public int MaxWorkNum
    {
        get
        {
            m_GeneralSetting ms = KotodamaDataManager.m_general;
            // Adds the free and paid schedule slots from the general settings. UnLockNum instead
            // reads the user's current limit.
            return ms.freeScheduleLimit + ms.PayScheduleLimit;
        }
    }
    //お仕事無料開放限界数
    public int UnLockNum
    {
        get
        {
            //ページ遷移前と同じ値を取ってくるように修正
            return KotodamaDataManager.u_user.scheduleLimit;
        }    
    }
    //ユーザのお仕事一覧をお仕事リストから取り出して返す
    public List<u_Work> GetUserWorkList()
    {
        // An empty user list is answered with a new empty List.
        if (WorkUserData.Count > 0)
        {
            return WorkUserData;
        }
        return new List<u_Work>();
    }
    //ユーザのお仕事(u_Work)をマスターのお仕事(m_work)に変換して返す
    public m_Work GetUserWork2MWork(u_Work uw)
    {
        return WorkCalc.uWork2mWork(uw);
    }

    public bool isShowable(m_Work mw)
    {
        // A work is hidden while its required character level is above the player's level.
        if (mw.needCharaLv > KotodamaDataManager.u_chara.lv)
        {
            return false;
        }

        // A needAuditionId of 0 means no prerequisite. Otherwise a user audition with that id must
        // have a nonzero clearedTime.
        if (mw.needAuditionId != 0 && KotodamaDataManager.getUser<u_Audition>().
            Any(p => p.auditionId == mw.needAuditionId && p.clearedTime != 0) == false)
        {
            return false;
        }
        if (!KotodamaDataManager.CheckNowTime(mw.startTime, mw.endTime))
        {
            return false;
        }
        return true;
    }
}
