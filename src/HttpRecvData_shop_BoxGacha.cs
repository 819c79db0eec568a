/*
 * Serializable HttpRecvDataBase subclass holding resource values, a u_BoxGacha with its lineup
 * list, gacha result prizes, prize ids and u_ records. Unlike the similar classes, it has no
 * u_Friend field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_shop_BoxGacha : HttpRecvDataBase
{
	public int resourceType;
	public int pointKind;
	public u_BoxGacha u_boxGacha;
	public List<u_BoxGachaLineup > u_boxGachaLineupArr;
	public List<ShowPrize> showPrizeGachaResult;
	public List<int > prizeIdArr;
	public u_User u_user;
	public u_Chara u_chara;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
	public List<u_Prize> u_prizeArr;
}
