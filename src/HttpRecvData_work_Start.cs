/*
 * Serializable HttpRecvDataBase subclass holding u_User, resourceKind, u_Chara, point and item
 * lists, a u_Work and a u_WorkState.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_Start : HttpRecvDataBase
{
	public u_User u_user;
	public int resourceKind;
	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public u_Work u_work;
	public u_WorkState u_workState;
}
