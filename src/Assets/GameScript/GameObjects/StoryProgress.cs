/*
 * Builds story lists for the current character from master rows that are enabled, inside their
 * time window, and marked showable in the user's rows, sorted by chapter and then part. Chapter
 * lists use the first visible part of each chapter. A part is "new" when it is readable but not
 * cleared. Every call re-reads the master and user data.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// ストーリー　進行状態
/// </summary>
public class StoryProgress : MonoBehaviour {

	//ユーザストーリーリスト(今のキャラ)
	private List<u_Story> StoryUserData { get { return KotodamaDataManager.getUserNow<u_Story>(); } }

	//表示できるストーリー(今のキャラ・有効・期間内・表示可能になっているもの)
	private List<m_Story> StoryMasterData
	{
		get
		{
			int chara_id = KotodamaDataManager.u_user.charaId;
			// The user rows are fetched once, outside the filter, rather than once per master row.
			List<u_Story> us_list = StoryUserData;
			return KotodamaDataManager.getMst<m_Story>().
				Where(p => p.charaId == chara_id
					&& p.enable != 0
					&& KotodamaDataManager.CheckNowTime(p.fromTime, p.toTime)
					&& us_list.Any(u => u.storyId == p.id && u.showableTime != 0)).
				OrderBy(p => p.storyNo).
				ThenBy(p => p.partNo).
				ToList();
		}
	}

	//指定した種類のストーリー一覧(各章の先頭の話のリスト)
	public List<m_Story> StoryList(StoryKind kind)
	{
		List<m_Story> story_list = new List<m_Story>();
		// GroupBy keeps the sorted order, so each group's first element is the lowest visible part
		// of its chapter. Chapters 1, 1, 2 give two entries.
		foreach (IGrouping<int, m_Story> group in StoryMasterData.Where(p => p.kind == (int)kind).GroupBy(p => p.storyNo))
		{
			story_list.Add(group.FirstOrDefault());
		}
		return story_list;
	}

	//指定した章の話一覧
	public List<m_Story> StoryPartList(StoryKind kind, int story_no)
	{
		return StoryMasterData.
			Where(p => p.kind == (int)kind && p.storyNo == story_no).
			ToList();
	}

	//指定した章の話数(マスターの全話数)
	public int StoryPartCount(StoryKind kind, int story_no)
	{
		int chara_id = KotodamaDataManager.u_user.charaId;
		// This counts enabled master rows without the time or showable filters, so it can be
		// larger than StoryPartList's count.
		return KotodamaDataManager.getMst<m_Story>().
			Count(p => p.charaId == chara_id && p.enable != 0 && p.kind == (int)kind && p.storyNo == story_no);
	}

	//指定したストーリーが新しいか(閲覧可能でまだクリアしていない)
	public bool StoryUserNewCheck(int story_id)
	{
		return StoryUserData.Any(p => p.storyId == story_id && p.readableTime != 0 && p.clearedTime == 0);
	}

	//指定した章に新しい話があるか
	public bool StoryUserNewCheck2StoryNo(StoryKind kind, int story_no)
	{
		foreach (m_Story ms in StoryPartList(kind, story_no))
		{
			if (StoryUserNewCheck(ms.id))
			{
				return true;
			}
		}
		return false;
	}

	//指定した種類で次に読むストーリー(無ければnull)
	public m_Story StoryUserNoReadStory(StoryKind kind)
	{
		// Returns the first new part in chapter and part order, or null if there is none.
		return StoryMasterData.
			Where(p => p.kind == (int)kind && StoryUserNewCheck(p.id)).
			FirstOrDefault();
	}

	//新しいストーリーがあるかどうか
	public bool IsNewStory()
	{
		if (StoryUserNoReadStory(StoryKind.Main) != null)
		{
			return true;
		}
		if (StoryUserNoReadStory(StoryKind.Sub) != null)
		{
			return true;
		}
		return false;
	}
}
