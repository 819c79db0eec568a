/*
 * Serializable HttpRecvDataBase subclass holding three flags, three ranking lists of one element
 * type, two ranking times and a u_LeagueMyRanking.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_league_Ranking : HttpRecvDataBase
{
	public bool forEvent;
	public bool forMe;
	public bool forPremium;
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingMinUserDataSetArr;
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingTopMinUserDataSetArr;
	public List<u_LeagueRankingMinUserDataSet> u_leagueRankingMeMinUserDataSetArr;
	public int rankingTime;
	public int rankingTimeEvent;
	public u_LeagueMyRanking u_leagueMyRanking;
}
