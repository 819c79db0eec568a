/*
 * Runs one battle from entry to result. Start sets up networking or COM play, creates Btl2System
 * with the audition, initialises the sound and UI parts, then starts SceneBattle, which loops
 * rounds. Each round alternates turns in SceneRound, where SceneSelect waits for the user's card
 * or asks the AI. Btl2System holds rules and state and Btl2GameObject plays animations; each step
 * waits until it is inactive. After the last round the result goes to the server request that
 * matches the mode, while giving up stops every coroutine and sends a cancel instead.
 */
using UnityEngine;
using System.Collections;
using Brinotor;

/// <summary>
/// バトル(battle2)のメイン制御
/// ラウンド・ターンの進行をBtl2Systemで行い、演出をBtl2GameObjectに任せる
/// </summary>
[RequireComponent(typeof (Btl2GameObject))]
[RequireComponent(typeof (Btl2Sound))]
[RequireComponent(typeof (Btl2Rpc))]
public class Btl2Main : MonoBehaviour
{
	//================================================================================
	// バトル設定(battle_titleからも参照するのでシーン遷移の情報から取る)

	private static SceneChangeBattle toBattle
	{
		get{ return SingletonMonoBehaviour<GameMain>.instance.toBattle; }
	}

	/// <summary>オーディション</summary>
	public static m_Audition mAudition
	{
		get{ return toBattle.mAudition; }
	}

	/// <summary>一人で行うオーディション(おしごと)</summary>
	public static bool mAuditionSingle
	{
		// Single, tutorial and solo battle compare the same showCate field with different values,
		// so at most one of them is true.
		get{ return mAudition.showCate == (int)m_Audition.ShowCate.Work; }
	}

	/// <summary>チュートリアル</summary>
	public static bool mAuditionTutorial
	{
		get{ return mAudition.showCate == (int)m_Audition.ShowCate.Tutorial; }
	}

	/// <summary>特訓(バトル)</summary>
	public static bool mAuditionBattleMode
	{
		get{ return mAudition.showCate == (int)m_Audition.ShowCate.SoloBattle; }
	}

	/// <summary>リーグ対戦</summary>
	public static bool mAuditionLeagueMode
	{
		get{ return toBattle.IsLeagueMode; }
	}

	/// <summary>本番</summary>
	public static bool mAuditionHonbanMode
	{
		// Any positive honban value turns this on.
		get{ return mAudition.honban > 0; }
	}

	/// <summary>ラウンドのライフ数</summary>
	public static int mAuditionRoundLifeParam
	{
		get{ return mAudition.life; }
	}

	/// <summary>演出タイミング設定</summary>
	public static Btl2UiTimming Wait
	{
		get{ return SingletonMonoBehaviour<Btl2UiTimming>.instance; }
	}

	//================================================================================
	// パーツ

	[HideInInspector]
	public Btl2System btl2Sys { get; private set; }
	[HideInInspector]
	public Btl2GameObject btl2Gobj { get; private set; }
	[HideInInspector]
	public Btl2Sound btl2Sound { get; private set; }
	private Btl2Rpc btl2Rpc;

	public Btl2UiTitle btl2Title;
	public Btl2UiFieldState btl2FieldState;
	public Btl2UiFieldCard btl2FieldCard;
	public Btl2UiJudge btl2Judge;
	public Btl2UiFade btl2Fade;
	public Btl2UiEffect btl2Effect;
	public BattleResultMain battleResultMain;		// 結果画面(バトル終了まで出さない)

	//================================================================================
	// 進行

	private enum Btl2Step
	{
		None,
		Entry,		// 登場
		Select,		// カード選択
		Play,		// カードプレイ演出
		RoundEnd,	// ラウンド終了
		BattleEnd,	// バトル終了(結果送信・結果画面)
		GiveUp,		// 諦める
	}
	/// <summary>
	/// Guards AuditionGiveUp against running during or after the battle end, and records where the
	/// loop is.
	/// </summary>
	private Btl2Step nowStep = Btl2Step.None;

	private const int NOT_SELECT = -1;
	/// <summary>
	/// SceneSelect sets it while waiting. PlayCardSelect and TurnChange act only while it is true,
	/// and clearing it releases the wait.
	/// </summary>
	private bool isUserSelect = false;		// ユーザーの選択待ち
	private int playIdx = NOT_SELECT;		// プレイする手札(NOT_SELECTならターン終了)
	/// <summary>
	/// Reset when a judge starts and set when the player's card clears it. It is read when the
	/// judge ends to decide whether to show a failure.
	/// </summary>
	private bool judgeClear = false;		// 審査をクリアしたか
	/// <summary>
	/// Stays true until a success callback clears it; SceneBattleEnd waits on it.
	/// </summary>
	private bool isHttp = false;

