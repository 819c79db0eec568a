/*
 * Serializable HttpSendDataBase subclass holding two integers, enemyUserId and enemyCharaId.
 */
using System;

[Serializable]
public class HttpSendData_league_BattleStart : HttpSendDataBase
{
	public int enemyUserId;
	public int enemyCharaId;
}
