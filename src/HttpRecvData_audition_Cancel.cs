/*
 * Serializable HttpRecvDataBase subclass carrying only one integer, auditionId.
 */
using System;

[Serializable]
public class HttpRecvData_audition_Cancel : HttpRecvDataBase
{
	public int auditionId;
}
