/*
 * Answers character-select questions: whether a character is owned, how many release key items are
 * held, and the furthest main story chapter cleared. Cleared story ids come from the server
 * through SetStoryClearList. Until that call succeeds, MaxStoryProgress2storyNo returns 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// キャラクター作成（選択・解放）の進行状態
/// </summary>
public class CreateCharacterProgress : MonoBehaviour
{
	const int STORY_KIND_MAIN = 1;	// メインストーリー

	// キャラごとのクリア済みストーリーID
	Dictionary<int, List<int>> storyClearDict = new Dictionary<int, List<int>>();

	/// <summary>
	/// キャラを持っているか（解放済みか）
	/// </summary>
	public bool IsCharacterRelease(int chara_no)
	{
		return KotodamaDataManager.getUser<u_Chara>().Any(p => p.charaId == chara_no);
	}

	/// <summary>
	/// 解放キーアイテムの所持数
	/// </summary>
	public int ReleaseItemNum()
	{
		int item_id = KotodamaDataManager.m_general.releaseKeyItemId;
		// No user item row for the key counts as none held.
		u_Item find = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == item_id).FirstOrDefault();
		if (find == null){
			return 0;
		}
		return find.num;
	}

	/// <summary>
	/// 解放キーアイテムを持っていて、キャラを解放できるか
	/// </summary>
	public bool IsReleaseReady()
	{
		return ReleaseItemNum() > 0;
	}

	/// <summary>
	/// キャラのユーザーデータ
	/// </summary>
	public u_Chara GetUCharacter(int chara_no)
	{
		return KotodamaDataManager.getUser<u_Chara>().Where(p => p.charaId == chara_no).FirstOrDefault();
	}

	/// <summary>
	/// 全キャラのクリア済みストーリー一覧を受け取る
	/// </summary>
	public void SetStoryClearList(HttpRecvData_story_ClearedList recvData)
	{
		// Cleared first, so a failed response leaves no stale entries.
		storyClearDict.Clear();
		if (recvData.r != HttpRecvDataBase.RCode.Succeed){
			return;
		}
		// Character numbers 1 to 4 map to chara1 to chara4; any of these lists may be null.
		storyClearDict.Add(1, recvData.chara1);
		storyClearDict.Add(2, recvData.chara2);
		storyClearDict.Add(3, recvData.chara3);
		storyClearDict.Add(4, recvData.chara4);
	}

	/// <summary>
	/// クリアしたメインストーリーの一番進んだ章　クリアが無ければ0
	/// </summary>
	public int MaxStoryProgress2storyNo(int chara_no)
	{
		// An unknown character or a null list counts as no progress.
		if (!storyClearDict.ContainsKey(chara_no) || storyClearDict[chara_no] == null){
			return 0;
		}
		List<int> clear_list = storyClearDict[chara_no];
		// Takes the largest storyNo among this character's main stories whose id is in the cleared
		// list. DefaultIfEmpty makes Max return 0 instead of throwing when nothing matches.
		return KotodamaDataManager.getMst<m_Story>()
			.Where(p => p.charaId == chara_no && p.kind == STORY_KIND_MAIN && clear_list.Contains(p.id))
			.Select(p => p.storyNo)
			.DefaultIfEmpty(0)
			.Max();
	}
}
