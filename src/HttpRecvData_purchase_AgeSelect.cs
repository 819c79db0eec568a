/*
 * Serializable HttpRecvDataBase subclass holding one u_User.Age enum value, age.
 */
using System;

[Serializable]
public class HttpRecvData_purchase_AgeSelect : HttpRecvDataBase
{
	public u_User.Age age;
}
