/*
 * Defines the shared envelope for data sent to and received from the server, plus request and
 * response pairs for master data, time, user data, enemy data and tutorial progress. Each request
 * class derives from HttpSendDataBase, so it carries a header and a tutorial progress value. Each
 * response derives from HttpRecvDataBase, so it carries a result code, the server time, common
 * prize lists, newly showable and readable story ids and data sets. Several pairs add no fields of
 * their own and carry only the base members.
 */
using UnityEngine;

public class HttpSendDataBase
{
	public SendDataHead httpDataHead;

	public int tutoProgress;		//サーバーでは使わない
}

public class HttpRecvDataBase
{
	//結果コード
	public enum RCode
	{
		/// <summary>
		/// Succeed and Success share the value 0, so either name matches a successful result. The
		/// remaining members count up by one from 1 in declaration order, so inserting or
		/// reordering a member shifts the value of every member after it.
		/// </summary>
		Succeed = 0,
		Success = Succeed,
		NotCommunicated,
		OutOfPeriod,
		WorkUpdated,
		WorkAlreadyEnd,
		ManagerEditFailed,
		SerialNotExist,
		SerialUsed,
		SerialDuplicate,
		SerialBlocking,
		PurchaseUnable,
		PurchaseInventoryFailed,
		PurchaseFailed,
		PurchaseConsumeFailed,
		FriendOfferUserNotExist,
		FriendOfferAlreadyFriend,
		FriendOfferFriendNow,
		FriendOfferOfferNow,
		FriendOfferOfferNumMax,
		FriendOfferMyNumMax,
		FriendOfferHisNumMax,
		FriendOfferNotExist,
		FriendAgreeUserNotExist,
		FriendAgreeNotOffer,
		FriendAgreeMyNumMax,
		FriendAgreeHisNumMax,
		FriendBreakNotFriend,
		FriendBreakStillCanNot,
	}

	/// <summary>
	/// Result code of the request; callers branch on it, for example by comparing against
	/// WorkUpdated after a time-shortening request.
	/// </summary>
	public RCode r;

	public int serverTime;

	public int tutoProgress;

	public System.Collections.Generic.List<ShowPrize> showPrizeCommon;

	public System.Collections.Generic.List<int> newShowableStoryIdArr;

	public System.Collections.Generic.List<int> newReadableStoryIdArr;

	public System.Collections.Generic.List<KoettaDataSet> koettaDataSetArr;
}

public class HttpSendData_data_GetMstData : HttpSendDataBase
{
	public System.Collections.Generic.Dictionary<string, string> hashArr;
}

public class HttpRecvData_data_GetMstData : HttpRecvDataBase
{
	public int mstTime;
	public MstRecordSet[] mstList;
}


public class HttpSendData_data_GetTime : HttpSendDataBase
{
}

public class HttpRecvData_data_GetTime : HttpRecvDataBase
{
}


public class HttpSendData_data_GetUserData : HttpSendDataBase
{
	public System.Collections.Generic.List<System.Collections.Generic.List<int>> koettaLastPostTimeArr;
}

public class HttpRecvData_data_GetUserData : HttpRecvDataBase
{
	//ユーザーデータ
	public UserDataSet userDataSet;
}


public class HttpSendData_data_GetEnemyData : HttpSendDataBase
{
	/// <summary>
	/// Defaults to 0 until a target user is set.
	/// </summary>
	public int enemyUserId = 0;
}

public class HttpRecvData_data_GetEnemyData : HttpRecvDataBase
{
	//ユーザーデータ
	public UserDataSet userDataSet;
}


public class HttpSendData_data_UpdateTutoProgress : HttpSendDataBase
{
}

public class HttpRecvData_data_UpdateTutoProgress : HttpRecvDataBase
{
}
