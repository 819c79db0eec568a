/*
 * Serializable HttpSendDataBase subclass carrying only one integer, workId, rather than u_workId.
 */
using System;

[Serializable]
public class HttpSendData_work_Start : HttpSendDataBase
{
	public int workId;
}
