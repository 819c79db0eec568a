/*
 * Serializable HttpSendDataBase subclass whose four fields match HttpRecvData_serif_Deck by name
 * and type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpSendData_serif_Deck : HttpSendDataBase
{
	public int deckNo;

	public List<int> serifIdList;

	public Dictionary<string, List<int>> serifIdListDict;

	public int defDeckNo;
}
