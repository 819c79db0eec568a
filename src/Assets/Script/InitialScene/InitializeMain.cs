/*
 * Runs the startup sequence in one coroutine: server time, then master data, then user data, but
 * the user data step only runs when a registration file exists. Each request sets isSendHttp, and
 * its callback clears it while WaitHttp polls the flag. Any failure stops the sequence, with the
 * error number shown on the label. On success it sets initialized, then either waits for GameMain
 * and goes home with the login bonus check, or loads the user creation scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Brinotor;

/// <summary>
/// 初期化シーン(サーバ時間、マスターデータ、ユーザーデータを取得してから開始シーンへ)
/// </summary>
public class InitializeMain : MonoBehaviour {

	/// <summary>
	/// The flag is static, so it stays set across scene loads.
	/// </summary>
	private static bool initialized;

	// 取得したマスター・バンドルの更新時間(通信ヘッダに載せる)
	public static int mstTime;
	public static int abTime;

	public UILabel messageLabel;

	private bool isSendHttp;
	private bool isSucceed;

	/// <summary>
	/// 初期化(データ取得)済みか
	/// </summary>
	public static bool Initialize()
	{
		return initialized;
	}

	IEnumerator Start()
	{
		// サーバ時間
		isSendHttp = true;
		KotodamaDataManager.updateNowTime(() => { isSendHttp = false; });
		yield return StartCoroutine(WaitHttp());
		// This step's success is judged by the server's errNo. The later steps take isSucceed from
		// their callbacks instead.
		isSucceed = SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo == 0;
		if (!isSucceed) {
			yield break;
		}

		// マスターデータ
		isSendHttp = true;
		KotodamaHttpAccessor.data_GetMstData(new Dictionary<string, string>(), onFinishGetMstData);
		yield return StartCoroutine(WaitHttp());
		if (!isSucceed) {
			yield break;
		}

		// Whether this file exists decides if user data is fetched and which scene comes next.
		bool registered = KotodamaFileManager.fileExists("data", "registerdiddata");
		if (registered) {
			// ユーザーデータ
			isSendHttp = true;
			KotodamaDataManager.InitForce(onFinishGetUserData);
			yield return StartCoroutine(WaitHttp());
			if (!isSucceed) {
				yield break;
			}
		}

		initialized = true;
		if (registered) {
			// ゲーム本体(GameMain)の初期化を待ってからタイトルからホームへ(ログインボーナス確認あり)
			GameMain gameMain = SingletonMonoBehaviour<GameMain>.instance;
			// Waits frame by frame until GameMain reports its parameters are ready.
			while (!gameMain.paramInit) {
				yield return 0;
			}
			gameMain.CallSceneLoginBonus();
			yield break;
		}
		Application.LoadLevel(KotodamaCommon.GameSceneName(GameScene.create_user));
	}

	private IEnumerator WaitHttp()
	{
		messageLabel.text = string.Empty;
		while (isSendHttp) {
			yield return 0;
		}
		if (SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo != 0) {
			messageLabel.text = "通信エラー(" + SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo + ")";
		}
	}

	private int onFinishGetMstData(HttpRecvData_data_GetMstData recvData)
	{
		isSendHttp = false;
		isSucceed = recvData.r == HttpRecvDataBase.RCode.Succeed;
		if (!isSucceed) {
			return 0;
		}

		// テーブル毎に行の値だけを保存(KotodamaDataManager.getMstが読む。マスターのプロパティにはユーザーデータを読むものがある)
		foreach (MstRecordSet mst in recvData.mstList) {
			// Each table is written as a list of row dictionaries, saved under "data" with the
			// table name as the file name.
			KotodamaFileManager.writeEncFile(JsonMapper.ToObject<List<Dictionary<string, object>>>(mst.recordSet), "data", mst.name);
		}
		// mstTime is updated only after a successful response has been stored.
		mstTime = recvData.mstTime;
		return 0;
	}

	private int onFinishGetUserData(HttpRecvData_data_GetUserData recvData)
	{
		isSendHttp = false;
		isSucceed = recvData.r == HttpRecvDataBase.RCode.Succeed;
		return 0;
	}
}
