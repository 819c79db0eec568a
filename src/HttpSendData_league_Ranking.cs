/*
 * Serializable HttpSendDataBase subclass holding two boolean flags, forEvent and forPremium.
 */
using System;

[Serializable]
public class HttpSendData_league_Ranking : HttpSendDataBase
{
	public bool forEvent;
	public bool forPremium;
}
