/*
 * Serializable HttpRecvDataBase subclass holding no, defNo and one u_Coordi record.
 */
using System;

[Serializable]
public class HttpRecvData_dress_ChangeDress : HttpRecvDataBase
{
	public int no;

	public u_Coordi u_coordi;

	public int defNo;
}
