/*
 * Serializable HttpSendDataBase subclass holding two integer lists, shopLineupIdArr and
 * boxGachaIdArr.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_shop_Look : HttpSendDataBase
{
	public List<int> shopLineupIdArr;
	public List<int> boxGachaIdArr;
}
