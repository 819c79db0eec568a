/*
 * Serializable HttpSendDataBase subclass holding enemy and audition ids, a log string, score and
 * battle counters, and a KotodamaSetting.BattleResult.
 */
using System;

[Serializable]
public class HttpSendData_league_BattleEnd : HttpSendDataBase
{
	public int enemyUserId;
	public int enemyCharaId;
	public int auditionId;
	public string log;
	public int totalScore;
	public int maxSerifScore;
	public int maxChain;
	public int useSign;
	public int judgeNum;
	public int damage;
	public KotodamaSetting.BattleResult result;
}
