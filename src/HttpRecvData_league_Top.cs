/*
 * Serializable HttpRecvDataBase subclass holding a u_LeagueMyRanking, two ranking times, four
 * s_LeaguePrize lists and the deckNo and coordiNo pair.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_league_Top : HttpRecvDataBase
{
	public u_LeagueMyRanking u_leagueMyRanking;
	public int rankingTime;
	public int rankingTimeEvent;
	public List<s_LeaguePrize> s_LeaguePrizeArr;
	public List<s_LeaguePrize> s_LeagueRankingPrizeArr;
	public List<s_LeaguePrize> s_LeaguePrizeEventArr;
	public List<s_LeaguePrize> s_LeagueRankingPrizeEventArr;
	public int deckNo;
	public int coordiNo;
}
