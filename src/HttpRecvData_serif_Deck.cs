/*
 * Serializable HttpRecvDataBase subclass holding deck numbers, a serif id list and a string-keyed
 * dictionary of id lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_serif_Deck : HttpRecvDataBase
{
	public int deckNo;

	public List<int> serifIdList;

	public Dictionary<string, List<int>> serifIdListDict;

	public int defDeckNo;
}
