/*
 * Serializable HttpSendDataBase subclass pairing an itemId with an integer num.
 */
using System;

[Serializable]
public class HttpSendData_chara_PresentToChara : HttpSendDataBase
{
	public int itemId;

	public int num;
}
