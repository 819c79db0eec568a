/*
 * Pairs an item master row with a count and offers master and user lookups by item kind.
 * InitItemId fills both fields, taking the count from the user's inventory when none is given, and
 * the name and icon getters read the stored row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アイテム１つ分の情報(マスタ m_Item と 個数)
/// </summary>
public class ItemWork
{
	/// <summary>対象アイテム</summary>
	public m_Item tgtItem;

	/// <summary>個数</summary>
	public int itemNum;

	/// <summary>アイテムIDから初期化(個数はユーザーの所持数)</summary>
	public void InitItemId(int item_id)
	{
		InitItemId(item_id, GetUserItemNum(item_id));
	}

	/// <summary>アイテムIDと個数から初期化</summary>
	public void InitItemId(int item_id, int item_num)
	{
		// tgtItem stays null when the id is not in the master.
		tgtItem = KotodamaDataManager.getMst<m_Item>().Where(p => p.id == item_id).FirstOrDefault();
		itemNum = item_num;
	}

	/// <summary>アイテム名のテキストID</summary>
	public int GetItemName
	{
		get { return tgtItem.textId; }
	}

	/// <summary>アイコン名</summary>
	public string GetIconName
	{
		get { return Brinotor.KotodamaCommon.IconName(tgtItem.imgId); }
	}

	/// <summary>効果種類のアイテムをマスタから取得</summary>
	public static List<m_Item> GetMstItemKindList(int kind)
	{
		return KotodamaDataManager.getMst<m_Item>().Where(p => p.kind1 == kind).ToList();
	}

	/// <summary>効果種類のアイテムをユーザーの所持から取得</summary>
	public static List<u_Item> GetUserItemKindList(int kind)
	{
		List<int> id_list = GetMstItemKindList(kind).Select(p => p.id).ToList();
		// Keeps the user's rows whose item id belongs to a master item of that kind.
		return KotodamaDataManager.getUser<u_Item>().Where(p => id_list.Contains(p.itemId)).ToList();
	}

	/// <summary>ユーザーの所持数</summary>
	static int GetUserItemNum(int item_id)
	{
		u_Item ui = KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == item_id).FirstOrDefault();
		if (ui == null) {
			// An item the user has no row for counts as 0.
			return 0;
		}
		return ui.num;
	}
}
