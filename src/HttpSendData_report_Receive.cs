/*
 * Serializable HttpSendDataBase subclass pairing an integer cate with a list of u_prize ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_report_Receive : HttpSendDataBase
{
	public int cate;

	public List<int> u_prizeIdArr;
}
