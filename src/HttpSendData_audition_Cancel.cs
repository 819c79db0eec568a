/*
 * Serializable HttpSendDataBase subclass carrying only one integer, auditionId.
 */
using System;

[Serializable]
public class HttpSendData_audition_Cancel : HttpSendDataBase
{
	public int auditionId;
}
