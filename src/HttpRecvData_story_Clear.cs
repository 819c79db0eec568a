/*
 * Serializable HttpRecvDataBase subclass holding storyId and u_workId, u_Story and u_ConditionFlag
 * lists, story and relaship-level prize lists, and the u_User, u_Chara, u_Friend and u_ list
 * fields.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class HttpRecvData_story_Clear : HttpRecvDataBase
{
	public int storyId;

	public List<u_Story> u_storyArr;

	public List<u_ConditionFlag> u_conditionFlagArr;

	public int u_workId;

	public List<ShowPrize> showPrizeStory;

	public List<ShowPrize> showPrizeRelashipLv;

	public u_User u_user;

	public u_Chara u_chara;

	public u_Friend u_friend;

	public List<u_Point> u_pointArr;

	public List<u_Item> u_itemArr;

	public List<u_Serif> u_serifArr;

	public List<u_Dress> u_dressArr;

	public List<u_Prize> u_prizeArr;
}
