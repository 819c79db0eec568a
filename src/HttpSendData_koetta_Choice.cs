/*
 * Serializable HttpSendDataBase subclass holding three integers: groupId, time and choice.
 */
using System;

[Serializable]
public class HttpSendData_koetta_Choice : HttpSendDataBase
{
	public int groupId;
	public int time;
	public int choice;
}
