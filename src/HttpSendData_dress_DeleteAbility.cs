/*
 * Serializable HttpSendDataBase subclass holding two integers, dressId and abilityId.
 */
using System;

[Serializable]
public class HttpSendData_dress_DeleteAbility : HttpSendDataBase
{
	public int dressId;

	public int abilityId;
}
