/*
 * Runs the audition battle's option window in two modes: OptionOpen shows the current round and
 * total scores at once, while RoundResultOpen plays the end-of-round result, lighting win stars
 * and counting the scores up. InitOption must run first, and until then Update does nothing. After
 * that, Update sets up the information panel once, advances the window state each frame and, while
 * the window is not in the Close state, drives the result animation. Close resets both score
 * counters to the final values.
 */
using UnityEngine;
using Brinotor;

/// --------------------------------------------------
/// オーディション バトル：オプション画面
/// <summary>
public class Btl2UiOptionWindow : WindowController
{
	/// <summary>
	/// Animator parameter names; the two Win bools mark one or two round wins during the result
	/// view.
	/// </summary>
	const string AUTO_OPEN_BOOL = "AutoOpen_bool";
	const string WIN01_BOOL = "Win01_bool";
	const string WIN02_BOOL = "Win02_bool";
	
	//==================================================
	
	private Btl2Main btl2Main;
	
	public UIButton helpBtn;					// ヘルプボタン
	public UIButton giveupBtn;					// 諦めるボタン

	public KotodamaWebViewer webViewer;			// WebView
	
	// Scene.ui_audition_1_btl2に配置しているオブジェクト.
	public AuditionInfomation auditionInfo;		// SeiyuInfo
	public UiLabelTextId roundScoreLabel;		// ラウンド中スコアラベル
	public UiLabelTextId totalScoreLabel;		// 累計スコアラベル
	
