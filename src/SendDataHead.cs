/*
 * Serializable class with no base type, holding os, appVer, two time integers and token.
 */
using System;

[Serializable]
public class SendDataHead
{
	public int os;

	public string appVer;

	public int abTime;

	public int mstTime;

	public int token;
}
