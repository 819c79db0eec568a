/*
 * Serializable HttpSendDataBase subclass carrying only one integer, itemId.
 */
using System;

[Serializable]
public class HttpSendData_chara_StaminaRecover : HttpSendDataBase
{
	public int itemId;
}
