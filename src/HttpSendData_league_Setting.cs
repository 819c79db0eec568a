/*
 * Serializable HttpSendDataBase subclass holding two integers, deckNo and coordiNo.
 */
using System;

[Serializable]
public class HttpSendData_league_Setting : HttpSendDataBase
{
	public int deckNo;
	public int coordiNo;
}
