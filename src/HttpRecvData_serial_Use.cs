/*
 * Serializable HttpRecvDataBase subclass holding serialCateId and one u_SerialCode record.
 */
using System;

[Serializable]
public class HttpRecvData_serial_Use : HttpRecvDataBase
{
	public int serialCateId;

	public u_SerialCode u_serialCode;
}
