/*
 * Serializable HttpRecvDataBase subclass holding a u_Work list and one u_Work, u_PrizeEndState,
 * three numbered ShowPrize lists and the u_ records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_End : HttpRecvDataBase
{
	public List<u_Work> u_workArr;
	public u_Work u_work;
	public List<u_Prize> u_PrizeEndState;
	/// <summary>
	/// The three showPrizeEndState lists are separate fields numbered 1 to 3, not one indexed
	/// collection.
	/// </summary>
	public List<ShowPrize> showPrizeEndState1;
	public List<ShowPrize> showPrizeEndState2;
	public List<ShowPrize> showPrizeEndState3;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
}
