/*
 * Serializable HttpRecvDataBase subclass holding two integer id lists, shop lineup and box gacha.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_shop_Look : HttpRecvDataBase
{
	public List<int > shopLineupIdArr;
	public List<int> boxGachaIdArr;
}
