/*
 * Serializable HttpSendDataBase subclass carrying only one integer, itemId.
 */
using System;

[Serializable]
public class HttpSendData_work_TimeShortening : HttpSendDataBase
{
	public int itemId;
}
