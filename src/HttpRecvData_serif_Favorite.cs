/*
 * Serializable HttpRecvDataBase subclass holding only one integer, serifId.
 */
using System;

[Serializable]
public class HttpRecvData_serif_Favorite : HttpRecvDataBase
{
	public int serifId;
}
