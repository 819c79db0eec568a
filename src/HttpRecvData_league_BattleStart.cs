/*
 * Serializable HttpRecvDataBase subclass holding one u_Chara and one u_League reference.
 */
using System;

[Serializable]
public class HttpRecvData_league_BattleStart : HttpRecvDataBase
{
	public u_Chara u_chara;
	public u_League u_league;
}
