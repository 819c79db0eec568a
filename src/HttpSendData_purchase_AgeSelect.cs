/*
 * Serializable HttpSendDataBase subclass holding one u_User.Age enum value, age.
 */
using System;

[Serializable]
public class HttpSendData_purchase_AgeSelect : HttpSendDataBase
{
	public u_User.Age age;
}
