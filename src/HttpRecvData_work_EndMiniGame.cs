/*
 * Serializable HttpRecvDataBase subclass holding mini game ids and scores, a result, a u_Work
 * list, a u_Audition, popup strings, three ShowPrize lists and u_ records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_EndMiniGame : HttpRecvDataBase
{
	public int u_workId;
	public int gameId;
	public int totalScore;
	public int maxSerifScore;
	/// <summary>
	/// The type is the enum nested in HttpSendData_work_EndMiniGame, with Failure 10, Normal 20,
	/// Good 30 and Perfect 40.
	/// </summary>
	public HttpSendData_work_EndMiniGame.Result result;
	public List<u_Work> u_workArr;
	public u_Audition u_audition;
	public List<string> popUpMsg;
	public List<ShowPrize> showPrize;
	public List<ShowPrize> showPrizeRelaship;
	public List<ShowPrize> showPrizeWorkShortenTime;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
}
