/*
 * Serializable HttpSendDataBase subclass holding serif ids and a notificationRegistrationId
 * string.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_home_Regular : HttpSendDataBase
{
	public List<int> serifIdArr;

	public string notificationRegistrationId;
}
