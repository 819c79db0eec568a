/*
 * Serializable HttpRecvDataBase subclass holding a u_Ability, serif ids, a nested AbbilityRank
 * value and the usual u_ records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_dress_SetAbility : HttpRecvDataBase
{
	public u_Ability u_ability;

	public List<int> serifIdArr;

	public HttpRecvData_dress_SetAbility.AbbilityRank abilityRank;

	public u_User u_user;

	public u_Chara u_chara;

	public u_Friend u_friend;

	public List<u_Point> u_pointArr;

	public List<u_Item> u_itemArr;

	public List<u_Serif> u_serifArr;

	public List<u_Dress> u_dressArr;

	public List<u_Prize> u_prizeArr;

	/// <summary>
	/// Members number upward from 1: SuperBig = 1, Super = 2, Big = 3 and Normal = 4, so an unset
	/// field's default of 0 matches no member.
	/// </summary>
	public enum AbbilityRank
	{
		SuperBig = 1,
		Super,
		Big,
		Normal
	}
}
