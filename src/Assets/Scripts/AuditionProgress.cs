/*
 * MonoBehaviour that answers list and progress queries for audition selection. On first access it
 * builds a cached list of showable auditions from the master table and records in end_limited the
 * earliest positive end time among them. Every query filters that cache rather than the raw master
 * table. ResetAuditionMasterUserData discards the cache only after the current time reaches
 * end_limited, so the next access rebuilds it. Category lists keep one entry per audition number,
 * and the played/new checks compare auditions against the user's audition rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

public class AuditionProgress : MonoBehaviour
{
    /// <summary>
    /// Cache of showable master auditions, null until AuditionMasterData first builds it.
    /// </summary>
    List<m_Audition> auditionMasterUserData;

    private List<u_Story> StoryUserData
    {
        get { return KotodamaDataManager.getUserNow<u_Story>(); }
    }
    private List<u_Audition> AuditionUserData
    {
        get { return KotodamaDataManager.getUser<u_Audition>(); }
    }

    List<m_Audition> AuditionMasterData
    {
        get
        {
			if(auditionMasterUserData == null){
				auditionMasterUserData = new List<m_Audition>();
				foreach(m_Audition adt in KotodamaDataManager.getMst<m_Audition>()){
					if(AuditionUtil.isShowable(adt)){
						auditionMasterUserData.Add(adt);
						
						int endTime = AuditionUtil.getEndTime(adt);
						if(endTime > 0){
							// Keeps the smallest positive end time, with 0 meaning no limit yet;
							// for example end times 500 and 300 leave end_limited at 300, and end
							// times of 0 or below never set it.
							if(end_limited > endTime || end_limited == 0){
								end_limited = endTime;
							}
						}
					}					
				}
			}
		
			return auditionMasterUserData;
        }
    }
    
    public int end_limited = 0;
	public void ResetAuditionMasterUserData(){
		// Before the earliest end time the cache is kept and an error is logged instead.
		if(KotodamaDataManager.nowTime < end_limited){
			Debug.LogError("ResetAuditionMasterUserData.nowTime=" + KotodamaDataManager.nowTime + "/" + end_limited);
			return;
		}
		
		// Nulling the cache and resetting end_limited makes the next AuditionMasterData access
		// rebuild both from current master data.
		if(auditionMasterUserData != null){
			auditionMasterUserData.Clear();
			auditionMasterUserData = null;
			end_limited = 0;
		}
	}

    // ----------------------------------------------------------------------------
    List<m_Audition> auditionCategoryList(m_Audition.ShowCate category)
    {
        return AuditionMasterData.Where(p => p.showCate == (int)category).ToList();
    }

    List<m_Audition> auditionCategoryGroupList(m_Audition.ShowCate category)
    {
        // Grouping by audition number keeps the first record of each group in cache order, one per
        // difficulty set, and the result is ordered by id, highest first.
        var group = AuditionMasterData.Where(p => p.showCate == (int)category).GroupBy(p=>p.no);
        List<m_Audition> m_audition_list = new List<m_Audition>();
        foreach (var maGroup in group)
        {
            m_audition_list.Add(maGroup.FirstOrDefault());
        }

        return m_audition_list.OrderByDescending(p => p.id).ToList();
    }

    public List<m_Audition> SingleList()      
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.Solo);
    }
    public List<m_Audition> VSList()
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.Vs);
    }
    public List<m_Audition> SingleEventList()
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.SoloEvent);
    }
    public List<m_Audition> VSEventList()
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.VsEvent);
    }
    public List<m_Audition> TutorialList()
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.Tutorial);
    }
    public List<m_Audition> BattleList()
    {
        return auditionCategoryGroupList(m_Audition.ShowCate.SoloBattle);
    }

    public List<m_Audition> AuditionDifficultList(int audition_no)
    {
        return AuditionMasterData.Where(p => p.no == audition_no).OrderBy(p=>p.difficulty).ToList();
    }
    public List<m_Audition> AuditionDifficultListDesc(int audition_no)
    {
        return AuditionMasterData.Where(p => p.no == audition_no).OrderByDescending(p => p.difficulty).ToList();
    }
    public List<m_Audition> AuditionDifficultListDesc(List<m_Audition> tgt_list, int audition_no)
    {
        return tgt_list.Where(p => p.no == audition_no).OrderByDescending(p => p.difficulty).ToList();
    }

    public List<m_Audition> auditionCategoryList(m_Audition ma)
    {
        return AuditionMasterData.Where(p => p.showCate == ma.showCate).ToList();
    }

    public List<m_Audition> AuditionIdListDesc(int audition_no)
    {
        return AuditionMasterData.Where(p => p.no == audition_no).OrderByDescending(p => p.id).ToList();
    }
    public int AuditionDifficultCount(int audition_no)
    {
        return AuditionDifficultList(audition_no).Count;
    }

    /// <summary>
    /// Text id per audition number, taken from the lowest-id record with that number; entries stay
    /// for the component's lifetime and the cache reset does not clear them.
    /// </summary>
    Dictionary<int, int> aTopText = new Dictionary<int, int>();
    public int AuditionTopTextId(m_Audition ma)
    {
        if (!aTopText.ContainsKey(ma.no))
        {
            int tgt = AuditionMasterData.Where(p => p.no == ma.no).OrderBy(p => p.id).FirstOrDefault().textId;
            aTopText.Add(ma.no, tgt);
        }
        return aTopText[ma.no];
    }

    public m_Audition GetAudition(int audition_no, m_Audition.Difficult difficulty)
    {
        return AuditionMasterData.Where(p => p.no == audition_no && p.difficulty == (int)difficulty).FirstOrDefault();
    }
    public int GetAuditionId(int audition_no, m_Audition.Difficult difficulty)
    {
        // Returns 0 when no cached audition has this number and difficulty.
        return AuditionMasterData.Where(p => p.no == audition_no && p.difficulty == (int)difficulty).Select(p => p.id).FirstOrDefault();
    }
    public m_Audition AuditionList2Difficult(List<m_Audition> m_list, m_Audition.Difficult difficulty)
    {
        return m_list.Where(p => p.difficulty == (int)difficulty).FirstOrDefault();
    }

    public u_Audition GetUserAudition(int audition_id)
    {
        return AuditionUserData.Where(p => p.auditionId == audition_id).FirstOrDefault();
    }

    public bool AuditionUserClear(int audition_id)
    {
        return AuditionUserData.Any(p => p.auditionId == audition_id && p.clearedTime != 0);
    }

    public bool StoryUserClear(int story_id)
    {
        return StoryUserData.Any(p => p.storyId == story_id && p.clearedTime != 0);
    }

    public bool NoPlayAuditionCheck(m_Audition ma)
    {
        return !(AuditionUserData.Any(p => p.auditionId == ma.id));
    }
    public bool NoPlayAuditionCheck(List<m_Audition> ma_list)
    {
        // An empty list means there is nothing new to flag.
        if (ma_list.Count == 0) return false;
        foreach (m_Audition ma in ma_list)
        {
            // True as soon as one audition has no user row at all, whether cleared or not.
            if (NoPlayAuditionCheck(ma)) return true;
        }

        return false;
    }
    public bool NoPlayAuditionCheckSingle()
    {
        List<m_Audition> ma_list = auditionCategoryList(m_Audition.ShowCate.Solo);
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.SoloEvent));

        return NoPlayAuditionCheck(ma_list);
    }
    public bool NoPlayAuditionCheckVS()
    {
        List<m_Audition> ma_list = auditionCategoryList(m_Audition.ShowCate.Vs);
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.VsEvent));
        return NoPlayAuditionCheck(ma_list);
    }
    /// <summary>
    /// Combines all six categories into one check, so any unplayed visible audition counts as new.
    /// </summary>
    public bool IsNewAudition()
    {
        List<m_Audition> ma_list = auditionCategoryList(m_Audition.ShowCate.Solo);
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.SoloEvent));
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.Vs));
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.VsEvent));
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.Tutorial));
        ma_list.AddRange(auditionCategoryList(m_Audition.ShowCate.SoloBattle));
        return NoPlayAuditionCheck(ma_list);
    }
    // ----------------------------------------------------------------------------
}
