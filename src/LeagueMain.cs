/*
 * Runs the league screen as a step machine. Awake links the sibling screen components, and Start
 * chooses the first step from whichever GameMain hand-off object (toCard, toRoom, toShop) says the
 * scene was left for a deck, dress or shop screen. Buttons and callbacks call RequestStep, which
 * only records the target and ends the current screen's animation. Update then calls UpdateStep,
 * which starts the new screen or leaves the scene, but waits while lGameObj.IsActive is true. The
 * selected enemy id and enemyData are handed to GameMain when leaving and read back in Start, so
 * an opponent survives a trip to another scene.
 */
using System.Linq;
using UnityEngine;
using Brinotor;
/// <summary>
/// リーグメインプログラム
/// </summary>
public class LeagueMain : MonoBehaviour
{
	[HideInInspector]
	public LeagueGameObject lGameObj;

	/// <summary>
	/// 現在の状態
	/// </summary>
	private LeagueStep nowStep = LeagueStep.None;
	/// <summary>
	/// 要求状態
	/// </summary>
	private LeagueStep requestStep = LeagueStep.None;

	/// <summary>
	/// シーン遷移するための遷移先サビ
	/// </summary>
	private GameScene nextScene;

	/// <summary>
	/// 現在の状態列挙
	/// </summary>
	public enum LeagueStep
	{
		None = 0,

		Top,
		MatchList,
		MatchCheck,
		Prize,
		Ranking,
		DeckDress,
		SceneChangeEventShop,
		SceneChangeDeck,
		SceneChangeDress,
		SceneChangeBattle,
		SendHttp,

		ScencEnd,
	}

	/// <summary>
	/// リーグトップ
	/// </summary>
	[HideInInspector]
	public LeagueTop lTop {
		get;
		private set;
	}

	/// <summary>
	/// マッチリスト
	/// </summary>
	[HideInInspector]
	public LeagueMatchList lMatchList {
		get;
		private set;
	}

	/// <summary>
	/// マッチチェック
	/// </summary>
	[HideInInspector]
	public LeagueMatchCheck lMatchCheck {
		get;
		private set;
	}

	/// <summary>
	/// 賞品リスト
	/// </summary>
	[HideInInspector]
	public LeaguePrize lPrize {
		get;
		private set;
	}

	/// <summary>
	/// ランキングリスト
	/// </summary>
	[HideInInspector]
	public LeagueRanking lRanking {
		get;
		private set;
	}

	/// <summary>
	/// オーディション進行情報
	/// </summary>
	[HideInInspector]
	public AuditionProgress aProgress {
		get;
		private set;
	}

	/// <summary>
	/// デッキドレスリスト
	/// </summary>
	[HideInInspector]
	public LeagueDeckDress lDeckDress {
		get;
		private set;
	}

	/// <summary>
	/// 選択したｵｰﾃﾞｨｼｮﾝﾏｽﾀ
	/// </summary>
	public m_Audition selectAudition {
		get {
			return LeagueProgress.GetAudition();//ｵｰﾃﾞｨｼｮﾝ進行情報から現在地情報を取得してくる
		}
	}

	/// <summary>
	/// 選択した相手の番号
	/// </summary>
	public  int selectEnemyId;

	/// <summary>
	/// 選択した対戦相手情報
	/// </summary>
	public LeagueEnemyDataSet enemyData;

