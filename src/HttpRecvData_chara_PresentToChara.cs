/*
 * Serializable HttpRecvDataBase subclass grouping story id lists, ShowPrize lists and u_ records.
 * Each field is public and set on its own, with no logic tying them together.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_chara_PresentToChara : HttpRecvDataBase
{
	/// <summary>
	/// The relaship and return pairs each split story ids into a showable list and a readable list.
	/// </summary>
	public List<int> relashipNewShowableStoryIdArr;
	public List<int> relashipNewReadableStoryIdArr;
	public List<int> returnNewShowableStoryIdArr;
	public List<int> returnNewReadableStoryIdArr;
	public List<ShowPrize> showPrizeReturn;
	public List<ShowPrize> showPrizeRelaship;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
}
