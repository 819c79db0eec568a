/*
 * Serializable HttpRecvDataBase subclass holding shopLineupId, pointKind, a u_Shop, buy counts,
 * bought prizes and u_ records, with no u_prizeArr field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_shop_Buy : HttpRecvDataBase
{
	public int shopLineupId;
	public int pointKind;
	public u_Shop u_shop;
	public List<u_ShopBuyNum> u_shopBuyNumArr;
	public List<ShowPrize> showPrizeBuy;
	public u_User u_user;
	public u_Chara u_chara;
	public u_Friend u_friend;
	public List<u_Point> u_pointArr;
	public List<u_Item> u_itemArr;
	public List<u_Serif> u_serifArr;
	public List<u_Dress> u_dressArr;
}