	void Awake()
	{
		// Without player status the battle cannot run, so the component removes itself before any
		// setup.
		if (KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}
		btl2Gobj = GetComponent<Btl2GameObject>();
		btl2Sound = GetComponent<Btl2Sound>();
		btl2Rpc = GetComponent<Btl2Rpc>();
		battleResultMain.gameObject.SetActive(false);
	}

	void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;	// バトル中はスリープさせない

		//通信相手がいなければCOM対戦
		btl2Rpc.RpcInit();
		// Created after RpcInit so it gets the network mode and host flag decided there.
		btl2Sys = new Btl2System(btl2Rpc.netVsmode, btl2Rpc.isHost, mAudition);
		btl2Sys.GameStart(mAudition);

		btl2Sound.Init(this, (KotodamaSound.BgmList)mAudition.bgmId);
		btl2FieldState.Init(this);
		btl2Judge.Init(this);
		btl2Effect.Init(this);
		btl2Gobj.Init();

		StartCoroutine(SceneBattle());
	}

	//================================================================================
	// バトル進行

	IEnumerator SceneBattle()
	{
		//キャラクター登場と開始タイトル待ち
		nowStep = Btl2Step.Entry;
		// Yields one frame before polling IsActive; every animation wait below follows this
		// yield-then-poll pattern.
		yield return 0;
		while (btl2Gobj.IsActive) yield return 0;

		// At least one round is always played; more follow while NextRoundCheck allows.
		do {
			btl2Gobj.RoundStart();
			yield return 0;
			while (btl2Gobj.IsActive) yield return 0;

			yield return StartCoroutine(SceneRound());

			//ラウンド結果
			nowStep = Btl2Step.RoundEnd;
			// The rules settle the round before the result animation shows it.
			btl2Sys.RoundEnd();
			btl2Gobj.RoundResult();
			yield return 0;
			while (btl2Gobj.IsActive) yield return 0;
			btl2Gobj.RoundEnd();
			yield return 0;
			while (btl2Gobj.IsActive) yield return 0;
		} while (btl2Sys.NextRoundCheck());

		yield return StartCoroutine(SceneBattleEnd());
	}

	IEnumerator SceneRound()
	{
		// Only the first turn of a round starts here; later turns start after each turn change
		// below.
		TurnStart();
		while (true) {
			// Judge start and end are checked before every selection, including after each card
			// play.
			JudgeUpdate();
			yield return 0;
			while (btl2Gobj.IsActive) yield return 0;

			yield return StartCoroutine(SceneSelect());

			Btl2Player server = btl2Sys.ServePlayer;
			// A play counts only if a card was chosen and CardPlay accepts it. A rejected play
			// falls through to ending the turn.
			if (playIdx != NOT_SELECT && btl2Sys.CardPlay(server, playIdx)) {
				//カードプレイ(同じプレイヤーが続ける)
				nowStep = Btl2Step.Play;
				btl2Gobj.CardPlayStart(btl2Sys.LastRally, playIdx);
				if (btl2Sys.CheckJudge()) {
					// A judge clear is credited only when the player is serving.
					if (btl2Sys.IsMyServe) judgeClear = true;
					btl2Gobj.JudgeResult();
				}
				yield return 0;
				while (btl2Gobj.IsActive) yield return 0;

				btl2Sys.CheckRallyState();
				btl2Gobj.ScoreOverReactionCheckUpdateSkipOff();
				btl2Gobj.BurstSceneChangeCheck();
				btl2Gobj.ChainIconSetFieldState();
				btl2Gobj.FieldCardReload();
				btl2FieldState.UpdateIcon();
				btl2FieldState.UpdateWorkJudgeClearCount();
				btl2Gobj.DrawCard();
				// The same player keeps serving, so the loop returns to select another card.
				continue;
			}

			//ターン終了
			btl2Gobj.TurnChangeReaction(server, btl2Sys.CheckTurnChangeReactionState());
			btl2Sys.NoPlayCard();
			// The round ends when the rally state is End after a turn without a play; otherwise
			// the next turn begins.
			if (btl2Sys.CheckRallyState() == Btl2System.RallyState.End) yield break;
			TurnStart();
		}
	}

	//ターン開始(サーブ側のコスト回復と手札表示)
	void TurnStart()
	{
		btl2Sys.TurnChangeRecovery();
		btl2Sound.ChangePlayBGM();
		btl2Gobj.TitleTurnPlayer();
		btl2Gobj.DrawCard();
	}

	//審査の開始と終了
	void JudgeUpdate()
	{
		Btl2SystemJudge.JudgeState j_state = btl2Sys.UpdateJudgeState();
		if (j_state == Btl2SystemJudge.JudgeState.Start) {
			judgeClear = false;
			btl2Gobj.JudgeState(j_state);
		} else if (j_state == Btl2SystemJudge.JudgeState.End) {
			// The failure result shows only when no card cleared the judge while it was running.
			if (judgeClear == false) btl2Gobj.JudgeResultFaield();
			btl2Gobj.JudgeState(j_state);
		}
	}

	//プレイするカードを決める
	IEnumerator SceneSelect()
	{
		nowStep = Btl2Step.Select;
		playIdx = NOT_SELECT;
		// The user is asked only on their own serve with auto off. Turning auto on during the wait
		// ends it and lets the AI pick.
		if (btl2Sys.IsMyServe && btl2Gobj.AutoPlayOn == false) {
			//ユーザーの操作待ち
			isUserSelect = true;
			btl2Gobj.SetTurnChangeDispFlag(true);
			while (isUserSelect && btl2Gobj.AutoPlayOn == false) yield return 0;
			btl2Gobj.SetTurnChangeDispFlag(false);
			// The user chose a card or ended the turn, so playIdx already holds the answer.
			// Falling through means auto was switched on.
			if (isUserSelect == false) yield break;
			isUserSelect = false;
		}
		//COM(オート中はユーザーもAI、一人で行うオーディションの相手は出さない)
		if (btl2Sys.IsMyServe || mAuditionSingle == false) playIdx = btl2Sys.ComPlay(btl2Sys.ServePlayer);
	}

	IEnumerator SceneBattleEnd()
	{
		nowStep = Btl2Step.BattleEnd;
		btl2Sys.GameEnd();
		btl2Sound.StopBGM();

		// Set before sending. Only a success callback clears it; the failure callbacks leave the
		// scene instead.
		isHttp = true;
		SendBattleEnd();
		while (isHttp) yield return 0;

		//結果画面へ(終了ボタンでtoBattle.ReturnScene)
		battleResultMain.gameObject.SetActive(true);
	}

	//================================================================================
	// 通信

	void SendBattleEnd()
	{
		Btl2SystemStatus user = btl2Sys.UserStatus;
		// Win or lose depends only on whether the audition's clear condition is met.
		KotodamaSetting.BattleResult result = btl2Sys.CheckAuditionClear ? KotodamaSetting.BattleResult.Win : KotodamaSetting.BattleResult.Lose;

		// League, single (work mini-game) and normal auditions each use their own end request,
		// checked in that order.
		if (mAuditionLeagueMode) {
			KotodamaHttpAccessor.league_BattleEnd(toBattle.leagueEnemyUserId, KotodamaCommon.EnemyCharaNo, mAudition.id, BattleLog(),
				user.TotalScore, user.MaxCardScore, user.MaxChain, user.CardPlayCount, user.JudgeClearNum, user.TotalLifeDamage,
				result, OnFinishLeagueBattleEnd);
		} else if (mAuditionSingle) {
			KotodamaHttpAccessor.work_EndMiniGame(SingletonMonoBehaviour<GameMain>.instance.toMiniGame.uWork.id, mAudition.id, BattleLog(),
				user.TotalScore, user.MaxCardScore, btl2Sys.MiniGameResult(), OnFinishMiniGameEnd);
		} else {
			// The friend card id is 0 when there is no friend card.
			Card guest_card = UserStatus.GetFriendCard;
			KotodamaHttpAccessor.audition_End(mAudition.id, BattleLog(),
				user.TotalScore, user.MaxCardScore, user.MaxChain, user.CardPlayCount, user.JudgeClearNum,
				UserStatus.GetFriendCardUserId, (guest_card != null) ? guest_card.CardId : 0, user.TotalLifeDamage,
				result, OnFinishAuditionEnd);
		}
	}

	//送信用ログ(ラウンドごとの勝者と、出したプレイヤー-カードID)
	string BattleLog()
	{
		string log = string.Empty;
		foreach (Btl2LogRound round_log in btl2Sys.AuditionLog) {
			// For example, round 1 with winner value 0 and two plays gives "[1:0]0-101,1-205,";
			// every play keeps a trailing comma.
			log += "[" + round_log.roundCount + ":" + (int)round_log.roundWinner + "]";
			foreach (Btl2LogRally rally_log in round_log.rallyLog) {
				log += (int)rally_log.CardPlayerNo + "-" + rally_log.card.CardId + ",";
			}
		}
		return log;
	}

	int OnFinishAuditionEnd(HttpRecvData_audition_End recvData)
	{
		// On failure isHttp stays true, so the result screen never appears before leaving.
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			//結果が取れなければ元のシーンに戻る
			toBattle.ReturnScene();
			return 0;
		}
		toBattle.auditionEndResult = recvData;
		isHttp = false;
		return 0;
	}

	int OnFinishLeagueBattleEnd(HttpRecvData_league_BattleEnd recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			//結果が取れなければ元のシーンに戻る
			toBattle.ReturnScene();
			return 0;
		}
		toBattle.leagueEndResult = recvData;
		isHttp = false;
		return 0;
	}

	//おしごとのミニゲームは結果画面を出さずにおしごとへ戻る
	int OnFinishMiniGameEnd(HttpRecvData_work_EndMiniGame recvData)
	{
		// The reply goes to the mini-game scene data, and the scene returns at once without a
		// result screen.
		SingletonMonoBehaviour<GameMain>.instance.toMiniGame.workEndResult = recvData;
		toBattle.ReturnScene();
		return 0;
	}

	int OnFinishAuditionCancel(HttpRecvData_audition_Cancel recvData)
	{
		toBattle.ReturnScene();
		return 0;
	}

	int OnFinishLeagueBattleCancel(HttpRecvData_league_BattleCancel recvData)
	{
		toBattle.ReturnScene();
		return 0;
	}

	//================================================================================
	// UIイベント

	/// <summary>手札のカードを出す(Btl2UiStatusから)</summary>
	public void PlayCardSelect(Btl2Player player_no, int idx)
	{
		// Ignored unless the battle is waiting for the user and the card belongs to the serving
		// player.
		if (isUserSelect == false) return;
		if (player_no != btl2Sys.ServePlayer) return;
		//コスト不足や審査の制限で出せないカード
		if (btl2Sys.CheckCardPlay(player_no, idx) == null) return;
		playIdx = idx;
		isUserSelect = false;
	}

	/// <summary>ターン終了ボタン</summary>
	public void TurnChange()
	{
		if (isUserSelect == false) return;
		if (btl2Gobj.IsActive) return;
		//審査でターン終了が制限されている
		if (btl2Sys.CheckJudgeTurnChangeLimitation() == false) return;
		playIdx = NOT_SELECT;
		isUserSelect = false;
	}

	/// <summary>シャッフルボタン(手札を山札に戻して引き直す、1バトル1回)</summary>
	public void ShuffleDelegate()
	{
		if (isUserSelect == false) return;
		if (btl2Gobj.IsActive) return;
		btl2Sys.UserStatus.ShuffleAndDrawCard();
		btl2Gobj.ReloadCard();
		// Once per battle is kept by disabling the button after use.
		btl2Gobj.ShuffleBtnDisable();
	}

	/// <summary>オートボタン(オート中はターン終了ボタンを隠す)</summary>
	public void AutoDelegate(bool flag)
	{
		// The turn-end button shows only while waiting for the user with auto off.
		btl2Gobj.SetTurnChangeDispFlag(isUserSelect && flag == false);
	}

	/// <summary>スキップボタン(設定は次のバトルにも残す)</summary>
	public void SkipOnOffDelegate(bool flag)
	{
		btl2Gobj.SkipOnOffDelegate(flag);
		SingletonMonoBehaviour<GameMain>.instance.option.battleSkipFlag = flag;
		// Written to the option file at once so the choice carries into later battles.
		SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();
	}

	/// <summary>審査ボタン(審査内容を再表示)</summary>
	public void JudgeInfoDelegate()
	{
		if (btl2Sys.IsJudgeActive == false) return;
		if (btl2Gobj.IsActive) return;
		btl2Gobj.JudgeInfoDisp();
	}

	/// <summary>諦めるボタン(オプション画面から、結果なしで戻る)</summary>
	public void AuditionGiveUp()
	{
		// Ignored once results are being sent or a give-up is already under way.
		if (nowStep == Btl2Step.BattleEnd || nowStep == Btl2Step.GiveUp) return;
		nowStep = Btl2Step.GiveUp;
		// Stops the battle loop so no further steps or end result go out; the cancel reply returns
		// to the previous scene.
		StopAllCoroutines();
		btl2Sound.StopBGM();
		if (mAuditionLeagueMode) {
			KotodamaHttpAccessor.league_BattleCancel(toBattle.leagueEnemyUserId, KotodamaCommon.EnemyCharaNo, mAudition.id, OnFinishLeagueBattleCancel);
		} else {
			KotodamaHttpAccessor.audition_Cancel(mAudition.id, OnFinishAuditionCancel);
		}
	}
}
