/*
 * Maps a resource kind number plus two parameters to an icon name, a display name and an owned
 * count. Item is the only kind whose icon and name are looked up through prm1 as an item id.
 * Counts for kinds the switch does not list are looked up in the user point rows by kind number,
 * which is how event points are read. Icons load asynchronously and are instantiated under the
 * given parent once loading completes.
 */
using UnityEngine;
using System.Linq;
using Brinotor;

/// <summary>
/// 消費・獲得リソースの種類ごとのアイコン、名前、所持数
/// 種類の番号は KotodamaSetting.ResourceKind と同じ（それより大きい番号はイベントポイント）
/// </summary>
public static class KotodamaIconKind
{
	// リソース名のテキストID（＋種類）
	const int RESOURCE_TEXT_ID = 50100000;

	// 種類（KotodamaSetting.ResourceKind と同じ番号）
	public enum IconKind
	{
		/// <summary>
		/// The values run on from 0, so Coin is 1, Item is 8 and Type is 11. These numbers feed
		/// text ids, icon names and the point lookup.
		/// </summary>
		None = 0,
		Coin,		//まごころ
		Money,		//かたみ
		Crystal,	//わだま
		Stamina,	//かなで(なかよし)
		Serif,		//ことのは
		Dress,		//ころも
		Fan,		//おうぎ
		Item,		//熟語
		Bp,			//かけら
		PvpBp,		//対人かけら
		Type,		//属性
	}

	//--------------------------------------------------------------
	#region アイコン
	/// <summary>
	/// アイコンを読み込んで親の下に生成する
	/// clear_flag 前のを消してから生成
	/// </summary>
	public static void IconSet(GameObject parent, string icon_name, bool clear_flag = false)
	{
		if (clear_flag)
		{
			// Clearing first keeps an old icon from staying alongside the new one.
			parent.DestroyChildren(true);
		}
		// The parent is passed through as the target that IconLoadDelegate receives.
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(icon_name, IconLoadDelegate, parent, CacheLevel.Normal);
	}

	/// <summary>
	/// 衣装アイコンを読み込んで親の下に生成する
	/// </summary>
	public static void DressIconSet(GameObject parent, string dress_icon_name, bool clear_flag = false)
	{
		IconSet(parent, dress_icon_name, clear_flag);
	}

	static void IconLoadDelegate(GameObject target_obj, ResourceData resData)
	{
		// Nothing is created if loading gave no object or if the parent was destroyed while
		// loading.
		if (resData.obj && target_obj)
		{
			GameObject icon = Object.Instantiate(resData.obj) as GameObject;
			NguiSupport.SetParent(icon, target_obj.transform);
		}
	}

	/// <summary>
	/// 種類のアイコン名 アイテムはアイテムの画像
	/// </summary>
	public static string IconName(int kind, int prm1, int prm2)
	{
		if (kind == (int)IconKind.Item)
		{
			// Items use their image id. Every other kind uses its own number as the icon id, and
			// prm2 is not used.
			return KotodamaCommon.IconName(GetItem(prm1).imgId);
		}
		return KotodamaCommon.IconName(kind);
	}

	public static string IconName(IconKind kind, int prm1, int prm2)
	{
		return IconName((int)kind, prm1, prm2);
	}
	#endregion

	//--------------------------------------------------------------
	#region 名前
	/// <summary>
	/// 種類の名前 アイテムはアイテム名
	/// </summary>
	public static string Text(int kind, int prm1 = 0, int prm2 = 0)
	{
		if (kind == (int)IconKind.Item)
		{
			return SingletonMonoBehaviour<AllCsvList>.instance.GetText(GetItem(prm1).textId, 1);
		}
		// The name text id is the base plus the kind, so Coin reads 50100001.
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText(RESOURCE_TEXT_ID + kind, 1);
	}

	public static string Text(IconKind kind, int prm1, int prm2)
	{
		return Text((int)kind, prm1, prm2);
	}
	#endregion

	//--------------------------------------------------------------
	#region 所持数
	/// <summary>
	/// 所持数 アイテムはprm1のアイテムの個数
	/// </summary>
	public static int IconNum(int kind, int prm1 = 0)
	{
		// Serif, Dress, Type and None are not listed here either, so they also fall through to the
		// point lookup below.
		switch ((IconKind)kind)
		{
		case IconKind.Coin:		return KotodamaDataManager.coin;
		case IconKind.Money:	return KotodamaDataManager.money;
		case IconKind.Crystal:	return KotodamaDataManager.crystal;
		case IconKind.Stamina:	return KotodamaDataManager.stamina;
		case IconKind.Bp:		return KotodamaDataManager.bp;
		case IconKind.PvpBp:	return KotodamaDataManager.pvpBp;
		case IconKind.Fan:		return KotodamaDataManager.u_chara.fan;
		case IconKind.Item:
			// When the user has no row for the item, FirstOrDefault gives 0.
			return KotodamaDataManager.getUser<u_Item>().Where(p => p.itemId == prm1).Select(p => p.num).FirstOrDefault();
		}
		// イベントポイントなど
		return KotodamaDataManager.getUser<u_Point>().Where(p => p.kind == kind).Select(p => p.vol).FirstOrDefault();
	}

	public static int IconNum(IconKind kind, int prm1)
	{
		return IconNum((int)kind, prm1);
	}

	/// <summary>
	/// 必要数（prm2）を持っているか
	/// </summary>
	public static bool CheckIconItem(int kind, int prm1, int prm2)
	{
		// For example, 3 owned against prm2 of 5 returns false.
		return IconNum(kind, prm1) >= prm2;
	}

	/// <summary>
	/// まごころが足りるか
	/// </summary>
	public static bool CheckCoin(int price)
	{
		return KotodamaDataManager.coin >= price;
	}

	/// <summary>
	/// かなでが足りるか
	/// </summary>
	public static bool CheckStamina(int stamina)
	{
		return KotodamaDataManager.stamina >= stamina;
	}
	#endregion

	static m_Item GetItem(int item_id)
	{
		return KotodamaDataManager.getMst<m_Item>().Where(p => p.id == item_id).FirstOrDefault();
	}
}
