/*
 * Serializable HttpRecvDataBase subclass pairing boolean new-flags with counts, plus login bonus,
 * home parameter and u_Friend data.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_home_Regular : HttpRecvDataBase
{
	public List<u_LoginBonus> u_loginBonusArr;

	public bool reportNew;

	public int reportNum;

	public int presentNum;

	public bool friendOfferNew;

	public int friendOfferNum;

	public List<u_HomeParameter> u_homeParameterArr;

	public u_Friend u_friend;
}
