/*
 * Serializable HttpRecvDataBase subclass holding u_workId, gameId, pointKind, the u_User and
 * u_Chara, and point, work and item lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_work_StartMiniGame : HttpRecvDataBase
{
	public int u_workId;
	public int gameId;
	public u_User u_user;
	public int pointKind;
	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
	public List<u_Work> u_workArr;
	public List<u_Item> u_itemArr;
}
