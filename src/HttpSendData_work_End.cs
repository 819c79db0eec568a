/*
 * Serializable HttpSendDataBase subclass carrying only one integer, u_workId, like the Cancel
 * variant.
 */
using System;

[Serializable]
public class HttpSendData_work_End : HttpSendDataBase
{
	public int u_workId;
}
