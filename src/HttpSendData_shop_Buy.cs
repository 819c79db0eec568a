/*
 * Serializable HttpSendDataBase subclass carrying only one integer, shopLineupId.
 */
using System;

[Serializable]
public class HttpSendData_shop_Buy : HttpSendDataBase
{
	public int shopLineupId;
}
