/*
 * Request and response payloads for registering an account and restoring one by display name and
 * password. The restore response returns the user record and user data, plus three flags that
 * report separate causes of a failed restore.
 */
using UnityEngine;

public class HttpSendData_account_Regist: HttpSendDataBase
{
	public string pw;
}

public class HttpRecvData_account_Regist : HttpRecvDataBase
{
	public u_Account u_account;
}

public class HttpSendData_account_Restore: HttpSendDataBase
{
	public string productionName;
	public string pw;

	//復帰強制コード
	public bool restoreForce = false;
}

public class HttpRecvData_account_Restore : HttpRecvDataBase
{
	public u_User u_user;

	//ユーザーデータ
	public UserDataSet userDataSet;

	//エラーコード詳細分岐
	public bool errInvalidInput;	//値不正
	public bool errVersion;			//アプリバージョン不正
	public bool errOs;				//OS不正
}
