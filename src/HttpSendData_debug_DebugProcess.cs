/*
 * Serializable HttpSendDataBase subclass carrying a single integer field named ope.
 */
using System;

[Serializable]
public class HttpSendData_debug_DebugProcess : HttpSendDataBase
{
	public int ope;
}
