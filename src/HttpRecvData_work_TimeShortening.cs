/*
 * Serializable HttpRecvDataBase subclass holding u_Work and u_Item lists plus u_User, u_Chara and
 * a point list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_TimeShortening : HttpRecvDataBase
{
	public List<u_Work> u_workArr;
	public List<u_Item> u_itemArr;
	public u_User u_user;
	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
}
