/*
 * Request and response pairs for friend features: listing friends, incoming and outgoing offers,
 * searching by display name, sending and cancelling an offer, answering an offer, and breaking a
 * friendship. Every response except break carries the caller's u_friend record. Responses that act
 * on one user repeat the target id or name field from the request. Integer ids default to 0 and
 * object fields default to null.
 */
using UnityEngine;
using System.Collections.Generic;

public class HttpSendData_friend_List : HttpSendDataBase
{
}

public class HttpRecvData_friend_List : HttpRecvDataBase
{
	//フレンド一覧情報
	public List<MinUserDataSet> minFriendDataArr = null;
	
	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_OfferList : HttpSendDataBase
{
}

public class HttpRecvData_friend_OfferList : HttpRecvDataBase
{
	//フレンド申請してきたユーザー一覧情報
	public List<MinUserDataSet> minFriendDataArr = null;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_OfferedList : HttpSendDataBase
{
}

public class HttpRecvData_friend_OfferedList : HttpRecvDataBase
{
	//フレンド申請したユーザー一覧情報
	public List<MinUserDataSet> minFriendDataArr = null;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_Search : HttpSendDataBase
{
	public string productionName;
}

public class HttpRecvData_friend_Search : HttpRecvDataBase
{
	public string productionName;

	//フレンド情報
	public MinUserDataSet minFriendData = null;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_Offer : HttpSendDataBase
{
	/// <summary>
	/// 0 until a target user is set; cancel and break use the same default for their target ids.
	/// </summary>
	public int toUserId = 0;
}

public class HttpRecvData_friend_Offer : HttpRecvDataBase
{
	public int toUserId = 0;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_OfferCancel : HttpSendDataBase
{
	public int toUserId = 0;
}

public class HttpRecvData_friend_OfferCancel : HttpRecvDataBase
{
	public int toUserId = 0;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_Agree : HttpSendDataBase
{
	public int fromUserId = 0;
	/// <summary>
	/// Sent with fromUserId, and both are repeated in the response.
	/// </summary>
	public bool agree = false;
}

public class HttpRecvData_friend_Agree : HttpRecvDataBase
{
	public int fromUserId = 0;
	public bool agree = false;

	//フレンドポイントを取る為にフレンドデータが必要
	public u_Friend u_friend = null;
}

public class HttpSendData_friend_Break : HttpSendDataBase
{
	public int friendUserId = 0;
}

public class HttpRecvData_friend_Break : HttpRecvDataBase
{
	/// <summary>
	/// Unlike the other responses, this one has no u_friend field.
	/// </summary>
	public int friendUserId = 0;
}
