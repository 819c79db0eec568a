/*
 * Serializable HttpSendDataBase subclass holding two integers, boxGachaId and clientTime.
 */
using System;

[Serializable]
public class HttpSendData_shop_BoxReset : HttpSendDataBase
{
	public int boxGachaId;
	public int clientTime;
}
