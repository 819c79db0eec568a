/*
 * Serializable HttpSendDataBase subclass with four integers and a nested ResourceType enum: Point
 * 1, Item 2, Coin 3.
 */
using System;

[Serializable]
public class HttpSendData_shop_BoxGacha : HttpSendDataBase
{
	public int boxGachaId;
	public int resourceType;
	public int num;
	public int clientTime;
	public enum ResourceType
	{
		Point = 1,
		Item,
		Coin
	}
}
