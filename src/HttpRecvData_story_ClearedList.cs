/*
 * Serializable HttpRecvDataBase subclass with four parallel integer lists named chara1 through
 * chara4.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_story_ClearedList : HttpRecvDataBase
{
	public List<int> chara1;

	public List<int> chara2;

	public List<int> chara3;

	public List<int> chara4;
}
