/*
 * Tracks a feeling value, clamped to ±10000, that touches and strokes raise or lower by the
 * amounts m_Hate gives for the body position. It also keeps the last ten touched positions.
 * Actions come from the m_DetailAction rows for this character and position whose feeling range
 * fits. A row whose exPart sequence matches the end of the touch log wins and clears the log;
 * otherwise a plain row is picked at random.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// タッチの気持ち(嫌悪度)ステータス
/// 触った・なでた箇所(m_Hate)で気持ちが上下し、箇所と気持ちから動作(m_DetailAction)を選ぶ
/// </summary>
public class TouchFeelingStatus
{
	const float FEELING_MAX = 10000;		// 気持ちの上限
	const float FEELING_MIN = -10000;		// 気持ちの下限
	const int TOUCH_LOG_MAX = 10;			// 覚えておくタッチ数
	const char EX_PART_SEPARATOR = ',';		// 特殊動作の箇所の区切り

	int charaId;
	float feeling = 0;
	List<int> touchLog = new List<int>();	// 触った箇所(古い順)

	public TouchFeelingStatus()
	{
		// The character is read once here; later changes to NowCharaNo do not affect this object.
		charaId = Brinotor.KotodamaCommon.NowCharaNo;
	}

	/// <summary>今の気持ち</summary>
	public float NowFeeling
	{
		get { return feeling; }
	}

	/// <summary>
	/// 触った
	/// </summary>
	public void SetTouch(int touch_pos)
	{
		m_Hate mh = GetHate(touch_pos);
		if (mh != null) {
			AddFeeling(mh.volTouch);
		}
		// Touches are logged even when the position has no m_Hate row; strokes are never logged.
		touchLog.Add(touch_pos);
		// The eleventh touch drops the oldest.
		if (touchLog.Count > TOUCH_LOG_MAX) {
			touchLog.RemoveAt(0);
		}
	}

	/// <summary>
	/// なでた
	/// </summary>
	public void SetStroke(int touch_pos)
	{
		m_Hate mh = GetHate(touch_pos);
		if (mh != null) {
			AddFeeling(mh.volStroke);
		}
	}

	/// <summary>
	/// 最後に触った箇所の動作
	/// 触った順番が特殊動作に合えばそちらを優先
	/// </summary>
	public m_DetailAction GetLastTouchAction()
	{
		if (touchLog.Count == 0) {
			return null;
		}
		int touch_pos = touchLog[touchLog.Count - 1];
		List<m_DetailAction> mda_list = GetActionList(touch_pos);

		m_DetailAction ex_mda = mda_list.Where(p => !string.IsNullOrEmpty(p.exPart) && IsExPartMatch(p.exPart)).FirstOrDefault();
		if (ex_mda != null) {
			touchLog.Clear();
			return ex_mda;
		}

		List<m_DetailAction> normal_list = mda_list.Where(p => !IsMdetailActionExtraCheck(p)).ToList();
		if (normal_list.Count == 0) {
			return null;
		}
		return normal_list[Random.Range(0, normal_list.Count)];
	}

	/// <summary>
	/// なでた回数に合う動作(無ければnull)
	/// </summary>
	public m_DetailAction GetStrokeAction(int touch_pos, int stroke_count)
	{
		return GetActionList(touch_pos).Where(p => p.exNum > 0 && p.exNum == stroke_count).FirstOrDefault();
	}

	/// <summary>
	/// 動作の箇所番号
	/// </summary>
	public int GetTouchPosNo(m_DetailAction mda)
	{
		return mda.part;
	}

	/// <summary>
	/// 特殊動作か(触った順番・なでた回数の条件がある)
	/// </summary>
	public bool IsMdetailActionExtraCheck(m_DetailAction mda)
	{
		return !string.IsNullOrEmpty(mda.exPart) || mda.exNum > 0;
	}

	void AddFeeling(int vol)
	{
		// 9900 plus 300 gives 10000.
		feeling = Mathf.Clamp(feeling + vol, FEELING_MIN, FEELING_MAX);
	}

	m_Hate GetHate(int touch_pos)
	{
		return KotodamaDataManager.getMst<m_Hate>().Where(p => p.parts == touch_pos).FirstOrDefault();
	}

	// キャラ・箇所・今の気持ちに合う動作
	List<m_DetailAction> GetActionList(int touch_pos)
	{
		// A row with hateFrom equal to hateTo fits any feeling; otherwise the range is half-open,
		// so -100 to 100 takes -100 but not 100.
		int now_feeling = (int)feeling;
		return KotodamaDataManager.getMst<m_DetailAction>()
			.Where(p => p.charaId == charaId
				&& p.part == touch_pos
				&& (p.hateFrom == p.hateTo || (p.hateFrom <= now_feeling && now_feeling < p.hateTo)))
			.ToList();
	}

	// 最近触った箇所が特殊動作の箇所の並び(例 "1,1,3")で終わっているか
	bool IsExPartMatch(string ex_part)
	{
		string[] parts = ex_part.Split(EX_PART_SEPARATOR);
		if (parts.Length > touchLog.Count) {
			return false;
		}
		// With log 5,1,1,3 and pattern 1,1,3 the check starts at index 1 and matches; a part that
		// is not a number fails the match.
		int start = touchLog.Count - parts.Length;
		for (int i = 0; i < parts.Length; i++) {
			int part;
			if (!int.TryParse(parts[i], out part) || touchLog[start + i] != part) {
				return false;
			}
		}
		return true;
	}
}
