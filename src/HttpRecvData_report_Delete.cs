/*
 * Serializable HttpRecvDataBase subclass holding a u_Prize list and a reportNew flag.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_report_Delete : HttpRecvDataBase
{
	public List<u_Prize> u_prizeShowArr;

	public bool reportNew;
}