	//==================================================
	private bool countUpStart;
	/// <summary>
	/// During the result view this counts the shown round score from 0 up to RoundScore; the total
	/// counter only starts once this one is no longer active.
	/// </summary>
	private ParamChange roundScoreParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);	// ラウンド中スコアカウント制御
	private ParamChange totalScoreParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);	// 累計スコアカウント制御
	/// <summary>
	/// True for the option view, where scores are shown at once; false for the round-result view,
	/// where RoundResultUpdate animates stars and scores.
	/// </summary>
	public bool IsOptionMode = false;	// オプションモード中かどうか.
	private bool isInitOprion = false;
	private bool isWindowSet = false;
	
	/// <summary>
	/// Hashes of animator state tags; RoundResultUpdate polls them to know when the star and
	/// count-up parts of the result animation are reached.
	/// </summary>
	private int TAG_STAR = Animator.StringToHash ("Star");
	private int TAG_COUNT = Animator.StringToHash ("CountUp");
	//==================================================
	
	private Btl2GameObject btl2Gobj	{ get { return btl2Main.btl2Gobj; } }
	private Btl2SystemStatus btl2Status	{ get { return btl2Main.btl2Sys.UserStatus; } }
	private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
	private Btl2Sound btl2Sound { get { return btl2Main.btl2Sound; } }
	
	//==================================================
	
	/// 外部からの初期化処理.
	public void InitOption(Btl2Main btl2_main)
	{
		// Runs once, so a second call keeps the first Btl2Main and does not register the button
		// handlers twice.
		if( isInitOprion ){
			return;
		}
		isInitOprion = true;
		
		btl2Main = btl2_main;
		
		// ヘルプボタンイベント登録
		EventDelegate.Add(helpBtn.onClick, WebViewHelpOpen);

		// ギブアップボタンイベント登録
		EventDelegate.Add(giveupBtn.onClick, btl2Main.AuditionGiveUp);
		// シングルオーディションならば押下禁止.
		if( Btl2Main.mAuditionSingle ){
			giveupBtn.isEnabled = false;
		}
		
		// Both counters are handed to btl2Sound only after btl2Main is assigned, because the
		// btl2Sound property reads it.
		btl2Sound.ScoreCounterSet(roundScoreParam);
		btl2Sound.ScoreCounterSet(totalScoreParam);
		
		// 対戦勝利数初期化.
		SetIntegerNoCheck( Btl2UiRoot.BattleCount_int, btl2Sys.BattleClearRound() );
	}
	
	private void WindowSet()
	{
		if( isWindowSet ){
			return;
		}
		isWindowSet = true;
		
		// インフォメーション表示制御.
		auditionInfo.SetInfomationBattleOption();
	}
	
	void Update ()
	{
		if( !isInitOprion ){
			return;
		}
		
		// Runs on the first Update after InitOption and only once, guarded by its own flag.
		WindowSet();
		
		UpdateWindowController();

	    	// In the Close state result handling is skipped, so stars and count-ups only advance
	    	// while the window is in any other state.
	    	if (windowState == WindowState.Close)
		{
			return;
		}
		
	    	// ラウンド終了処理

		RoundResultUpdate();
		
	}
	
	private void LabelUpdate( UiLabelTextId label, int param  )
	{
		label.SetLabelText( param.ToString() );
	}

	//==================================================
	// publicな関数
	//==================================================
	public void OptionOpen()
	{
		Debug.Log("OptionOpen");
		IsOptionMode = true;
		Open();
		
		btl2Gobj.uiRootAnimCtrl.SetBoolNoCheck("PopWindowClose_bool", true);
		LabelUpdate( roundScoreLabel, btl2Status.RoundScore );
		LabelUpdate( totalScoreLabel, btl2Status.TotalScore );
	}
	
	// RoundResult表示
	public void RoundResultOpen()
	{
		IsOptionMode = false;
		btl2Gobj.uiRootAnimCtrl.SetBoolNoCheck("PopWindowClose_bool", true);
		
		// Opens by setting the auto-open bool and window state directly instead of calling Open,
		// and plays OpenSE itself.
		SetBool(AUTO_OPEN_BOOL, true);
		windowState = WindowState.OpenPlay;
		KotodamaSound.PlaySE( OpenSE );
		
		
		// スロット増減処理(カウントアップ)
		countUpStart = false;
		// The count-up starts from the score before this round: with TotalScore 500 and RoundScore
		// 120, the round label starts at 0 and the total at 380, then they count to 120 and 500.
		roundScoreParam.ResetTarget( 0 );
		totalScoreParam.ResetTarget( btl2Status.TotalScore - btl2Status.RoundScore );
		
		LabelUpdate( roundScoreLabel, 0 );
		LabelUpdate( totalScoreLabel, btl2Status.TotalScore - btl2Status.RoundScore );
	}
	
	public override void Close()
	{
		base.Close();
		
		SetBool(AUTO_OPEN_BOOL, false);
		btl2Gobj.uiRootAnimCtrl.SetBoolNoCheck("PopWindowClose_bool", false);
		// Both counters are reset to the current scores, so a count-up stopped by closing ends on
		// the final values.
		roundScoreParam.ResetTarget(btl2Status.RoundScore);
		totalScoreParam.ResetTarget(btl2Status.TotalScore);
	}
	
	//==================================================
	// privateな関数
	//==================================================
	private void RoundResultUpdate()
	{
		// In option mode OptionOpen has already written the scores, so nothing is animated.
		if( IsOptionMode ){
			return;
		}
		
		// 勝利星処理
		if( TagCheck(TAG_STAR) ){
			// A WinRound other than 1 or 2 sets no star bool.
			if( btl2Status.WinRound == 1 ){
				SetBoolNoCheck(WIN01_BOOL, true);
			}else
			if( btl2Status.WinRound == 2 ){
				SetBoolNoCheck(WIN02_BOOL, true);
			}
		}

		// スコアカウント処理
		if( TagCheck(TAG_COUNT) ){
			// The tag only has to be seen once; countUpStart keeps the counting going on later
			// frames until RoundResultOpen clears it.
			countUpStart = true;
		}
		if( countUpStart ){
			roundScoreParam.UpdateParam( btl2Status.RoundScore );
			LabelUpdate( roundScoreLabel, roundScoreParam.NowParamI );
			// The total counts only after the round counter finishes, so the two numbers run one
			// after the other.
			if( !roundScoreParam.IsActive ){
				totalScoreParam.UpdateParam( btl2Status.TotalScore );
				LabelUpdate( totalScoreLabel, totalScoreParam.NowParamI );
			}
		}
	}
	
	//==================================================
	// UIボタンイベント
	//==================================================
	private void WebViewHelpOpen()
	{
		webViewer.OpenWindow(m_BrowserUrl.Id.Help);
	}

}
