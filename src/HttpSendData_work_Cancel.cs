/*
 * Serializable HttpSendDataBase subclass carrying only one integer, u_workId.
 */
using System;

[Serializable]
public class HttpSendData_work_Cancel : HttpSendDataBase
{
	public int u_workId;
}
