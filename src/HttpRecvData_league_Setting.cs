/*
 * Serializable HttpRecvDataBase subclass holding two integers, deckNo and coordiNo.
 */
using System;

[Serializable]
public class HttpRecvData_league_Setting : HttpRecvDataBase
{
	public int deckNo;
	public int coordiNo;
}
