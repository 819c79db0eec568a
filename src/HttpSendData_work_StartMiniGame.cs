/*
 * Serializable HttpSendDataBase subclass holding two integers, u_workId and gameId.
 */
using System;

[Serializable]
public class HttpSendData_work_StartMiniGame : HttpSendDataBase
{
	public int u_workId;
	public int gameId;
}
