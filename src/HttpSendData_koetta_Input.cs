/*
 * Serializable HttpSendDataBase subclass pairing a groupId with an input string.
 */
using System;

[Serializable]
public class HttpSendData_koetta_Input : HttpSendDataBase
{
	public int groupId;
	public string input;
}
