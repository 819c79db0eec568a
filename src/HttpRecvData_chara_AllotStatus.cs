/*
 * Serializable HttpRecvDataBase subclass holding a single u_Chara reference, u_chara.
 */
using System;

[Serializable]
public class HttpRecvData_chara_AllotStatus : HttpRecvDataBase
{
	public u_Chara u_chara;
}
