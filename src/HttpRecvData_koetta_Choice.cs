/*
 * Serializable HttpRecvDataBase subclass holding groupId and two separate u_KoettaPost lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_koetta_Choice : HttpRecvDataBase
{
	public int groupId;
	public List<u_KoettaPost> u_koettaPostArr;
	public List<u_KoettaPost> u_koettaProvisionalPostArr;
}
