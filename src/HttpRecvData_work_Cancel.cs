/*
 * Serializable HttpRecvDataBase subclass holding a u_workId, a u_Work list, a recover flag,
 * resourceKind and u_ records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_Cancel : HttpRecvDataBase
{
	public int u_workId;
	public List<u_Work> u_workArr;
	public bool recover;
	public int resourceKind;
	public u_User u_user;
	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
}
