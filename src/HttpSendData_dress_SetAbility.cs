/*
 * Serializable HttpSendDataBase subclass pairing a dressId with a list of serif ids.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_dress_SetAbility : HttpSendDataBase
{
	public int dressId;

	public List<int> serifIdArr;
}
