/*
 * Serializes a request object to JSON, stamps it with a common header and POSTs it to the base URL
 * plus an API name taken from the response type. It then hands a response object to the caller's
 * callback. On failure the callback does not get null: it gets a blank response of the requested
 * type with code NotCommunicated, and errNo records the reason. The object survives scene loads,
 * so a request started before a scene change still completes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// サーバとのHTTP通信(送信データをJSONでPOSTし、受信データを復元してコールバックへ渡す)
/// </summary>
public class KotodamaHttpServer : SingletonMonoBehaviour<KotodamaHttpServer>
{
	public const string APP_VER = "1.0.0";

	// 通信エラー番号(0=エラーなし、-1=接続できない、それ以外はHTTPステータス)
	public int errNo;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 送信データをPOSTしてT型で受け取る
	/// </summary>
	public void PostWWWText<T>(HttpSendDataBase sendData, Func<T, int> onFinish) where T : HttpRecvDataBase, new()
	{
		sendData.httpDataHead = MakeHead();
		StartCoroutine(Post(JsonMapper.ToJson(sendData), onFinish));
	}

	/// <summary>
	/// 送信データなしでPOSTしてT型で受け取る
	/// </summary>
	public void PostWWWTextEmpty<T>(Func<T, int> onFinish) where T : HttpRecvDataBase, new()
	{
		HttpSendDataBase sendData = new HttpSendDataBase();
		sendData.httpDataHead = MakeHead();
		StartCoroutine(Post(JsonMapper.ToJson(sendData), onFinish));
	}

	private SendDataHead MakeHead()
	{
		SendDataHead head = new SendDataHead();
		head.os = (int)KotodamaSetting.OS;
		head.appVer = APP_VER;
		head.mstTime = InitializeMain.mstTime;
		head.abTime = InitializeMain.abTime;
		// The token is sent only once the registered user file exists; before that the header goes
		// without it.
		if (KotodamaFileManager.fileExists("data", "registerdiddata")) {
			head.token = KotodamaFileManager.readEncFile<u_User>("data", "registerdiddata").id;
		}
		return head;
	}

	private IEnumerator Post<T>(string json, Func<T, int> onFinish) where T : HttpRecvDataBase, new()
	{
		// API名は受信クラス名から(HttpRecvData_xxx_Yyy → xxx_Yyy)
		string api = typeof(T).Name.Substring("HttpRecvData_".Length);
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		WWW www = new WWW(KotodamaSetting.urlBase + api, Encoding.UTF8.GetBytes(json), headers);
		yield return www;

		T recvData = null;
		if (string.IsNullOrEmpty(www.error)) {
			recvData = JsonMapper.ToObject<T>(www.text);
		}
		// Reached on a transport error and also when parsing yields null.
		if (recvData == null) {
			errNo = ErrorNo(www.error);
			Debug.LogError("通信エラー api=" + api + " error=" + www.error);
			recvData = new T();
			recvData.r = HttpRecvDataBase.RCode.NotCommunicated;
		} else {
			errNo = 0;
		}
		onFinish(recvData);
	}

	private static int ErrorNo(string error)
	{
		int no;
		// The first three characters are read as the HTTP status, e.g. "404 Not Found" gives 404.
		// A null error, a shorter one or a non-numeric one gives -1.
		if (error != null && error.Length >= 3 && int.TryParse(error.Substring(0, 3), out no)) {
			return no;
		}
		return -1;
	}
}
