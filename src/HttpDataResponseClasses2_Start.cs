/*
 * Payloads for the first-launch flow: checking a name, checking and applying an invite code,
 * registering with a restore code, and picking or changing the starting character. Name checks
 * return separate flags for an inappropriate default name, an inappropriate display name and a
 * duplicate display name. The regist response repeats these flags next to the user data and adds a
 * flag for a restore code that does not exist.
 */
using UnityEngine;

public class HttpSendData_start_NameCheck: HttpSendDataBase
{
	//初回起動以外では空でよし
	public u_User u_user = null;
}

public class HttpRecvData_start_NameCheck : HttpRecvDataBase
{
	//不適切単語フラグ
	public bool ngName;					//デフォルト名
	public bool ngProductionName;		//表示ユーザーネーム
	
	//重複単語フラグ
	public bool duplicateProductionName;//表示ユーザーネーム
}

public class HttpSendData_start_InviteCheck: HttpSendDataBase
{
	public string inviteCode;
}

public class HttpRecvData_start_InviteCheck : HttpRecvDataBase
{
}

public class HttpSendData_start_Invite: HttpSendDataBase
{
	public string inviteCode;
}

public class HttpRecvData_start_Invite : HttpRecvDataBase
{
	/// <summary>
	/// The invite code is returned together with the registration counts and the present count.
	/// </summary>
	public string inviteCode;

	//招待報酬受け取り時情報
	public bool reportNew;		//事務所新規登録フラグ
	public int reportNum;		//事務所登録成功件数
	
	//招待コード入力時にプレゼントBOXに入れるアイテム
	public int presentNum;
}

//復帰コード入力
public class HttpSendData_start_Regist: HttpSendDataBase
{
	//初回起動以外では空でよし
	public u_User u_user = null;
	
	//復帰コード
	public string inviteCode;
}

public class HttpRecvData_start_Regist : HttpRecvDataBase
{
	public u_User u_user;

	//ユーザーデータ
	public UserDataSet userDataSet;

	//不適切単語フラグ
	public bool ngName;					//デフォルト名
	public bool ngProductionName;		//表示ユーザーネーム
	
	public bool duplicateProductionName;//表示ユーザーネーム

	//存在しない復帰コード入力
	public bool invalidInviteCode;
}

public class HttpSendData_start_GetNewChara: HttpSendDataBase
{
	public int charaId;
	
	/// <summary>
	/// Defaults to false; the response has its own change field with the same default.
	/// </summary>
	public bool change = false;
}

public class HttpRecvData_start_GetNewChara : HttpRecvDataBase
{
	public int charaId;
	
	//ユーザーデータ
	public UserDataSet userDataSet;
	
	//新規報酬用アイテム
	public System.Collections.Generic.List<u_Item> u_itemArr;

	public bool change = false;
}

public class HttpSendData_start_ChangeChara: HttpSendDataBase
{
	public int charaId;
}

public class HttpRecvData_start_ChangeChara : HttpRecvDataBase
{
	public int charaId;
	
	//ユーザーデータ
	public UserDataSet userDataSet;
}
