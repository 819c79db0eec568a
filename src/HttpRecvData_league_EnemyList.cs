/*
 * Serializable HttpRecvDataBase subclass holding only a u_LeagueEnemyMinUserDataSet list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_league_EnemyList : HttpRecvDataBase
{
	public List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;
}