	void Awake()
	{
		// Without player status, the component removes itself and does no setup.
		if(KotodamaCommon.myStatus == null) {
			Destroy(this);
			return;
		}

		lGameObj = GetComponent<LeagueGameObject>();
		lTop = GetComponent<LeagueTop>();
		lMatchList = GetComponent<LeagueMatchList>();
		lMatchCheck = GetComponent<LeagueMatchCheck>();
		lDeckDress = GetComponent<LeagueDeckDress>();
		lPrize = GetComponent<LeaguePrize>();
		lRanking = GetComponent<LeagueRanking>();

		aProgress = GetComponent<AuditionProgress>();

		// lDeckDress is not initialised here. Start calls its Init only on the return path that
		// opens the DeckDress step.
		LeagueHttpAccessor.league_TopInit();

		lTop.Init(this);
		lMatchList.Init(this);
		lMatchCheck.Init(this);
		lPrize.Init(this);
		lRanking.Init(this);
	}

	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	void Start () 
	{
		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.LeagueTopNormal);

		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0004);	// H.13 リーグ画面

		// Checks toCard, then toRoom, then toShop, and takes the first one that is set. Each
		// branch calls Clear so the flag does not fire again on a later visit.
		if(SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition) {
			selectEnemyId = SingletonMonoBehaviour<GameMain>.instance.toCard.EnemyId;
			if(selectEnemyId != 0) {
				enemyData = SingletonMonoBehaviour<GameMain>.instance.toCard.EnemyData;
				SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
				// Fills the check screen at once with the restored opponent. UpdateStep fills it
				// again when the MatchCheck step actually starts.
				ChangeMatchCheck();
				lMatchCheck.SetInfomation(selectAudition);
			} else {
				SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
				lDeckDress.Init(this);
				// se_flag is false so the screen opens without a button sound.
				RequestStep(LeagueStep.DeckDress, false);
			}
		} else if(SingletonMonoBehaviour<GameMain>.instance.toRoom.FromAudition) {
			selectEnemyId = SingletonMonoBehaviour<GameMain>.instance.toRoom.EnemyId;
			if(selectEnemyId != 0) {
				enemyData = SingletonMonoBehaviour<GameMain>.instance.toRoom.EnemyData;
				SingletonMonoBehaviour<GameMain>.instance.toRoom.Clear();
				ChangeMatchCheck();
				lMatchCheck.SetInfomation(selectAudition);
			} else {
				SingletonMonoBehaviour<GameMain>.instance.toRoom.Clear();
				lDeckDress.Init(this);
				RequestStep(LeagueStep.DeckDress, false);
			}
		} else if(SingletonMonoBehaviour<GameMain>.instance.toShop.FromLeague) {
			selectEnemyId = SingletonMonoBehaviour<GameMain>.instance.toShop.EnemyId;
			enemyData = SingletonMonoBehaviour<GameMain>.instance.toShop.EnemyData;
			SingletonMonoBehaviour<GameMain>.instance.toShop.Clear();
			ChangeMatchCheck();
			lMatchCheck.SetInfomation(selectAudition);
		} else {
			RequestStep(LeagueStep.Top, false);
			lTop.SetFirstVoiceCheck();
		}

	}
	
	void Update () 
	{
		// Step changes wait while the screen presentation is running, so a request made during an
		// animation is applied on a later frame.
		if(lGameObj.IsActive) {
			return;
		}

		UpdateStep();
	}

	public void UpdateStep()
	{
		// Both values stay equal between requests, so this runs once per change and not every
		// frame.
		if(requestStep == nowStep) {
			return;
		}

		nowStep = requestStep;


		switch(nowStep) {
			case LeagueStep.Top:
				lGameObj.TopStepStart();
				break;
			case LeagueStep.MatchList:
				lGameObj.ListStepStart();
				break;
			case LeagueStep.MatchCheck:
		 		// Refreshes the opponent and deck data just before the check screen is shown.
		 		// enemyData set after ChangeMatchCheck (as in ChangeMatchStep) is therefore
		 		// already in place.
		 		lMatchCheck.SetInfomation(selectAudition);
				lGameObj.CheckStepStart();
				break;
			case LeagueStep.Prize:
				lGameObj.PrizeStepStart();
				break;
			case LeagueStep.Ranking:
				lGameObj.RankingStepStart();
				break;
			case LeagueStep.DeckDress:
				lGameObj.DeckDressStepStart();
				break;
			case LeagueStep.SceneChangeEventShop:
				KotodamaSound.StopBGM();
				// The three edit and shop exits pass the audition, enemy id and enemyData to
				// GameMain so that Start can restore them on return.
				SingletonMonoBehaviour<GameMain>.instance.toShop.League2Shop(selectAudition, selectEnemyId, enemyData);
				break;
			case LeagueStep.SceneChangeDeck:
				KotodamaSound.StopBGM();
				SingletonMonoBehaviour<GameMain>.instance.toCard.League2Card(selectAudition, selectEnemyId, enemyData);
				break;
			case LeagueStep.SceneChangeDress:
				KotodamaSound.StopBGM();
				SingletonMonoBehaviour<GameMain>.instance.toRoom.LeagueRoom(selectAudition, selectEnemyId, enemyData);
				break;
			case LeagueStep.SceneChangeBattle:
				// Saves the current deck and dress indices to the option file before the battle.
				// No StopBGM here, because OnFinishLeague_start has already stopped it.
				SingletonMonoBehaviour<GameMain>.instance.option.AuditionDeckIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
				SingletonMonoBehaviour<GameMain>.instance.option.AuditionDressIdx = KotodamaCommon.myDressSetList.BattleDressIdx;
				SingletonMonoBehaviour<GameMain>.instance.option.SaveFile();
				SingletonMonoBehaviour<GameMain>.instance.toBattle.League2Battle(selectAudition, selectEnemyId);
				break;
			case LeagueStep.ScencEnd:
				KotodamaSound.StopBGM();
				SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
				break;
		}
	}

	/// <summary>
	/// 次の状態変更
	/// </summary>
	public void RequestStep(LeagueStep change_step, bool se_flag = true)
	{
		// A repeated request for the same target is ignored, so a screen's End animation is not
		// triggered twice.
		if(requestStep == change_step) {
			return;
		}

		requestStep = change_step;

		// 前ステップの終了
		switch(nowStep) {
			case LeagueStep.Top:
				lGameObj.TopStepEnd();
				break;
			case LeagueStep.MatchList:
				lGameObj.ListStepEnd();
				break;
			case LeagueStep.MatchCheck:
				lGameObj.CheckStepEnd();
				break;
			case LeagueStep.Prize:
				lGameObj.PrizeStepEnd();
				break;
			case LeagueStep.Ranking:
				lGameObj.RankingStepEnd();
				break;
			case LeagueStep.DeckDress:
				lGameObj.DeckDressStepEnd();
				break;
		}

		if(se_flag) {
			// Battle start and scene exit play the confirm sound; every other step plays the
			// select sound.
			if(requestStep == LeagueStep.SceneChangeBattle || requestStep == LeagueStep.ScencEnd) {
				KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
			} else {
				KotodamaSound.PlaySE(KotodamaSound.SeList.Select);	
			}
		}
	}

	/// <summary>
	/// MatchList画面へリクエスト
	/// </summary>
	public void ChangeMatchList()
	{
		RequestStep(LeagueStep.MatchList);
	}

	/// <summary>
	/// MatchCheck画面へリクエスト
	/// </summary>
	public void ChangeMatchCheck()
	{
		RequestStep(LeagueStep.MatchCheck);
	}

	/// <summary>
	/// Prize画面へリクエスト
	/// </summary>
	public void ChangePrize()
	{
		RequestStep(LeagueStep.Prize);
	}

	/// <summary>
	/// Ranking画面へリクエスト
	/// </summary>
	public void ChangeRanking()
	{
		RequestStep(LeagueStep.Ranking);
	}

	/// <summary>
	/// デッキ選択画面へリクエスト
	/// </summary>
	public void DeckDressSelect()
	{
		// Clears the opponent so that leaving for the deck or dress editor returns to the
		// DeckDress step (see Start).
		selectEnemyId = 0;
		RequestStep(LeagueStep.DeckDress);
	}

	public void SendSetting()
	{
		KotodamaHttpAccessor.league_BattleSetting(KotodamaCommon.myCardDeck.NowLeagueReadyDeckNo, KotodamaCommon.myDressSetList.NowLeagueReadyDressNo, OnFinishLeague_setting);
	}

	int OnFinishLeague_setting(HttpRecvData_league_Setting recvData)
	{
		KotodamaCommon.myCardDeck.SetLeagueReadyDeckIdxServer();
		Debug.Log("********** OnFinishLeague_setting **********");
		return 0;
	}

	/// <summary>
	/// 特訓ショップへ遷移
	/// </summary>
	public void ChangeEventShop()
	{
		// Clears the opponent before going to the shop. ChangeEventShop2 keeps it.
		selectEnemyId = 0;
		RequestStep(LeagueStep.SceneChangeEventShop);
	}

	/// <summary>
	/// 特訓ショップへ更新
	/// </summary>
	public void ChangeEventShop2()
	{
		// Used as the callback from the item check in ChangeBattleStart, so the chosen opponent is
		// still set when the shop hands back to MatchCheck.
		RequestStep(LeagueStep.SceneChangeEventShop);
	}

	/// <summary>
	/// デッキ選択画面へ遷移
	/// </summary>
	public void ChangeEditDeck()
	{
		RequestStep(LeagueStep.SceneChangeDeck);
	}

	/// <summary>
	/// ドレス選択画面へ遷移
	/// </summary>
	public void ChangeEditDress()
	{
		RequestStep(LeagueStep.SceneChangeDress);
	}
	
	/// <summary>
	/// Battle画面へリクエスト
	/// </summary>
	public void ChangeBattleStart()
	{
		// A battle is refused with a system window when the audition cannot be shown.
		if(!AuditionUtil.isShowable(selectAudition)) {
			lGameObj.systemWindow.SystemWindowOpen(50304010);
			return;
		}

		// When the player lacks the audition's required point item, the item check window opens.
		// Its shop option continues through ChangeEventShop2, and no battle request is sent.
		if(!KotodamaIconKind.CheckIconItem(selectAudition.pointKind, 0, selectAudition.pointVol)) {
			lGameObj.LeagueItemCheck(selectAudition, ChangeEventShop2);
			return;
		}

		Debug.Log("SendAuditionStart:deck_no=" + KotodamaCommon.myCardDeck.NowDeckNo);
		KotodamaHttpAccessor.league_BattleStart(enemyData.u_user.id, enemyData.u_user.charaId, OnFinishLeague_start);
	}

	//AFTER_LeagueStart
	int OnFinishLeague_start(HttpRecvData_league_BattleStart recvData)
	{
		Debug.Log("********** AFTER **********");
		// A nonzero result shows the error window and returns to the top step.
		if((int)recvData.r != 0) {
			lGameObj.systemWindow.SystemWindowOpen(50304010);
			RequestStep(LeagueStep.Top);
			return 0;
		}

		if((int)recvData.r == 0) {
			KotodamaSound.StopBGM();
			KotodamaSound.PlayVoice(KotodamaSound.VoiceList.League071);	// M.07_1 リーグ_戦闘開始前のボイス
			// Leaves for the battle only after the server accepts the start. UpdateStep saves the
			// deck and dress choice on the way.
			RequestStep(LeagueStep.SceneChangeBattle);
		}

		return 0;
	}

	/// <summary>
	/// 現在の状態条件終了
	/// </summary>
	void EndWork(GameScene next)
	{
		if(lGameObj.IsActive) {
			return;
		}

		// Plays the root End animation. The scene itself is called by UpdateStep on a later frame.
		lGameObj.uiRootAnimCtrl.SetBool("End_bool", true);
		nextScene = next;
		RequestStep(LeagueStep.ScencEnd);
	}

	/// <summary>
	/// 戻るボタンを押された
	/// </summary>
	public void BackButtonClick()
	{
		// 演出中は何もできない
		if(lGameObj.IsActive) {
			return;
		}

		// Back goes Top→home, MatchCheck→MatchList, and any other step→Top.
		if(nowStep == LeagueStep.Top) {
			EndWork(GameScene.home);
		} else if(nowStep == LeagueStep.MatchCheck) {
			RequestStep(LeagueStep.MatchList);
		} else {
			RequestStep(LeagueStep.Top);
		}
	}

	/// <summary>
	/// ホームボタンを押された
	/// </summary>
	public void HomeButtonClick()
	{
		// 演出中は何もできない
		if(lGameObj.IsActive) {
			return;
		}

		EndWork(GameScene.home);
	}

	public void ChangeMatchStep(LeagueEnemyDataSet _enemyData)
	{
		// A null opponent from a list item leaves the step unchanged.
		if(_enemyData == null) {
			return;
		}

		// Requesting first is safe: the check screen is only filled when UpdateStep runs, after
		// enemyData and selectEnemyId below are set.
		ChangeMatchCheck();
		enemyData = _enemyData;
		enemyData.SetEnemyData();
		selectEnemyId = _enemyData.u_user.id;
	}


}
