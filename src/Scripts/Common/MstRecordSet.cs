/*
 * Plain data carriers: MstRecordSet pairs a master class name with its record set text, ShowPrize
 * gathers everything a prize grant changed, and KoettaDataSet bundles Koetta group and post data
 * for transfer.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// マスター参照用クラス
/// </summary>
public class MstRecordSet
{
	/// <summary>
	/// クラス名
	/// </summary>
	public string name;
	/// <summary>
	/// レコードセット
	/// </summary>
	public string recordSet;
}
//showPrize用
public class ShowPrize
{
	/// <summary>
	/// Each field holds one kind of change, and the lists cover several records of that kind.
	/// </summary>
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Item> u_itemArr;
	public List<u_Point> u_pointArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<int> newAutidionIdArr;
	public List<int> newStoryIdArr;
	public List<int> newReadableStoryIdArr;
	public u_League u_league;
	public leagueRankChange rankChange;
	public int workShortenTime;
	public int workId;
	public List<int> textPrmArr;
}

//ゲームデータ移行用	
public class KoettaDataSet
{
	public u_KoettaGroup u_koettaGroup;
	public List<u_KoettaPost> u_koettaPostArr;
	public List<u_KoettaPost> u_koettaProvisionalPostArr;
}
