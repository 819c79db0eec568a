/*
 * Serializable HttpRecvDataBase subclass holding a u_BoxGacha and its u_BoxGachaLineup list.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class HttpRecvData_shop_BoxReset : HttpRecvDataBase
{
	public u_BoxGacha u_boxGacha;
	public List<u_BoxGachaLineup> u_boxGachaLineupArr;
}
