/*
 * Runs the battle screen's presentation. It wires the UI buttons to the Btl2Main component on the
 * same GameObject, loads the background and character models, and plays each battle phase as a
 * coroutine: start, round start, card play, skill effects, judge titles, round result and round
 * end. Each coroutine raises one of the IsScene flags while it runs. IsActive combines those flags
 * with animator, title, field card, status panel and window state, so the battle flow can poll one
 * property to know whether presentation is still busy. Init must run before Update does anything,
 * and the battle itself starts only after both model-load callbacks have reported in. The skip
 * toggle replaces the full ScenePlayCard sequence with an immediate UI update, and a touch during
 * a card scene shortens the remaining waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class Btl2GameObject : MonoBehaviour {
	/// <summary>
	/// These lookups all read through btl2Main, which is assigned only in initAwake, so they can be
	/// used only after Init has run.
	/// </summary>
	private Btl2UiFieldCard btl2FieldCard { get { return btl2Main.btl2FieldCard; } }
	private Btl2UiJudge btl2Judge { get { return btl2Main.btl2Judge; } }
	private Btl2UiFade btl2Fade { get { return btl2Main.btl2Fade; } }
	private Btl2UiEffect btl2Effect { get { return btl2Main.btl2Effect; } }
	private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
	private bool IsMyServe { get { return btl2Sys.IsMyServe; } }
	/// <summary>
	/// Picks the status panel by comparing with the user panel's PlayerNo; any other player number
	/// falls through to the enemy panel.
	/// </summary>
	public Btl2UiStatus uiStatusPlayer(Btl2Player player_no) {
		if (player_no == uiStatusUser.PlayerNo) return uiStatusUser;
		else return uiStatusEnemy;
	}
	/// <summary>
	/// Maps a player to a model view through Player2Onself: the player's own side gets
	/// cdModelView1, and every other result gets cdModelView2.
	/// </summary>
	CardModelView cdModelView(Btl2Player player_no) {
		if (btl2Sys.Player2Onself(player_no) == OnselfCheck.My) return cdModelView1;
		else return cdModelView2;
	}

	// GameObject
	Btl2Main btl2Main;
	public AnimatorPlayController	uiRootAnimCtrl;
	public List<GameObject>			chainIconList;
	public AnimatorPlayController	orderAnimCtrl;
	public UIButton				turnChangeBtn;
	public UiLabelTextId		turnChangeLabel;
	public UIButtonOnOff		autoOnOffBtn;
	public UIButtonOnOff		skipOnOffBtn;
	public UIButton				shuffleBtn;
	public UIButton				optionBtn;
	public UISprite				roundSprite;
	public Btl2UiStatus			uiStatusUser;
	public Btl2UiStatus			uiStatusEnemy;
	public CardModelView		cdModelView1;
	public CardModelView		cdModelView2;
	public KotodamaBG			kotodamaBG;
	public SystemWindowController	systemWindowCtrl;
	public Btl2UiCardInfoWindow	cardInfoWindow;
	public Btl2UiOptionWindow	optionWindowCtrl;
	public bool					debug_skipflag = false;
	public bool					isCardPlaySkipFlag = false;				// true:[Skipが有効の時]カードを置く演出をスキップ/早戻し
	public bool					isSceneSkipStartTimming = false;		// [Skipがオフの時]カードを置く演出設定、[Skipが有効の時]isCardPlaySkipFlag が trueになった時
	public UiLabelTextId		missionLabel;
	public GameObject			missionJudgeObj;
	public UiLabelTextId		missionJudgeLabel;

	// State
	public bool isInit = false;
	/// <summary>
	/// IsCharactorEntry is set only in Btl2Start, so IsActive reports busy for the whole loading
	/// phase.
	/// </summary>
	public bool IsCharactorEntry = false;
	public bool IsSceneFlag = false;
	public bool IsSceneUiFlag = false;
	public bool IsSceneJudgeFlag = false;
	public bool IsSceneJudgeFlag2 = false;
	public bool debugWaitDump = false;

	//Private
	private Btl2Sound btl2Sound {
		get { return btl2Main.btl2Sound; }
	}
	private Btl2UiTitle btl2Title {
		get { return btl2Main.btl2Title; }
	}
	/// <summary>
	/// Displayed scores from the previous ScoreOverReactionCheckUpdate call, used to detect the
	/// call on which one side overtakes the other; both are reset to 0 at each round start.
	/// </summary>
	private int oldMyScore = 0;
	private int oldEnemyScore = 0;

	//animator hash
	private int	TAG_WAIT		= Animator.StringToHash("Wait");			// 待機
	private int	CARD_PLAY_WAIT	= Animator.StringToHash("CardPlay");		// カード置く演出処理

	public bool AutoPlayOn {
		get {return autoOnOffBtn.nowSwitch;}
	}
	public bool SkipPlayOn {
		get {return skipOnOffBtn.nowSwitch;}
	}
	/// <summary>
	/// Both flags must hold: a skip request (touch or debug flag) and the card scene having reached
	/// the point where skipping is allowed.
	/// </summary>
	bool IsScenePlaySkip {		// カードを置く演出をスキップ(早戻し処理を実行)しているか
		get {
			if (isCardPlaySkipFlag && isSceneSkipStartTimming) return true;
			return false;
		}
	}
	public void debug_debuglog(string str) {
		if (debugWaitDump) Debug.Log (str);
	}
	/// <summary>
	/// Busy check polled by the battle flow. It returns true at the first reason found to keep
	/// waiting: characters not yet entered, root animator not on the Wait tag, a title playing, a
	/// tutorial judge scene, any scene coroutine, field card movement, the judge-title wait, either
	/// status panel, an open option window, or an active system window. When debugWaitDump is set,
	/// the reason found is logged.
	/// </summary>
	public bool IsActive {
		get {
			if (IsCharactorEntry == false) {
				debug_debuglog("IsCharactorEntry");
				return true;
			}
			if (AnimatorWaitCheck (TAG_WAIT)) {
				debug_debuglog("AnimatorWaitCheck(TAG_WAIT)");
				return true;
			}
			// While a judge scene is showing, title activity is not counted here; in tutorial mode
			// the judge flag alone still keeps this property true through the next check.
			if (btl2Title.IsActive && IsSceneJudgeFlag == false) {
				debug_debuglog("btl2Title.IsActive");
				return true;
			}
			if (IsSceneJudgeFlag && Btl2Main.mAuditionTutorial == true) {
				debug_debuglog("IsSceneJudgeFlag");
				return true;
			}
			if (IsSceneFlag) {
				debug_debuglog("IsSceneFlag");
				return true;
			}
			if (IsSceneUiFlag) {
				debug_debuglog("IsSceneUiFlag");
				return true;
			}
			if (btl2FieldCard.IsActive) {
				debug_debuglog("btl2FieldCard.IsActive");
				return true;
			}
			if (IsSceneJudgeFlag2) {
				debug_debuglog("IsSceneJudgeFlag2");
				return true;
			}
			if (uiStatusUser.IsActive) {
				debug_debuglog("uiStatusUser.IsActive");
				return true;
			}
			if (uiStatusEnemy.IsActive) {
				debug_debuglog("uiStatusEnemy.IsActive");
				return true;
			}
			if (optionWindowCtrl.windowState != WindowController.WindowState.None) {
				debug_debuglog("optionWindowCtrl.windowState");
				return true;
			}
			if (systemWindowCtrl.IsActive) {
				debug_debuglog("systemWindowCtrl.IsActive");
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Assigns btl2Main first, because every helper property and delegate below reads it. It then
	/// hooks the buttons, sets the initial root animator parameters and the mission label, and
	/// hides the mission judge display until a judge scene shows it.
	/// </summary>
	private void initAwake() {
		btl2Main = gameObject.GetComponent<Btl2Main>();
		optionWindowCtrl.InitOption (btl2Main);
		EventDelegate.Add(turnChangeBtn.onClick, new EventDelegate.Callback(btl2Main.TurnChange));
		EventDelegate.Add(shuffleBtn.onClick, new EventDelegate.Callback(btl2Main.ShuffleDelegate));
		EventDelegate.Add(optionBtn.onClick, new EventDelegate.Callback(optionWindowCtrl.OptionOpen));
		autoOnOffBtn.SetAction( btl2Main.AutoDelegate );
		skipOnOffBtn.SetAction( btl2Main.SkipOnOffDelegate );
		// End is set true here and cleared in Btl2Start once both characters have loaded.
		uiRootAnimCtrl.SetBool (Btl2UiRoot.End_bool, true);
		if (Btl2Main.mAuditionSingle) {
			uiRootAnimCtrl.SetBool (Btl2UiRoot.SinglePlay_bool, true);
			btl2Fade.SetSingleMode();
		}
		// SetIntegerNoCheck writes the battle count from BattleClearRound directly at startup.
		uiRootAnimCtrl.SetIntegerNoCheck(Btl2UiRoot.BattleCount_int, btl2Sys.BattleClearRound ());
		missionLabel.SetTextId (Btl2Main.mAudition.textId);
		missionJudgeObj.SetActive (false);
		missionJudgeLabel.SetLabelText (string.Empty);
	}
	void Start () {
	}

	/// <summary>
	/// Before Init, Update does nothing. Afterwards, any touch-up that is not on an NGUI widget
	/// requests a card-scene skip. With skip mode on, the overtake reaction check runs every frame;
	/// with skip off, it runs only when ScoreOverReactionCheckUpdateSkipOff is called from outside.
	/// </summary>
	void Update () {
		if (isInit == false)	return;
		if (SingletonMonoBehaviour<Controller>.instance.NotNguiTouchUp)	isCardPlaySkipFlag = true;
		ScoreOverReactionCheckUpdateSkipOn ();
	}
	void ScoreOverReactionRoundStart() {
		oldMyScore = 0;
		oldEnemyScore = 0;
	}
	void ScoreOverReactionCheckUpdateSkipOn() {
		if (SkipPlayOn == false)	return;
		ScoreOverReactionCheckUpdate ();
	}
	public void ScoreOverReactionCheckUpdateSkipOff() {
		if (SkipPlayOn == true)	return;
		ScoreOverReactionCheckUpdate ();
	}
	/// <summary>
	/// Plays reaction 105 on the defending side's model when the serving side's displayed score
	/// passes the opponent's on this call after being at or below it on the previous call. Example
	/// with the user serving: previously 10 vs 12, now 15 vs 12, enemy target non-zero, so
	/// cdModelView2 reacts. The next call at 18 vs 12 does not react, because the stored scores are
	/// now 15 vs 12. When the enemy serves, the test is mirrored and the user's model reacts. A
	/// zero target on the defending side suppresses the reaction.
	/// </summary>
	void ScoreOverReactionCheckUpdate() {
		int my_score	= uiStatusUser.GetDispScore;
		int enemy_score = uiStatusEnemy.GetDispScore;
		if (IsMyServe) {
			int enemy_target = uiStatusEnemy.GetDispTarget;
			if (my_score > enemy_score &&
				oldMyScore <= oldEnemyScore &&
				enemy_target != 0) {
				cdModelView2.ReactionSet(105);
			}
		} else {
			int my_target = uiStatusUser.GetDispTarget;
			if (my_score < enemy_score &&
				oldMyScore >= oldEnemyScore &&
				my_target != 0) {
				cdModelView1.ReactionSet(105);
			}
		}
		oldMyScore = my_score;
		oldEnemyScore = enemy_score;
	}
	public void ShuffleBtnDisable() {
		shuffleBtn.isEnabled = false;
	}
	/// <summary>
	/// In single mode the user panel always gets STEP_INT_USER_SELECT, whatever param is, and the
	/// root animator is left alone. Otherwise isStatusOnly skips the root animator and updates only
	/// the two status panels, which the skip path of SceneUiDisp2 relies on.
	/// </summary>
	void AnimatorStepIntCtrl(int param, bool isStatusOnly=false) {
		if (Btl2Main.mAuditionSingle) {
			uiStatusUser.SetStepInt (Btl2UiRoot.STEP_INT_USER_SELECT);
			return;
		}
		if (isStatusOnly == false)	uiRootAnimCtrl.SetInteger (Btl2UiRoot.Step_int, param);
		uiStatusUser.SetStepInt (param);
		uiStatusEnemy.SetStepInt (param);
	}
	/// <summary>
	/// True while the root animator's tag still differs from chk_tag, meaning the caller must keep
	/// waiting; in single mode it never waits.
	/// </summary>
	bool AnimatorWaitCheck(int chk_tag) {
		if (Btl2Main.mAuditionSingle)	return false;
		return !uiRootAnimCtrl.TagCheck(chk_tag);
	}
	/// <summary>
	/// Repeated calls do nothing because of isInit. isInit is set only after all setup calls, so
	/// Update stays idle until they have run.
	/// </summary>
	public void Init () {
		if (isInit)	return;
		initAwake ();
		SetCharactor ();
		uiStatusUser.Init (btl2Main, OnselfCheck.My);
		uiStatusEnemy.Init (btl2Main, OnselfCheck.Enemy);
		btl2FieldCard.Init ();
		isInit = true;
	}
	/// <summary>
	/// Shows or closes the large info popup only when the card yard reports a card image; otherwise
	/// it does nothing, and it does not close an open popup either.
	/// </summary>
	public void HandCardInfo(CardYard cd_yard, bool disp_flag, Btl2LogRally log){
		if (cd_yard.YardIconGetCardImage() == false) return;
		if (disp_flag) {
			cardInfoWindow.PopUpInfoL (cd_yard, log);
		} else {
			cardInfoWindow.ColseInfo ();
		}
	}
	/// <summary>
	/// Same guard as HandCardInfo but with the small popup. It is passed as the info callback to
	/// Hand2FieldCard in CardPlayStart.
	/// </summary>
	public void FieldCardInfo(CardYard cd_yard, bool flag) {
		if (cd_yard.YardIconGetCardImage() == false) return;
		if (flag) {
			cardInfoWindow.PopUpInfoS (cd_yard);
		} else {
			cardInfoWindow.ColseInfo ();
		}
	}

	//Scene:BurstEnd
	public void BurstSceneChangeCheck() {
		// Only the serving side's panel is checked.
		if (IsMyServe)	uiStatusUser.BurstSceneChangeCheck ();
		else			uiStatusEnemy.BurstSceneChangeCheck ();
	}
	public void BurstEnd(Btl2Player player_no) {
		StartCoroutine (SceneBurstEnd (player_no));
	}
	/// <summary>
	/// Fades out the burst on the given player's side and waits until the fade reports the
	/// costume-change point. While the screen is covered, it ends the burst on that player's active
	/// character, which was captured when the scene started. It then plays the change SE, waits one
	/// frame and fades back in.
	/// </summary>
	IEnumerator SceneBurstEnd(Btl2Player player_no) {
		IsSceneFlag = true;
		KotodamaCharaWork chara_work = cdModelView (player_no).activeChara;
		btl2Fade.BurstEndOut (btl2Sys.Player2Onself(player_no));
		while (btl2Fade.IsCosChange == false) yield return 0;
		chara_work.EndBurst ();
		KotodamaSound.PlaySE( KotodamaSound.SeList.BtlBurstChange );
		yield return 0;
		btl2Fade.BurstEndIn ();
		IsSceneFlag = false;
	}

	//スキップアイコンが押された時の処理設定
	public void SkipOnOffDelegate(bool flag) {
		// With skip on, title animations run at the configured skip speed; with skip off, the
		// speed is reset to 1.
		if(flag)	btl2Title.SetSpeed = Btl2Main.Wait.SkipTitleSpeed;
		else		btl2Title.SetSpeed = 1.0f;
	}

	//Scene:Start
	void Btl2Start() {
		uiRootAnimCtrl.SetBool (Btl2UiRoot.End_bool, false);
		AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_INITIALIZE);
		IsCharactorEntry = true;
		btl2Title.StartTitle(Btl2UiTitle.KindParam.AuditionStart, !IsMyServe);
		SetCameraMotion (0);
		if (Btl2Main.mAuditionTutorial) {
			autoOnOffBtn.isEnabled = false;
			skipOnOffBtn.isEnabled = false;
			shuffleBtn.isEnabled = false;
			optionBtn.isEnabled = false;
		}
		if (!Btl2Main.mAuditionTutorial && !Btl2Main.mAuditionSingle) {
			//通常:スキップ初期状態
			skipOnOffBtn.ChangeActive(SingletonMonoBehaviour<GameMain>.instance.option.battleSkipFlag);
		}
	}

	//Scene:RoundStart
	public void RoundStart() {
		StartCoroutine (SceneRoundStart ());
	}
	/// <summary>
	/// The round number builds the sprite name, so round 2 gives "RoundCount0002". Rounds 1 and 2
	/// get their own titles, and any other value gets FinalRound. After the title ends and half a
	/// second passes, the animators step to the server's wait step and IsSceneFlag is cleared, so
	/// the model motions that follow play while the battle flow continues.
	/// </summary>
	IEnumerator SceneRoundStart() {
		IsSceneFlag = true;
		int round = btl2Sys.GetRound ();
		roundSprite.spriteName = "RoundCount000" + round.ToString ();
		uiStatusUser.RoundStart ();
		uiStatusEnemy.RoundStart ();
		btl2Sound.ChangePlayBGM ();
		btl2Sound.FadeInBGM ();
		ScoreOverReactionRoundStart ();
		switch (round) {
		case 1:		btl2Title.StartTitle (Btl2UiTitle.KindParam.FirstRound,!IsMyServe); break;
		case 2:		btl2Title.StartTitle (Btl2UiTitle.KindParam.SecondRound,!IsMyServe); break;
		default:	btl2Title.StartTitle (Btl2UiTitle.KindParam.FinalRound,!IsMyServe); break;
		}
		yield return 0;
		while (btl2Title.IsActive)	yield return 0;
		yield return new WaitForSeconds(0.5f);
		if (IsMyServe)	AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_WAIT);
		else			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_WAIT);
		IsSceneFlag = false;
		// For round 1 or later, the side GetRoundWinner reports for this round number returns to
		// its default motion first, and the other side follows half a second later.
		if (round < 1)	yield break;
		Brinotor.Btl2RoundResult round_win = (btl2Sys.Player2Onself (btl2Sys.GetRoundWinner (round)) == OnselfCheck.My) ? Btl2RoundResult.Win : Btl2RoundResult.Lost;
		if (round_win == Btl2RoundResult.Win)	cdModelView1.DefaultMotion();
		else									cdModelView2.DefaultMotion();
		yield return new WaitForSeconds (0.5f);
		if (round_win == Btl2RoundResult.Win)	cdModelView2.DefaultMotion();
		else									cdModelView1.DefaultMotion();
	}

	/// <summary>
	/// Does nothing in skip mode or for None; Win gives the server's model reaction 103, and any
	/// other state gives 104.
	/// </summary>
	public void TurnChangeReaction(Btl2Player server, Btl2System.TurnChangeReactionState r_state) {
		if (SkipPlayOn)							return;
		if (r_state == Btl2System.TurnChangeReactionState.None)	return;
		if (r_state == Btl2System.TurnChangeReactionState.Win)	cdModelView (server).ReactionSet (103);
		else													cdModelView (server).ReactionSet (104);
	}	

	//Scene:RoundResult
	public void RoundResult() {
		if (Btl2Main.mAuditionTutorial) {
			StartCoroutine (SceneRoundResultTutorial ());
		} else if (Btl2Main.mAuditionSingle) {
			StartCoroutine (SceneRoundResultSingle ());
		} else {
			StartCoroutine (SceneRoundResult ());
		}
	}
	IEnumerator SceneRoundResultTutorial() {
		IsSceneFlag = true;
		btl2Sound.FadeOutBGM ();
		while (btl2Sound.IsActiveFade) yield return 0;
		uiStatusUser.WinIconUpdate ();
		uiStatusEnemy.WinIconUpdate ();
		if (btl2Sys.CheckRoundWinnerIsMy) {
			cdModelView1.ReactionSet(101);
			cdModelView2.ReactionSet(102);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Winner, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_USER_WIN);
		} else {
			cdModelView1.ReactionSet(102);
			cdModelView2.ReactionSet(101);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Loser, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_ENEMY_WIN);
		}
		yield return 0;
		while (btl2Title.IsActive) yield return 0;
		yield return new WaitForSeconds (1.0f);
		IsSceneFlag = false;
	}
	IEnumerator SceneRoundResultSingle() {
		IsSceneFlag = true;
		btl2Sound.FadeOutBGM ();
		while (btl2Sound.IsActiveFade) yield return 0;
		if (btl2Sys.MiniGameResult () != HttpSendData_work_EndMiniGame.Result.Failure) {
			cdModelView1.ReactionSet(101);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Clear, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_USER_WIN);
		} else {
			cdModelView1.ReactionSet(102);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Failure, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_ENEMY_WIN);
		}
		yield return 0;
		while (btl2Title.IsActive)	yield return 0;
		yield return new WaitForSeconds (1.0f);
		IsSceneFlag = false;
	}
	IEnumerator SceneRoundResult() {
		IsSceneFlag = true;
		btl2Sound.FadeOutBGM ();
		while (btl2Sound.IsActiveFade) yield return 0;
		uiStatusUser.WinIconUpdate ();
		uiStatusEnemy.WinIconUpdate ();
		if (btl2Sys.CheckRoundWinnerIsMy) {
			cdModelView1.ReactionSet(101);
			cdModelView2.ReactionSet(102);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Winner, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_USER_WIN);
		} else {
			cdModelView1.ReactionSet(102);
			cdModelView2.ReactionSet(101);
			btl2Title.StartTitle (Btl2UiTitle.KindParam.Loser, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ROUND_ENEMY_WIN);
		}
		yield return 0;
		while (btl2Title.IsActive)	yield return 0;
		yield return new WaitForSeconds (1.0f);
		optionWindowCtrl.RoundResultOpen ();
		IsSceneFlag = false;
	}

	//Scene:RoundEnd
	public void RoundEnd() {
		StartCoroutine (SceneRoundEnd ());
	}
	/// <summary>
	/// Holds IsSceneFlag for the configured round-end wait, so IsActive reports busy for that long.
	/// </summary>
	IEnumerator SceneRoundEnd() {
		IsSceneFlag = true;
		yield return new WaitForSeconds (Btl2Main.Wait.RoundEnd_wait);
		IsSceneFlag = false;
	}

	//Method


	bool ChangeBtn_bool = true;
	/// <summary>
	/// ChangeBtn_int keeps the last type computed by CheckPlayBtn, so it can be reapplied when
	/// ChangeBtn_bool shows the button again; hiding the button writes 0 instead.
	/// </summary>
	int ChangeBtn_int = 0;
	/// <summary>
	/// The animator is touched only when the visibility actually changes.
	/// </summary>
	public void SetTurnChangeDispFlag(bool flag) {
		if (ChangeBtn_bool != flag) {
			ChangeBtn_bool = flag;
			SetChangeBtn ();
		}
	}
	void SetChangeBtn() {
		if (ChangeBtn_bool) uiRootAnimCtrl.SetIntegerNoCheck (Btl2UiRoot.ChangeBtn_int, ChangeBtn_int);
		else				uiRootAnimCtrl.SetIntegerNoCheck (Btl2UiRoot.ChangeBtn_int, 0);
	}

	public bool IsUserCardSelect() {
		return uiStatusUser.IsCardSelect;
	}
	/// <summary>
	/// Type 1 means a card is selected and 2 means none is; 2 is added when CheckNoPlayIsLost is
	/// true. Example: no card selected and passing loses gives 4; a selected card with passing not
	/// losing gives 1. The type is always stored, but SetChangeBtn shows it only while the button
	/// is visible.
	/// </summary>
	void CheckPlayBtn() {
		int type = 1;
		if (!uiStatusUser.IsCardSelect) type=2;
		if (btl2Sys.CheckNoPlayIsLost())	type += 2;
		ChangeBtn_int = type;
		SetChangeBtn ();
	}
	/// <summary>
	/// Only on the user's serve is the turn-change button recomputed after the hand changes.
	/// </summary>
	public void DrawCard() {
		if (IsMyServe) {
			uiStatusUser.CardYardSet ();
			CheckPlayBtn ();
		}else			uiStatusEnemy.CardYardSet ();
	}
	public void ReloadCard() {
		if (IsMyServe) {
			uiStatusUser.ReloadCard ();
			CheckPlayBtn ();
		}else			uiStatusEnemy.ReloadCard ();
	}
	public void FieldCardReload() {
		btl2FieldCard.FieldCardReload ();
	}

	/// <summary>
	/// The enemy-turn voice plays only in league mode, using the enemy character's number; in other
	/// modes the enemy turn is silent.
	/// </summary>
	public void TitleTurnPlayer() {
		if (IsMyServe) {
			btl2Title.StartTitle (Btl2UiTitle.KindParam.UserTurn, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_SELECT);
			KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Battle022);
		} else {
			btl2Title.StartTitle (Btl2UiTitle.KindParam.EnemyTurn, !IsMyServe);
			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_SELECT);
			if (Btl2Main.mAuditionLeagueMode) {
				KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Battle022, KotodamaCommon.enemyStatus.GetSeiyu().CharaNo);
			}
		}
	}
	/// <summary>
	/// On a burst, the burst load request for the playing character is made before the card leaves
	/// the hand. idx indexes the playing player's cardYardList, and CardMoveEnd runs once the move
	/// finishes.
	/// </summary>
	public void CardPlayStart(Btl2LogRally btl_log, int idx) {
		Btl2Player player_no = btl_log.CardPlayerNo;
		//Burst時のみ全減
		if (btl_log.ownerCosChange) {
			KotodamaCharaWork chara_work = cdModelView(btl_log.CardPlayerNo).activeChara;
			chara_work.LoadRequestBurst (btl_log.card);
		}
		btl2FieldCard.Hand2FieldCard (player_no, uiStatusPlayer (player_no).cardYardList[idx], FieldCardInfo, CardMoveEnd);
		uiStatusUser.NotSelCardDispReset ();
		uiStatusEnemy.NotSelCardDispReset ();
	}
	/// <summary>
	/// Runs when the played card arrives on the field. The skip request is reset to debug_skipflag,
	/// so a touch made during the move does not carry over. With skip on, chain icons update
	/// immediately, SceneUiDisp2 runs without effects, and ScenePlayCard is not started. With skip
	/// off, both coroutines run in parallel on the same rally.
	/// </summary>
	void CardMoveEnd() {
		Btl2LogRally btl_log = btl2Sys.LastRally;
		//スキップチェック
		isCardPlaySkipFlag = false;
		isCardPlaySkipFlag = debug_skipflag;
		//スキップ設定
		if (SkipPlayOn) {
			isSceneSkipStartTimming = true;
			ChainIconSet (btl_log);
			StartCoroutine(SceneUiDisp2(btl_log, false));
		}else {
			isSceneSkipStartTimming = false;
			StartCoroutine(SceneUiDisp2(btl_log));
			StartCoroutine(ScenePlayCard(btl_log));
		}
	}
	/// <summary>
	/// Full card presentation: camera and burst or play step, then a wait for the CardPlay tag or a
	/// skip, chain icons, burst fade with costume change or normal card motion, the voice line with
	/// BGM lowered, cleanup, and a return to the select step. After isSceneSkipStartTimming is set,
	/// a touch makes IsScenePlaySkip true and each later wait exits early.
	/// </summary>
	IEnumerator ScenePlayCard(Btl2LogRally btl_log) {
		IsSceneFlag = true;
		Card cd = btl_log.card;
		KotodamaCharaWork chara_work = cdModelView (btl_log.CardPlayerNo).activeChara;
		if (btl_log.ownerCosChange) {
			//BURST
			if (IsMyServe) {
				SetCameraMotion (1);
				AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_BURST);
			}else {
				SetCameraMotion (2);
				AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_BURST);
			}
		} else {
			if (IsMyServe)	AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_PLAY);
			else			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_PLAY);
		}
		yield return 0;
		//カード演出
		isSceneSkipStartTimming = true;
		while (AnimatorWaitCheck (CARD_PLAY_WAIT) && isCardPlaySkipFlag == false) yield return 0;
		ChainIconSet (btl_log);
		//BURST
		bool first_burst_fadeskip = false;
		if (btl_log.ownerCosChange) {
			btl2Fade.BurstStartOut ();
			KotodamaSound.PlaySE(KotodamaSound.SeList.BtlBurstChange);
			while (btl2Fade.IsCosChange == false && IsScenePlaySkip == false) yield return 0;
			// If the skip arrives during the burst fade-out, the fade is cut short and
			// first_burst_fadeskip is recorded, so the later BurstStopOut fade is not played.
			if (IsScenePlaySkip) {
				first_burst_fadeskip = true;
				btl2Fade.BurstStartOutSkip();
				yield return 0;
			}
			// For a finish without a burst, the player's panel switches to the finish scene here
			// and switches back after the card ends.
			if (btl_log.ownerFinishNotBurst)	uiStatusPlayer (btl_log.CardPlayerNo).FinishSceneChange (true);
			while (chara_work.SetCardBurst (cd, IsScenePlaySkip) == false) yield return 0;
			yield return 0;
			//BURST表示待ち
			while (chara_work.IsCardPlayActive) yield return 0;
			if (IsScenePlaySkip == false)	btl2Fade.BurstStartIn ();
		} else {
			//STANDBY\UD
			while (chara_work.SetCardNormal(cd, IsScenePlaySkip) == false) yield return 0;
			yield return 0;
		}
		if (IsScenePlaySkip == false) {
			//ボイスON:バトルボリューム 50% 5秒
			btl2Sound.FadeOutHalfBGM ();
			btl2Title.StartSerif (cd.Words);
			//wait voice start
			float non_play_wait = Time.time + 5.0f;
			while (chara_work.LipSyncIsActive == false) {
				if (non_play_wait < Time.time) {
					Debug.LogError( "Voice Not Play: wait 5 second over");
					break;
				}
				yield return 0;
			}
		}
		while (chara_work.LipSyncIsActive && IsScenePlaySkip == false) yield return 0;
		if (IsScenePlaySkip == false)	yield return new WaitForSeconds(Btl2Main.Wait.VoiceEnd_wait);
		//ボイスOFF:バトルボリューム 100%
		btl2Title.EndSerif ();
		btl2Sound.FadeInHalfBGM ();
		yield return 0;
		//BURST
		if (btl_log.ownerCosChange) {
			if (first_burst_fadeskip == false) {
				btl2Fade.BurstStopOut ();
				while (btl2Fade.IsCosChange == false) yield return 0;
			}
			SetCameraMotion (0);
			//SE停止
			KotodamaEffect.DeleteEffectObject (KotodamaEffect.MODEL_SCRIPT_EFFECT);
			btl2Effect.EffectBreak ();
		}
		chara_work.CardPlayEnd ();
		chara_work.StopExMotion ();
		//BURST終了
		if (btl_log.ownerFinishNotBurst) {
			uiStatusPlayer (btl_log.CardPlayerNo).FinishSceneChange (false);
			chara_work.EndBurst	();
			KotodamaSound.PlaySE( KotodamaSound.SeList.BtlBurstChange );
			yield return 0;
		}
		while (chara_work.IsCardEndActive) yield return 0;
		KotodamaSpringManager.IsActiveSystem = true;
		if (btl_log.ownerCosChange) {
			btl2Fade.BurstStopIn ();
			yield return new WaitForSeconds(0.2f);
		}
		//次ターンステータスセット
		if (IsMyServe)	AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_SELECT);
		else			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_SELECT);
		yield return 0;
		btl2Fade.FadeStop();
		KotodamaSpringBone.InitializeExtraForce = false;
		while (AnimatorWaitCheck (TAG_WAIT)) yield return 0;
		IsSceneFlag = false;
	}
	/// <summary>
	/// With eff_play_flag true (skip off), the trigger and play effects each wait for the effect to
	/// end or a skip, and statuses update afterwards. With false (skip on), statuses update first
	/// and only the status panels are stepped to play and then select. The skill title always waits
	/// for any judge scene to finish first.
	/// </summary>
	IEnumerator SceneUiDisp2(Btl2LogRally btl_log, bool eff_play_flag=true) {
		IsSceneUiFlag = true;
		//ステータスイベント処理反映（エフェクトを同時再生時は首の位置で計算するため、１カード内に複数再生するとクラッシュする）
		if (eff_play_flag == false)	btl_log.UpdateStatusSkill ();
		//EffectPreset
		btl2Effect.EffectStandBy();
		if (btl_log.skillActive) {
			//SRT_起動演出
			if (eff_play_flag) {
				btl2Effect.SkillTriggerEffect(btl_log);
				while (btl2Effect.IsActive && IsScenePlaySkip == false) yield return 0;
			}else {
				//スキップ設定
				if (IsMyServe)	AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_PLAY, true);
				else			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_PLAY, true);
			}
			//タイトル演出
			while (IsSceneJudgeFlag) yield return 0;
			btl2Title.StartSkill (btl_log.card.SkillName, btl_log.card.CardSkillInfo.EftTypeText (), !IsMyServe);
			yield return 0;
			while (btl2Title.IsActive && IsScenePlaySkip == false) yield return 0;
			if (IsScenePlaySkip)	btl2Title.SkillSkip();
		}
		//SRV_発動演出
		if (eff_play_flag) {
			btl2Effect.SkillPlayEffect(btl_log);
			while (btl2Effect.IsActive && IsScenePlaySkip == false) yield return 0;
		}else {
			//スキップ設定
			if (IsMyServe)	AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_USER_SELECT, true);
			else			AnimatorStepIntCtrl (Btl2UiRoot.STEP_INT_ENEMY_SELECT, true);
		}		
		//次ターンステータスセット
		if (eff_play_flag) {
			btl_log.UpdateStatusSkill ();
		}
		IsSceneUiFlag = false;
	}

	/// <summary>
	/// Chain icons use the rally's fieldParam reverse flag, the field colour follows the card
	/// attribute, and the chain title appears only for a chain above 0.
	/// </summary>
	void ChainIconSet(Btl2LogRally btl_log) {
		Card cd = btl_log.card;
		UpdateChainIcon (cd, btl_log.fieldParam.attrReverse);
		uiRootAnimCtrl.SetInteger (Btl2UiRoot.FieldColor_int, (int)cd.Attr);
		if (btl_log.nowChain > 0)	btl2Title.StartChain (btl_log.nowChain, !IsMyServe);
	}
	/// <summary>
	/// Rebuilds the icons from the last rally's fieldState; before any rally exists it does
	/// nothing.
	/// </summary>
	public void ChainIconSetFieldState() {
		Btl2LogRally btl_log = btl2Sys.LastRally;
		if (btl_log == null)	return;
		Card cd = btl_log.card;
		UpdateChainIcon (cd, btl_log.fieldState.IsAttrReverse);
	}
	/// <summary>
	/// chainIconList needs at least nine entries. Index 0 is always hidden. Indices 1 to 3 and 7
	/// show red, green, blue and almighty on a normal field, and 4 to 6 and 8 show the same
	/// attributes on a reversed field. At most one icon ends up active, and none for any other
	/// attribute.
	/// </summary>
	void UpdateChainIcon(Card cd, bool attrReverse) {
		chainIconList [0].SetActive (false);
		if (attrReverse == false) {
			chainIconList [1].SetActive (cd.Attr == CardBase.Attribute.Red);
			chainIconList [2].SetActive (cd.Attr == CardBase.Attribute.Green);
			chainIconList [3].SetActive (cd.Attr == CardBase.Attribute.Blue);
			chainIconList [4].SetActive(false);
			chainIconList [5].SetActive(false);
			chainIconList [6].SetActive(false);
			chainIconList [7].SetActive (cd.Attr == CardBase.Attribute.Almighty);
			chainIconList [8].SetActive(false);
		} else {
			chainIconList [1].SetActive(false);
			chainIconList [2].SetActive(false);
			chainIconList [3].SetActive(false);
			chainIconList [4].SetActive (cd.Attr == CardBase.Attribute.Red);
			chainIconList [5].SetActive (cd.Attr == CardBase.Attribute.Green);
			chainIconList [6].SetActive (cd.Attr == CardBase.Attribute.Blue);
			chainIconList [7].SetActive(false);
			chainIconList [8].SetActive (cd.Attr == CardBase.Attribute.Almighty);
		}
	}

	/// <summary>
	/// On Start, the judge always begins. The info scene is then queued unless skip mode is on,
	/// except before the first rally on the user's serve, when it is always shown. End only ends
	/// the judge.
	/// </summary>
	public void JudgeState(Btl2SystemJudge.JudgeState j_state) {
		if (j_state == Btl2SystemJudge.JudgeState.Start) {
			btl2Judge.StartJudge ();
			if (btl2Sys.LastRally == null && IsMyServe){
				//後述、StartJudge設定時の発声
			}else{
				if(SkipPlayOn)	return;
			}
			StartCoroutine (SceneJudgeInfoDispWait ());
		} else if (j_state == Btl2SystemJudge.JudgeState.End) {
			btl2Judge.EndJudge ();
		}
	}
	/// <summary>
	/// Waits for any running title while keeping IsSceneJudgeFlag2 set. A touch or a running scene
	/// skips the judge title, and one extra frame passes only if a title had to be waited out.
	/// </summary>
	IEnumerator SceneJudgeInfoDispWait() {
		bool title_play_wait = false;
		IsSceneJudgeFlag2 = true;
		while (btl2Title.IsActive) {
			title_play_wait = true;
			if (SingletonMonoBehaviour<Controller>.instance.TouchUp || IsSceneFlag)	btl2Title.JudgeTitleSkip();
			yield return 0;
		}
		IsSceneJudgeFlag2 = false;
		if (title_play_wait)	yield return 0;
		StartCoroutine (SceneJudgeInfoDisp ());
	}
	public void JudgeInfoDisp() {
		StartCoroutine (SceneJudgeInfoDisp ());
	}
	/// <summary>
	/// ViewClear stays true while the judge title plays. If the judge has an InfoTextId above 0,
	/// IsSceneJudgeFlag stays set until the tutorial window's close callback; otherwise it is
	/// cleared at once.
	/// </summary>
	IEnumerator SceneJudgeInfoDisp() {
		IsSceneJudgeFlag = true;
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, true);
		Debug.Log ("SceneJudgeInfoDisp:" + true);
		btl2Title.JudgeStart (btl2Sys.GetJudge().StartText(), btl2Sys.GetJudge().EffectText(), !IsMyServe);
		missionJudgeObj.SetActive (true);
		missionJudgeLabel.SetLabelText (btl2Sys.GetJudge().StartText());
		yield return 0;
		while (btl2Title.IsActive) {
			if (SingletonMonoBehaviour<Controller>.instance.NotNguiTouchUp || IsSceneFlag)	btl2Title.JudgeTitleSkip();
			yield return 0;
		}
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, false);
		Debug.Log ("SceneJudgeInfoDisp:" + false);
		if (btl2Sys.GetJudge().InfoTextId() > 0) {
			KotodamaCommon.uiTutorial.WindowOpen(btl2Sys.GetJudge().InfoTextId(), delegate ()
				{
					IsSceneJudgeFlag = false;
				});
		} else {
			IsSceneJudgeFlag = false;
		}
	}

	/// <summary>
	/// In skip mode, no clear title is shown.
	/// </summary>
	public void JudgeResult() {
		if (SkipPlayOn)	return;
		StartCoroutine (SceneJudgeResult ());
	}
	IEnumerator SceneJudgeResult() {
		IsSceneJudgeFlag = true;
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, true);
		Debug.Log ("SceneJudgeResult:"+true);
		btl2Title.JudgeClear (btl2Sys.GetJudge().ClearText(), btl2Sys.GetJudge().EffectText(), !IsMyServe);
		yield return 0;
		while (btl2Title.IsActive) {
			if (SingletonMonoBehaviour<Controller>.instance.NotNguiTouchUp || IsSceneFlag)	btl2Title.JudgeTitleSkip();
			yield return 0;
		}
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, false);
		Debug.Log ("SceneJudgeResult:"+false);
		IsSceneJudgeFlag = false;
	}
	/// <summary>
	/// Also shows nothing when the judge's failed text is empty.
	/// </summary>
	public void JudgeResultFaield() {
		if (SkipPlayOn) return;
		if (btl2Sys.GetJudge().FaieldText().CompareTo (string.Empty) != 0) {
			StartCoroutine (SceneJudgeResultFaield ());
		}
	}
	IEnumerator SceneJudgeResultFaield() {
		IsSceneJudgeFlag = true;
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, true);
		Debug.Log ("SceneJudgeResultFaield:"+true);
		btl2Title.JudgeClear (btl2Sys.GetJudge().FaieldText(), string.Empty, !IsMyServe);
		yield return 0;
		while (btl2Title.IsActive) {
			// Unlike the other judge scenes, only a touch that is not on an NGUI widget skips this
			// title; a running scene does not.
			if (SingletonMonoBehaviour<Controller>.instance.NotNguiTouchUp)	btl2Title.JudgeTitleSkip();
			yield return 0;
		}
		uiRootAnimCtrl.SetBoolNoCheck (Btl2UiRoot.ViewClear_bool, false);
		Debug.Log ("SceneJudgeResultFaield:"+false);
		IsSceneJudgeFlag = false;
	}
	/// <summary>
	/// In normal play, both views get the camera state step. In single mode the step is ignored:
	/// both views are set to single play, view1 facing left and view2 facing right.
	/// </summary>
	private void SetCameraMotion(int step) {
		if (Btl2Main.mAuditionSingle == false) {
			cdModelView1.CameraMotion (Btl2Camera.CameraState_int, step);
			cdModelView2.CameraMotion (Btl2Camera.CameraState_int, step);
		} else {
			cdModelView1.CameraMotion (Btl2Camera.SinglePlay_bool, true);
			cdModelView1.CameraMotion (Btl2Camera.RightView_bool, false);
			cdModelView2.CameraMotion (Btl2Camera.SinglePlay_bool, true);
			cdModelView2.CameraMotion (Btl2Camera.RightView_bool, true);
		}
	}
	/// <summary>
	/// Loads the background, then the models. Each model's callback sets its load flag and calls
	/// LoadingCheck, and the later one to finish continues the flow. In single mode no enemy model
	/// loads, so load2 is set as soon as the background is ready.
	/// </summary>
	private void SetCharactor() {
		if (Btl2Main.mAuditionSingle) {
			kotodamaBG.BGSetting (Btl2Main.mAudition.imgId, delegate() {
				kotodamaBG.FadeOutNoWait ();
				load2 = true;
				cdModelView1.EnterUser(delegate() {
					cdModelView1.CameraMotion (Btl2Camera.SinglePlay_bool, true);
					cdModelView1.CameraMotion (Btl2Camera.RightView_bool, false);
					load1 = true;
					LoadingCheck();
				});
			});
		} else {
			kotodamaBG.BGSetting (Btl2Main.mAudition.imgId, delegate() {
				kotodamaBG.FadeOutNoWait ();
				cdModelView1.EnterUser (delegate() {
					cdModelView1.CameraMotion (Btl2Camera.RightView_bool, false);
					load1 = true;
					LoadingCheck ();
				});
				cdModelView2.EnterEnemy (delegate() {
					cdModelView2.CameraMotion (Btl2Camera.RightView_bool, true);
					load2 = true;
					LoadingCheck ();
				});
			});
		}
	}
	/// <summary>
	/// Continues only once both flags are set. It then calls ResourceDressProtected on both
	/// characters and fades the background in, and the fade's callback starts the battle.
	/// </summary>
	private void LoadingCheck() {
		if (load1 == false)	return;
		if (load2 == false)	return;
		KotodamaCommon.myStatus.GetSeiyu ().ResourceDressProtected ();
		KotodamaCommon.enemyStatus.GetSeiyu ().ResourceDressProtected ();
		kotodamaBG.FadeIn (delegate() {
			Btl2Start ();
		});
	}

	/// <summary>
	/// These flags are never reset here, so loading runs to completion once per component.
	/// </summary>
	bool load1 = false;
	bool load2 = false;

}
