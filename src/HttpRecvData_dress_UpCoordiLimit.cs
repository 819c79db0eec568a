/*
 * Serializable HttpRecvDataBase subclass holding an integer newLimit and a u_User.
 */
using System;

[Serializable]
public class HttpRecvData_dress_UpCoordiLimit : HttpRecvDataBase
{
	public int newLimit;

	public u_User u_user;
}
