/*
 * Runs the gacha screen as a small state machine. Button handlers and the server reply only record
 * a requested GachaStep, and Update applies it once no popup or communication is active, switching
 * the shown list, tutorial step, staging or scene. On start it loads the event, payment and normal
 * lesson lists from GachaProgress, opens the first non-empty mode and hides buttons that lead to
 * empty modes. A pull passes through GachaCheck twice: first to work out the resource and count
 * and show a confirmation, then again from the confirmation to send the request. The reply is
 * stored and played as staging, after which ResultEnd reloads the lists and returns to the mode
 * used before the pull.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;
using Brinotor;

[RequireComponent (typeof (GachaProgress))]
[RequireComponent (typeof (GachaGameObject))]
public class GachaMain : MonoBehaviour {

	// ガチャ処理状態
	public enum GachaStep {
		None,			// なし
		EventGacha,		// ギフトガチャ
		PaymentGacha,	// プレミアムガチャ
		NormalGacha,	// フリーガチャ
		ResultScene,	// 演出シーン
		SendHttp,		// ガチャを送信
		ScencEnd,		// シーン終了
	}

	// ガチャ処理状態
	public GachaStep nowStep;
	/// <summary>
	/// Target step set by RequestStep and RequestStepNoCheckWrite; UpdateStep copies it into
	/// nowStep on a frame with no popup active, so a change is only acted on when the two differ.
	/// </summary>
	public GachaStep requestStep;
	/// <summary>
	/// Mode to return to after the staging; written when a list mode is left and by onFinish, read
	/// by ResultEnd.
	/// </summary>
	public GachaStep sendOldStep;
	public GameScene nextScene;

	// ゲームオブジェクト
	GachaGameObject gachaGameObject;
	// ガチャの情報
	GachaProgress gachaProgress;

	// レッスン一覧
	List<m_Lesson> eventList;		// イベント中ガチャ
	List<m_Lesson> paymentList;	// 課金ガチャ
	List<m_Lesson> normalList;		// 通常ガチャ

	// 受信データ
	HttpRecvData_lesson_Attend recvData;

	// 選択したガチャ
	bool onClickMode;
	/// <summary>
	/// Lesson chosen for the current pull; it is kept from the first GachaCheck to the confirmed
	/// send, where it is not read again from the clicked item.
	/// </summary>
	m_Lesson selectLesson;

	// ガチャ初期処理
	public void InitGachaList() {
		// 表示を見直す
		gachaGameObject.DispLabel();
		// ガチャリストを取得
		eventList = gachaProgress.EventList();
		paymentList = gachaProgress.PaymentList();
		normalList = gachaProgress.NormalList();
	}

	void Awake() {
		// あちこちから飛んできすぎるのでメインデータが無かったら破棄
		if (KotodamaCommon.myStatus == null) {
			GameObject.Destroy (this);
			return;
		}
		// コンポーネントセット
		gachaGameObject = GetComponent<GachaGameObject>();
		gachaProgress = GetComponent<GachaProgress>();
	}
	void OnDestroy() {
		Debug.Log ("Destroy");
	}

	// Use this for initialization
	void Start () {
		// ガチャ一覧を取得
		InitGachaList();
		// 開始モードの設定
		if (eventList.Count > 0) {
			// イベントモードへ移行
			RequestStep (GachaStep.EventGacha, false);
		} else if (paymentList.Count > 0) {
			// Event mode is empty on this path, so buttons leading to it are hidden; the else
			// branch also hides the buttons leading to premium mode.
			gachaGameObject.payment2eventButton.gameObject.SetActive(false);
			gachaGameObject.normal2eventButton.gameObject.SetActive(false);
			// 課金モードへ移行
			RequestStep (GachaStep.PaymentGacha, false);
		} else {
			gachaGameObject.payment2eventButton.gameObject.SetActive(false);
			gachaGameObject.normal2eventButton.gameObject.SetActive(false);
			gachaGameObject.normal2paymentButton.gameObject.SetActive(false);
			gachaGameObject.event2paymentButton.gameObject.SetActive(false);
			// 通常モードへ移行
			RequestStep (GachaStep.NormalGacha, false);
		}

		// 音量初期化
		KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Scene014);
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0003);

		// 音声全読み込み
		KotodamaSound.CacheSE(KotodamaSound.SeList.LessonPlay);
		KotodamaSound.CacheSE(KotodamaSound.SeList.PrizeGet);
		// Preloads indices 1 through 4 of each of the three voices, twelve caches in all.
		for( int iii = 1; iii <= 4; iii++ ) {
			KotodamaSound.CacheVoice(KotodamaSound.VoiceList.LessonCutIn, iii);
			KotodamaSound.CacheVoice(KotodamaSound.VoiceList.LessonURpop, iii);
			KotodamaSound.CacheVoice(KotodamaSound.VoiceList.LessonSRpop, iii);

		}
	}

	// ガチャ画面へ移行
	public void gachaLineUpButtonClick() {
		// 押されたガチャの選択
		GachaItemComponent itemComponent = GachaItemComponent.GetOnClickComponent(2);
		selectLesson = itemComponent.masterLesson;
		gachaGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.LessonLineup, selectLesson.id.ToString());
	}

	// ガチャ結果へ移行
	public void gachaResultButtonClick() {
		// 実行結果
		gachaGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.LessonHistory);

	}
	// 特定商法取引法別書面
	public void tradeLawButtonClick() {
		gachaGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.TradeLaw);
	}

	// 終了処理
	void EndWork( GameScene next ) {
		// Same guard as RequestStep; without it EndScene and StopBGM would still run while
		// RequestStep ignored the scene-end request.
		if( gachaGameObject.IsActive ) {
			// ポップアップ表示または通信中
			return;
		}
		// シーン終了へ移行
		nextScene = next;
		RequestStep(GachaStep.ScencEnd, true);
		// ガチャ画面テーブル歯を閉じる
		gachaGameObject.EndScene();
		// BGM停止
		KotodamaSound.StopBGM();
	}

	// ホーム画面へ戻る
	public void HomeButtonClick() {
		EndWork(GameScene.home);
	}

	// ギフトガチャモード切り替え
	public void EventGachaMode() {
		// Pressing the button of the mode already shown does nothing, so no sound plays and the
		// list is not rebuilt.
		if( nowStep != GachaStep.EventGacha ) {
			RequestStep (GachaStep.EventGacha, true);
		}
	}
	// プレミアムガチャモード切り替え
	public void PaymentGachaMode() {
		if( nowStep != GachaStep.PaymentGacha ) {
			RequestStep (GachaStep.PaymentGacha, true);
		}
	}
	// フリーガチャモード切り替え
	public void NormalGachaMode() {
		if( nowStep != GachaStep.NormalGacha ) {
			RequestStep (GachaStep.NormalGacha, true);
		}
	}

	// 演出終了
	public void ResultEnd() {
		// ガチャ一覧を取得
		InitGachaList();
		// 前の状態に戻る
		Debug.Log ("ResultEnd:" + sendOldStep);
		// Passes se_flag false, so returning from the staging plays no selection sound.
		RequestStep(sendOldStep, false);
	}

	// Update is called once per frame
	void Update () {
		if( gachaGameObject.IsActive ) {
			// ポップアップ表示または通信中
			return;
		}
		// 各ステップの更新
		UpdateStep();
	}

	// ステップを変更（判定）
	void RequestStepNoCheckWrite( GachaStep change_step ) {
		// Closes the mode being left and records it in sendOldStep; which end call runs depends
		// only on nowStep, not on the requested step.
		switch( nowStep ) {
		case GachaStep.EventGacha :
			gachaGameObject.EndStepEvent();
			sendOldStep = GachaStep.EventGacha;
			break;
		case GachaStep.PaymentGacha :
			gachaGameObject.EndStepPayment();
			sendOldStep = GachaStep.PaymentGacha;
			break;
		case GachaStep.NormalGacha :
			gachaGameObject.EndStepNormal();
			sendOldStep = GachaStep.NormalGacha;
			break;
		case GachaStep.ResultScene :
			// Leaving the staging moves nowStep to SendHttp, which no request uses, so UpdateStep
			// sees a change even when ResultScene is requested again and replays the staging with
			// the new reply.
			if( nowStep == GachaStep.ResultScene ) {
				nowStep = GachaStep.SendHttp;
			}
			break;
		}
		requestStep = change_step;
	}
	// ステップを変更（ユーザの操作による変更）
	void RequestStep( GachaStep change_step, bool se_flag = true ) {
		// Requests made during a popup or communication are dropped, not queued.
		if( gachaGameObject.IsActive ) {
			// ポップアップ表示または通信中
			return;
		}
		// 切り替え判定
		RequestStepNoCheckWrite(change_step);
		// 音声を鳴らす
		if( se_flag ) {
			// Leaving the scene plays FixOk; every other requested step plays Ok.
			if( requestStep == GachaStep.ScencEnd ) {
				KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
			} else {
				KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
			}
		}
	}
	// ステップを更新
	public void UpdateStep() {
		// Runs every frame from Update; this check makes each entry action below run once per
		// change.
		if( requestStep == nowStep ) {
			// 変化無しなので何もしない
			return;
		}

		// 状態を遷移
		nowStep = requestStep;

		switch( nowStep ) {
		case GachaStep.EventGacha :
			gachaGameObject.EventSetScrollView(eventList);
			gachaGameObject.ChangeStepEvent();
			// チュートリアル遷移
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.LessonLimited, null);
			break;
		case GachaStep.PaymentGacha :
			gachaGameObject.PaymentSetScrollView(paymentList);
			gachaGameObject.ChangeStepPayment();
			// チュートリアル遷移
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.LessonRare, null);
			break;
		case GachaStep.NormalGacha :
			gachaGameObject.NormalSetScrollView(normalList);
			gachaGameObject.ChangeStepNormal();
			// チュートリアル遷移
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.LessonNormal, null);
			break;
		case GachaStep.ResultScene :
			// 演出開始
			gachaGameObject.StagingPlay(recvData);
			break;
		case GachaStep.ScencEnd :
			// nextScene has to be set before ScencEnd is requested, as EndWork does.
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
		}
	}


	// ガチャ選択時のイベント（今回はログだけ）
	public bool GachaLineUpDelegate(GameObject obj) {
		GachaItemComponent itemComponent = obj.GetComponent<GachaItemComponent>();
		// ガチャ送信
		Debug.Log("GachaLineUpDelegate:" + itemComponent.masterLesson.id);

		// Always returns false after logging the clicked lesson id.
		return false;
	}

	// ガチャ送信ボタンが押された
	public void GachaOnClick() {
		// ガチャ送信可能な状態か判定
		GachaCheck(false, false);
	}
	/// <summary>
	/// Same check as GachaOnClick, but max_flag true keeps the full affordable count instead of the
	/// lesson's fixed count.
	/// </summary>
	public void GachaOnClick2() {
		// ガチャ送信可能な状態か判定
		GachaCheck(true, false);
	}

	// ガチャ送信ボタンが押された（最終確認）
	public void GachaSendStart() {
		// ガチャ送信可能な状態か判定
		GachaCheck(onClickMode, true);
		// 確認画面を閉じる
		gachaGameObject.GachaFixCheckClose();
	}

	// ガチャ送信可能な状態か判定
	void GachaCheck( bool max_flag, bool send_flag ) {
		// 最大値まで回すか
		onClickMode = max_flag;

		// On the confirmation pass selectLesson already holds the first click's lesson, so it is
		// read from the clicked component only on the first pass.
		if( send_flag == false ) {
			GachaItemComponent itemComponent = GachaItemComponent.GetOnClickComponent();
			selectLesson = itemComponent.masterLesson;
		}

		// 実行できる数を求める
		int buyNum;
		int resourceType = 2;	// 1=pt/2=ｱｲﾃﾑ

		// アイテム不足かポイント不足かで回せる回数が変わる
		int buyNum_item = gachaProgress.CheckLessonBuyItem(selectLesson);
		int buyNum_point = gachaProgress.CheckLessonBuyPoint(selectLesson);
		// BuyModeCheck chooses item or point payment from the lesson and item count; both counts
		// are computed, but only the chosen one is used and a zero count opens the matching
		// shortage window.
		if( GachaProgress.BuyModeCheck(selectLesson,buyNum_item) == GachaProgress.BuyMode.ITEM ) {
			// アイテムが0なら出来ない
			buyNum = buyNum_item;
			resourceType = 2;	// 2=ｱｲﾃﾑ

			if( buyNum == 0 ) {
				// アイテム不足
				gachaGameObject.SystemWindowOpenItem(selectLesson);
				Debug.Log("===== がちゃ送信：アイテム不足 =====");
				return;
			}
		} else {
			// ポイントが0なら出来ない
			buyNum = buyNum_point;
			resourceType = 1;	// 1=pt
			if( buyNum == 0 ) {
				// ポイント不足
				gachaGameObject.SystemWindowOpen(selectLesson);
				Debug.Log("===== がちゃ送信：ポイント不足 =====");
				return;
			}
		}
		// 制限値のある物か
		if( max_flag == false ) {
			// Without max_flag the affordable count is replaced: kind 1 pulls once and any other
			// kind pulls outNum. With 7 affordable, kind 1 gives 1, another kind with outNum 10
			// gives 10, and max_flag true keeps 7.
			if( selectLesson.kind == 1 ) {
				// 1回引き
				buyNum = 1;
			} else {
				buyNum = selectLesson.outNum;
			}
		}

		Debug.Log("===== がちゃ送信可能 ====="+selectLesson.id+"/resourceType="+resourceType+"/buy_num="+buyNum);
		// 判定結果に応じて、モーダルウィンドウを表示する
		if( send_flag == false ) {
			// 確認画面表示
			gachaGameObject.GachaFixCheck(selectLesson, (resourceType==2)?true:false, buyNum, max_flag);
		} else {
			// チュートリアル再生判定
			TutorialSystem.TutorialStepUpdateCheck(GameScene.gacha);
			// 送信
			KotodamaHttpAccessor.lesson_Attend(gachaProgress.TrueLessonId(selectLesson.id), resourceType, buyNum, onFinish);
		}
	}

	// 送信したら呼ばれる
	private int onFinish(HttpRecvData_lesson_Attend recv_data)
	{
		// A null reply only logs and returns 0, leaving the step unchanged.
		if ( recv_data != null ) {
			Debug.Log("===== がちゃ受信 =====:recv_data.r="+recv_data.r);
			Debug.Log(JsonMapper.ToJson(recv_data));
		} else {
			Debug.Log("===== がちゃ受信　何かエラー =====:");
			return 0;
		}
		// A nonzero r is treated as a failed pull; the error window opens and nothing is stored.
		if( recv_data.r != 0 ) {
			// エラー処理
			Debug.Log("===== がちゃ受信　エラー =====:");
            gachaGameObject.ststemWindowCtrl.SystemWindowOpen(53000120);
           
			return 0;
		}

		// データ格納
		KotodamaCommon.myCardDeck.UserSet();
		// Kept for UpdateStep, which passes it to StagingPlay when the ResultScene step is
		// entered.
		recvData = recv_data;
		// 演出に移行
		if( nowStep != GachaStep.ResultScene ) {
			// On a repeated pull during the staging, the earlier list mode stays the return
			// target.
			sendOldStep = nowStep;
		}
		// Uses the unchecked variant, so the request is stored even while a popup or communication
		// is active.
		RequestStepNoCheckWrite(GachaStep.ResultScene);
		KotodamaCommon.uiHttpAccess.AccessStart(UiHttpAccess.LoadingAnim.Simple);
        // Returns 1 only when the reply was stored and the staging requested; both failure paths
        // return 0.
        return 1;
    }

}
