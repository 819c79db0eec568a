/*
 * Serializable HttpRecvDataBase subclass holding lesson resource values, a u_Lesson, three kinds
 * of prize display data, u_ records and a deleted item id and count.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class HttpRecvData_lesson_Attend : HttpRecvDataBase
{
	/// <summary>
	/// This field is a plain int. HttpSendData_lesson_Attend.ResourceType numbers Point = 1 and
	/// Item = 2.
	/// </summary>
	public int resourceType;
	public int pointKind;

	public u_Lesson u_lesson;

	public ShowPrize showPrizeLessonResult;

	public List<ShowPrize> showPrizeSerifPrize;

	public List<ShowPrize> showPrizeLessonPrize;

	public u_User u_user;

	public u_Chara u_chara;

	public u_Friend u_friend;

	public List<u_Point> u_pointArr;

	public List<u_Item> u_itemArr;

	public List<u_Serif> u_serifArr;

	public List<u_Dress> u_dressArr;

	public List<u_Prize> u_prizeArr;

	public List<u_Prize> u_prizeFromSerifArr;

	public List<u_Prize> u_prizeSerifArr;

	public int delItemId;

	public int delItemNum;
}
