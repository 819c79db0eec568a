/*
 * Serializable HttpSendDataBase subclass carrying only one integer, cate, like the Delete variant.
 */
using System;

[Serializable]
public class HttpSendData_report_List : HttpSendDataBase
{
	public int cate;
}
