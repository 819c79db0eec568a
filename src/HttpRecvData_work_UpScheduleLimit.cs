/*
 * Serializable HttpRecvDataBase subclass holding an integer newLimit and one u_User.
 */
using System;

[Serializable]
public class HttpRecvData_work_UpScheduleLimit : HttpRecvDataBase
{
	public int newLimit;
	public u_User u_user;
}
