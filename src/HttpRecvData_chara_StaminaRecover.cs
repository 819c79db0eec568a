/*
 * Serializable HttpRecvDataBase subclass pairing a u_Chara, an itemId and a u_Item list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_chara_StaminaRecover : HttpRecvDataBase
{
	public u_Chara u_chara;
	public int itemId;
	public List<u_Item> u_itemArr;
}
