/*
 * Serializable HttpRecvDataBase subclass holding a KotodamaSetting.BattleResult, two u_League
 * records, next-rank values, prize lists, u_ records and popup strings.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_league_BattleEnd : HttpRecvDataBase
{
	public KotodamaSetting.BattleResult result;
	/// <summary>
	/// u_league and u_leagueBefore are separate fields, so the league record before and after can
	/// both be held at once.
	/// </summary>
	public u_League u_league;
	public u_League u_leagueBefore;
	public int nextRankPoint;
	public string nextRankString;
	public List<ShowPrize> showPrize;
	public List<ShowPrize> showPrizeEvent;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
	public List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;
	public List<string> popUpMsg;
}
