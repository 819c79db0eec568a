/*
 * Serializable HttpSendDataBase subclass carrying only one integer, cate.
 */
using System;

[Serializable]
public class HttpSendData_report_Delete : HttpSendDataBase
{
	public int cate;
}
