/*
 * Static queries over story master rows and the current user's story rows. For a story that cannot
 * be read yet, it picks one explanation by checking conditions in a fixed order, then fills that
 * condition's values into the message text. It also finds the first uncleared main or sub story
 * for the current character.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ストーリー　計算部分
/// </summary>
public class StoryCalc
{
	/// <summary>
	/// These numbers match the values of StoryKind and the kind column in m_Story.
	/// </summary>
	const int KIND_MAIN = 1;	// メインストーリー
	const int KIND_SUB = 2;		// サブストーリー

	// 閲覧条件のテキスト(1:タイトル 2:本文 3:ボタン)
	const int TEXT_ID_NEED_WAIT = 52003030;			// 条件は満たしている(開放待ち)
	const int TEXT_ID_NEED_STORY = 52003031;		// 前のストーリーのクリアが必要
	const int TEXT_ID_NEED_CHARA_LV = 52003032;		// キャラレベルが必要
	const int TEXT_ID_NEED_RELASHIP_LV = 52003033;	// 仲良しレベルが必要
	const int TEXT_ID_NEED_AUDITION = 52003034;		// オーディションのクリアが必要

	/// <summary>
	/// ストーリーIDからマスタ取得
	/// </summary>
	public static m_Story mStory2Id(int story_id)
	{
		// Returns null when no master row has that id.
		return KotodamaDataManager.getMst<m_Story>().Where(p => p.id == story_id).FirstOrDefault();
	}

	/// <summary>
	/// ストーリーをクリアしているか
	/// </summary>
	public static bool StoryUserClear(int story_id)
	{
		// A story counts as cleared only if a user row for it has a non-zero clearedTime. No row
		// means not cleared.
		return KotodamaDataManager.getUserNow<u_Story>().Any(p => p.storyId == story_id && p.clearedTime != 0);
	}

	/// <summary>
	/// ストーリーが閲覧可能か
	/// </summary>
	public static bool CheckStoryRead(int story_id)
	{
		// Readability comes from the user row's readableTime and not from the master conditions.
		return KotodamaDataManager.getUserNow<u_Story>().Any(p => p.storyId == story_id && p.readableTime != 0);
	}

	/// <summary>
	/// 閲覧条件のテキストID
	/// </summary>
	public static int CheckStoryReadTextId(int story_id)
	{
		return CheckStoryReadTextId(mStory2Id(story_id));
	}
	/// <summary>
	/// The first unmet condition wins, in this order: previous story, character level, friendship
	/// level, audition. If all are met, the wait text is returned. For example, needCharaLv 10
	/// against level 9 gives the character-level text even if the friendship level is also short.
	/// </summary>
	public static int CheckStoryReadTextId(m_Story ms)
	{
		if (ms.needStoryId != 0 && !StoryUserClear(ms.needStoryId)) {
			return TEXT_ID_NEED_STORY;
		}
		if (ms.needCharaLv > KotodamaDataManager.u_chara.lv) {
			return TEXT_ID_NEED_CHARA_LV;
		}
		if (ms.needRelashipLv > KotodamaDataManager.u_chara.relashipLv) {
			return TEXT_ID_NEED_RELASHIP_LV;
		}
		if (ms.needAuditionId != 0 && !AuditionCalc.IsAuditionUserClear(AuditionCalc.mAudition2Id(ms.needAuditionId))) {
			return TEXT_ID_NEED_AUDITION;
		}
		return TEXT_ID_NEED_WAIT;
	}

	/// <summary>
	/// 閲覧条件の本文(条件の値を差し込む)
	/// </summary>
	public static string CheckStoryReadText(int story_id)
	{
		return CheckStoryReadText(mStory2Id(story_id));
	}
	public static string CheckStoryReadText(m_Story ms)
	{
		AllCsvList csv = SingletonMonoBehaviour<AllCsvList>.instance;
		int text_id = CheckStoryReadTextId(ms);
		// Column 2 of the chosen text id is the body that holds the placeholders.
		string text = csv.GetText(text_id, 2);

		switch (text_id) {
		case TEXT_ID_NEED_STORY:
			m_Story need = mStory2Id(ms.needStoryId);
			// If the required story has no master row, the placeholders are left in the text.
			if (need != null) {
				text = text.Replace("@param1@", csv.GetText(need.textId, 1));
				// The part's own title sits in column partNo+1, so part 1 reads column 2. Column 1
				// holds the chapter title.
				text = text.Replace("@param2@", csv.GetText(need.textId, need.partNo + 1));
			}
			break;
		case TEXT_ID_NEED_CHARA_LV:
			text = text.Replace("@param1@", ms.needCharaLv.ToString());
			break;
		case TEXT_ID_NEED_RELASHIP_LV:
			text = text.Replace("@param1@", ms.needRelashipLv.ToString());
			break;
		case TEXT_ID_NEED_AUDITION:
			m_Audition ma = AuditionCalc.mAudition2Id(ms.needAuditionId);
			if (ma != null) {
				// If the audition master row is missing, @param1@ stays unreplaced.
				text = text.Replace("@param1@", csv.GetText(ma.textId, 1));
			}
			break;
		}
		return text;
	}

	/// <summary>
	/// 今のキャラのメイン・サブストーリーで、まだクリアしていない最初のもの
	/// 全部クリアしていたらnull
	/// </summary>
	public static m_Story GetMainSubNotReadStory()
	{
		int chara_id = KotodamaDataManager.u_user.charaId;
		// Sorting by kind first puts every uncleared main story ahead of any sub story. Within a
		// kind, the order is chapter, then part.
		return KotodamaDataManager.getMst<m_Story>()
			.Where(p => p.charaId == chara_id
				&& (p.kind == KIND_MAIN || p.kind == KIND_SUB)
				&& p.enable != 0
				&& KotodamaDataManager.CheckNowTime(p.fromTime, p.toTime)
				&& !StoryUserClear(p.id))
			.OrderBy(p => p.kind)
			.ThenBy(p => p.storyNo)
			.ThenBy(p => p.partNo)
			.FirstOrDefault();
	}
}
