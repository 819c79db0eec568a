/*
 * Serializable HttpSendDataBase subclass pairing serialCateId with a serialCode string.
 */
using System;

[Serializable]
public class HttpSendData_serial_Use : HttpSendDataBase
{
	public int serialCateId;

	public string serialCode;
}
