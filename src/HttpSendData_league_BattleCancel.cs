/*
 * Serializable HttpSendDataBase subclass holding enemy user, enemy chara and audition ids.
 */
using System;

[Serializable]
public class HttpSendData_league_BattleCancel : HttpSendDataBase
{
	public int enemyUserId;
	public int enemyCharaId;
	public int auditionId;
}
