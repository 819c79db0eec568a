/*
 * Serializable HttpRecvDataBase subclass holding the enemy user, enemy chara and audition ids plus
 * an enemy list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_league_BattleCancel : HttpRecvDataBase
{
	public int enemyUserId;
	public int enemyCharaId;
	public int auditionId;
	public List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr;
}
