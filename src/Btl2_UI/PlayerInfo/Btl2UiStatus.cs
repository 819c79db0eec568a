/*
 * Draws one player's battle status panel from the Btl2SystemStatus that Init picks: name, cost,
 * remaining deck, round score, burst gauge, win stars, life icons and the hand of cards. After
 * Init, Update runs every frame. It moves each shown number toward its status value through a
 * ParamChange counter and fires up or down animator triggers when the target changes. Public
 * methods handle discrete events: RoundStart, CardYardSet or ReloadCard to refresh the hand,
 * WinIconUpdate and BurstSceneChangeCheck. On the user's side, pressing a card starts a drag, and
 * releasing it high enough plays it through Btl2Main.PlayCardSelect; enemy cards are shown face
 * down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brinotor;


/// --------------------------------------------------
/// バトル：ステータス描画
/// <summary>
public class Btl2UiStatus : MonoBehaviour
{
	/// <summary>
	/// Animator parameter names exposed as public statics; the score triggers reach scoreAnimCtrl
	/// through the ScoreEffect methods.
	/// </summary>
	public static string Step_int  = "Step_int";
	public static string ScoreState_int  = "ScoreState_int";

	public static string ScoreUp_trg  = "ScoreUp_trg";
	public static string ScoreDown_trg  = "ScoreDown_trg";
	public static string ScoreDrain_trg  = "ScoreDrain_trg";
	public static string DrainDamage_trg  = "DrainDamage_trg";
	//==================================================
	// Const宣言.
	//==================================================

	const string OPEN_BOOL = "Open_bool";
	
	const string DRAW01_TRG = "Draw01_trg";
	const string DRAW02_TRG = "Draw02_trg";
	const string DRAW03_TRG = "Draw03_trg";
	const string DRAW04_TRG = "Draw04_trg";
	const string DRAW05_TRG = "Draw05_trg";
	const string FINISH_BOOL = "Finish_bool";
	

	const string STATE_INT = "State_int";
	const string CHARGE_TRG = "Charge_trg";
	const string DOWN_TRG = "Down_trg";

	const string COSTUP_TRG = "CostUp_trg";
	const string COSTDOWN_TRG = "CostDown_trg";
	const string DECKUP_TRG = "DeckUp_trg";
	const string DECKDOWN_TRG = "DeckDown_trg";
	
	//==================================================
	// メンバ変数宣言.
	//==================================================
	
	// Scene.ui_audition_1_battle2に配置しているオブジェクト.
	
	public UiLabelTextId nameLabel;				// 名前ラベル
	public UiLabelTextId costLabel;				// コストラベル
	public UiLabelTextId deckLabel;				// デッキ残りラベル
	public UiLabelTextId scoreLabel;			// 総合特技ラベル.
	
	public UISprite burstGauge1;				// バーストゲージ1
	public UISprite burstGauge2;				// バーストゲージ2
	
	private Btl2Main btl2Main;
	private Btl2SystemStatus btl2Status;
	private OnselfCheck IsUser;
	
	public GameObject burstStageObj;			// バーストステージオブジェクト
	public AnimatorPlayController burstAnimCtrl;	// Animator制御
	
	public AnimatorPlayController costDeckAnimCtrl;	// コストデッキアニメCtrl

	public AnimatorPlayController cardDrawAnimCtrl;	// カードドローアニメCtrl
	
	public List<CardYard> cardYardList = new List<CardYard>();	// カードヤードリスト
	
	public List<GameObject> WinIconList = new List<GameObject>();	// 勝利星アイコンリスト

	public List<AnimatorPlayController> lifeIconList = new List<AnimatorPlayController> ();
	
	public AnimatorPlayController scoreAnimCtrl;	// スコアアニメコントローラー
	
	public Transform EffectTargetScore;		// 移動先特技
	public Transform EffectTargetCost;		// 移動先コスト
	
	//==================================================
	private int oldLife = 0;
	/// <summary>
	/// True from the start of SceneCardReload until one frame after the hand is reopened; IsActive
	/// reports it.
	/// </summary>
	private bool isCardReload = false;
	private bool isCardDraw = false;
	private bool isInit = false;
	/// <summary>
	/// Draw triggers indexed by hand slot in CardDrawWait: slot i uses DRAW_TRG[i], so only five
	/// slots have a trigger.
	/// </summary>
	private string[] DRAW_TRG = new string[]
	{
			DRAW01_TRG,
			DRAW02_TRG,
			DRAW03_TRG,
			DRAW04_TRG,
			DRAW05_TRG,
	};
	/// <summary>
	/// One entry per hand slot, rebuilt in slot order by CardYardSetting: the CheckCardPlay result,
	/// or null when the slot is empty or that result was null. CardPressed and IsCardSelect read it
	/// by slot index.
	/// </summary>
	private List<Btl2LogRally> cardLogTest = new List<Btl2LogRally>();	// 消耗コスト表示用
	
	private int TAG_CLOSE = Animator.StringToHash ("Close");
	
	/// <summary>
	/// Breakthrough icon state saved when a card is pressed and put back on that card when it is
	/// released.
	/// </summary>
	bool tuto_icon = false;
	//==================================================
	private Btl2GameObject btl2GameObject	{ get { return btl2Main.btl2Gobj; } }
	private Btl2UiTitle btl2Title	{ get { return btl2Main.btl2Title; } }
	private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
	private Btl2Sound btl2Sound { get { return btl2Main.btl2Sound; } }
	
	//==================================================
	
	private CardPlayControllCheck cardCtrl = new CardPlayControllCheck();
	
	//==================================================
	// スコア・コスト・デッキ・バーストゲージカウント制御
	private ParamChange costParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);
	private ParamChange deckParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);
	private ParamChange burstParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);
	private ParamChange scoreParam = new ParamChange(ParamChange.CalcMode.Timer, 1.0f, 0);
	//==================================================
	
	/// プレイヤー番号.
	[HideInInspector]
	public Btl2Player PlayerNo { get { return btl2Status.PlayerNo; } }
	
	/// バースト状態中取得.
	public bool IsBurst { get { return burstStageObj.activeSelf; }} 
	
	/// カードのリロード中かどうか.
	public bool IsActive { get { if(isCardReload){ btl2GameObject.debug_debuglog("isCardReload"); return true; } return false; } }
	
	//==================================================
	
	// Use this for initialization
	void Awake ()
	{
		// All life icons start hidden; Init later shows as many as the round's life count.
		foreach( AnimatorPlayController anim_ctrl in lifeIconList ){
			anim_ctrl.gameObject.SetActive(false); 
		}		
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing runs until Init has set btl2Main and btl2Status, which every step below reads.
		if( !isInit ){
			return;
		}
		
		BurstGaugeUpdate();
		
		CostLabelUpdate();
		DeckLabelUpdate();
		ScoreLabelUpdate();	// 総合特技計算

		TouchCardUpdate();
		
		LifeIconUpdate();
	}
	//==================================================
	// 外部から制御する関数群.
	//==================================================
	
	/// 外部からステータス構築をする.
	public void Init(Btl2Main btl2_main, OnselfCheck is_user)
	{
		if( isInit ){
			return;
		}
		
		IsUser = is_user;

		btl2Main = btl2_main;
		// The btl2Sys property reads btl2Main, so btl2Main must be assigned before this line.
		btl2Status = btl2Sys.OnselfStatus(IsUser);
		// ステータスの名前
		nameLabel.SetLabelText( btl2Status.playerStatus.GetSeiyu().Name );
		costLabel.SetLabelText("0");
		scoreLabel.SetLabelText("0");
		deckLabel.SetLabelText("0");
		
		//==================================================
		// バーストゲージ制御
		//==================================================
		burstGauge1.fillAmount = 0.0f;
		burstGauge2.fillAmount = 0.0f;

		btl2Sound.ScoreCounterSet( scoreParam );
		//==================================================
		// 勝利星アイコンを非表示にする
		//==================================================
		foreach ( GameObject go in WinIconList){
			go.SetActive( false );
		}
		//==================================================
		// ライフアイコンをライフ数だけ表示する
		//==================================================
		int reloop_life = Btl2Main.mAuditionRoundLifeParam;
		// Example: with mAuditionRoundLifeParam 3 and five icons, the first three are shown, the
		// last two are hidden, and oldLife starts at 3.
		oldLife = reloop_life;
		foreach ( AnimatorPlayController anim_ctrl in lifeIconList)
		{
			if(reloop_life > 0){
				reloop_life--;
				anim_ctrl.gameObject.SetActive(true); 
			}else{
				anim_ctrl.gameObject.SetActive(false); 
			}
		}		
		
		// CardYardInit passes first_flag true, so the opening hand is laid out without draw
		// animations.
		CardYardInit();
		
		isInit = true;
	}
	
	public void SetStepInt (int param)
	{
		scoreAnimCtrl.SetInteger (Btl2UiRoot.Step_int, param);
	}
	
	public void ScoreEffectUp ()
	{
		scoreAnimCtrl.SetTriggerNoCheck (ScoreUp_trg);
	}
	public void ScoreEffectDowm ()
	{
		scoreAnimCtrl.SetTriggerNoCheck (ScoreDown_trg);
	}
	public void ScoreEffectDrain ()
	{
		scoreAnimCtrl.SetTriggerNoCheck (ScoreDrain_trg);
	}
	public void ScoreEffectDrainDamage ()
	{
		scoreAnimCtrl.SetTriggerNoCheck (DrainDamage_trg);
	}
	
	
	/// ラウンド開始時演出処理
	public void RoundStart()
	{
		cardDrawAnimCtrl.SetBool(OPEN_BOOL, true);
		NotSelCardDispReset();
	}
	/// 勝利星表示制御
	public void WinIconUpdate()
	{
		// 勝利星アイコンの制御
		int addNum = btl2Status.WinRound;
		// Shows the first WinRound icons in list order and hides none, so icons shown earlier
		// stay; with WinRound 2 the first two become active.
		foreach ( GameObject go in WinIconList){
			if( addNum > 0 ){
				go.SetActive( true );
				addNum--;
			}
		}
	}	
	
	/// カードリロード処理
	public void ReloadCard()
	{
		StartCoroutine(SceneCardReload());
	}

	/// カードリロード演出中
	private IEnumerator SceneCardReload()
	{
		isCardReload = true;
		cardDrawAnimCtrl.SetBool(OPEN_BOOL, false);
		// TransitionOutを待つ.
		yield return 0;
		while(!cardDrawAnimCtrl.TagCheck(TAG_CLOSE)){
			yield return 0;
		}
		
		// ここでリロード
		CardYardInit();
		
		// Idle.
		cardDrawAnimCtrl.SetBool(OPEN_BOOL, true);
		
		// Waits one more frame after reopening before IsActive stops reporting the reload.
		yield return 0;
		isCardReload = false;
	}

	/// カードが一つでも選択状態かどうか.
	public bool IsCardSelect
	{
		get{
			// Returns false when PlayLimitNum is zero or less; otherwise returns true if any slot
			// holds a non-null CheckCardPlay result.
			if(btl2Status.PlayLimitNum <= 0){
				return false;
			}
			foreach(Btl2LogRally log in cardLogTest){
				if(log != null){
					return true;
				}
			}
			return false;
		}
	}
	
	/// カード欄の初期化.
	public void CardYardInit()
	{
		// 初期化処理(このタイミングでのみ,result結果があてにならないので.)
		CardYardSetting(true);
	}
	
	/// カード欄のセット.
	public void CardYardSet()
	{
		// The drop flag is consumed here, so one HandCardDrop request gives one animated reload;
		// otherwise the yard is updated in place.
		if( btl2Status.HandCardDrop ){
			// 手札落としセット.
			btl2Status.HandCardDrop = false;
			ReloadCard();
		}else{
			// 手札をセットする.
			CardYardSetting(false);
		}
	}
	
	/// カード欄のセット処理
	private void CardYardSetting(bool first_flag)
	{
		// Finish_bool is cleared first; CardDrawWait sets it again if a FinishRare card is drawn
		// in this pass.
		cardDrawAnimCtrl.SetBoolNoCheck(FINISH_BOOL, false);
		
		// Refilled with one entry per slot, nulls included, so cardLogTest[i] lines up with
		// cardYardList[i].
		cardLogTest.Clear();	// 消耗コスト表示用クリア
	
		for( int i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++ ){
			Card card = btl2Status.GetHandCard(i);
			if (card == null) {
				// カードなし
				cardLogTest.Add( null );
				cardYardList[i].gameObject.SetActive(false);
				continue;
			}
			
			Btl2LogRally op = btl2Sys.CheckCardPlay(PlayerNo, i);
			cardLogTest.Add( op );
			
			// カード欄のセット処理
			CardYard cardYard = cardYardList[i];
			// 開幕演出中や、既に表示しているカードに対しては演出しない.
			if(!first_flag && !cardYard.YardIconGetCardImage()){
				// カードアニメ演出中はIsCardReload=trueを返す.
				StartCoroutine(CardDrawWait(card, i));
			}
			cardYard.gameObject.SetActive(true);
			// 画像書き換え
			cardYard.InitBattle(card, CardPressed);
			if(IsUser == OnselfCheck.My){
				cardYard.YardIconSet(CardYard.YardList.Breakthrough, false);
				if(op !=  null){
					// For a user card with a play result: shows its added and base scores, shows
					// the chain icon only when the result is Win, clears the not-selectable and
					// cost-shortage marks, and shows Breakthrough when both judge-limitation
					// checks pass.
					cardYard.cardPrefab2.AddScore(op.ResultAddScore(), op.ResultBaseAddScore());
					if(op.result == AttrResult.Win){
						cardYard.cardPrefab2.DispChainIcon(true);
					}else{
						cardYard.cardPrefab2.DispChainIcon(false);
					}
					cardYard.YardSetNotSel( false );
					cardYard.YardSetCostShortage( false );
					//チャレンジ中に無制限で確定演出をだすと問題あり（現在は打ち合わせで回避)
					if(btl2Sys.CheckJudgeLimitationControll() && btl2Sys.CheckJudgeCardLimitation(i)){
						cardYard.YardIconSet(CardYard.YardList.Breakthrough, true);
					}

				}else{
					// 表示上の仕様で、op が null ならコストリンク無しで加算値表示がされる
					cardYard.cardPrefab2.AddScore(0, 0);	// 加算無
					// A card without a play result is marked not selectable, and also cost-short
					// when its Cost is above NowCost, for example cost 4 with 3 available.
					cardYard.YardSetNotSel( true );
					if(cardYard.card.Cost > btl2Status.NowCost){
						cardYard.YardSetCostShortage( true );
					}
				}
			}
			if(IsUser == OnselfCheck.Enemy){
				// Enemy cards are turned and shown face down, but still show their score when they
				// have a play result.
				cardYard.cardPrefab2.Set180Rotate();
				cardYard.cardPrefab2.Back();	// 敵は裏面をだし
				if(op !=  null){
					cardYard.cardPrefab2.AddScore(op.ResultAddScore(), op.ResultBaseAddScore());	// 担当されているロールの加算値を見ることができるように.
				}
			}
		}
	}
	
	/// カードのアニメ演出より後に他をセットするための処理
	private IEnumerator CardDrawWait(Card cd, int idx)
	{
		isCardDraw = true;	// アニメ終了までカード触らせない
		// 運命カードは特殊演出
		if(cd.Rare == CardBase.Rarity.FinishRare){
			Debug.Log("CardDrawWait:Card.Rarity.FinishRare");
			// 運命カード表示
			cardDrawAnimCtrl.SetBoolNoCheck(FINISH_BOOL, true);
			
			// カード演出のSEボタン音追加
			if(IsUser == OnselfCheck.My){
				KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Battle024);	// この運命を!
			}else{
				KotodamaSound.PlaySE(KotodamaSound.SeList.BtlFinishDraw);
			}
			
		}else{
			KotodamaSound.PlaySE(KotodamaSound.SeList.BtlCardDraw);
		}
		
		// アニメのセット
		cardDrawAnimCtrl.SetTrigger(DRAW_TRG[idx]);
		yield return new WaitForSeconds( Btl2Main.Wait.CardDraw_wait );
		isCardDraw = false;
	}
	
	/// 選択中カードを視覚的に非表示に戻す.
	/// カードセット時の処理で、選択中カード以外対象.
	public void NotSelCardDispReset()
	{
		// Only active yards are reset; each ends with the chain, cost-shortage and Breakthrough
		// marks off and the not-selectable mark on.
		foreach(CardYard cardYard in cardYardList){
			if(!cardYard.gameObject.activeSelf){
				continue;
			}
			// 演出初期化.
			cardYard.cardPrefab2.DispChainIcon(false);
			cardYard.YardSetCostShortage( false );
			cardYard.YardSetNotSel( true );
			
			cardYard.YardIconSet(CardYard.YardList.Breakthrough, false);
		}
	}
	
	/// カードを選択したら、アニメーション制御.
	public void CardPressed( CardYard cd_yard, bool flag )
	{
		// flag true is a press and false is a release; both are ignored unless it is this player's
		// serve, this panel is the user's side and the slot shows a card.
		if( btl2Sys.ServePlayer != PlayerNo ){
			return;
		}
		
		if( IsUser == OnselfCheck.Enemy ){
			return;
		}

		// カードが描画されていないなら無効.
		if( !cd_yard.YardIconGetCardImage() ){
			return;
		}

		// 既に怪し中のカードに対して、選択操作を行うと無効.
		if(cardCtrl.IsActive){
			// While a drag is in progress a new press is ignored, but a release still gets through
			// so the drag can end.
			if(flag){
				return;
			}
		
			
		}
		
		// モーダル中は選択不可.
		if( btl2GameObject.IsActive ){
			return;
		}
		
		
		int play_num = cardYardList.IndexOf(cd_yard);
		// カード情報表示.
		btl2GameObject.HandCardInfo( cd_yard, flag, cardLogTest[play_num] );
		
		// A yard already in selected state stops here, after the info display, and is neither
		// dragged nor played.
		if( cd_yard.YardGetSelect() ){
			return;
		}
		
		// 選択してあるカードは決定マークを消して移動.
		if(flag){
			// The Breakthrough mark is hidden while the card is held and restored from tuto_icon
			// on release.
			tuto_icon = cd_yard.YardIconGetFlag(CardYard.YardList.Breakthrough);
			cd_yard.YardIconSet(CardYard.YardList.Breakthrough, false);
		}else{
			cd_yard.YardIconSet(CardYard.YardList.Breakthrough, tuto_icon);
		}
		
		if(flag){
			// 移動可能
			cardCtrl.Start(cd_yard);
		}else{
			// 再生
			if( cardCtrl.Check() ){
				btl2Main.PlayCardSelect( PlayerNo, play_num );
			}
			cardCtrl.End();
		}
	}
	
	/// カード移動中クラス
	private class CardPlayControllCheck
	{
		/// <summary>
		/// World-space y a released card must reach to count as played; Update caps the card at
		/// -0.55, so the accepting band is -0.7 to -0.55.
		/// </summary>
		private const float SELECT_MOVE_LIMIT_Y3 = -0.7f;
		
		private CardYard cdYard;
		private GameObject touchObj;
		private Vector3 objInitPos;
		private Camera worldCam;
	

		/// <summary>
		/// A drag is in progress from Start until End clears cdYard.
		/// </summary>
		public bool IsActive { get { return (cdYard != null); } }
		private Controller ctrl { get { return Controller.instance; } }	
		private Vector3 worldCamPos { get { return worldCam.ScreenToWorldPoint(ctrl.TouchPosition); } }

		public void Start(CardYard cd_yard)
		{
			Debug.Log("CardPlayControllCheck:Start");
			// The camera is looked up once from the first pressed card's layer and reused for
			// later drags.
			if(worldCam == null){
				worldCam = NGUITools.FindCameraForLayer(cd_yard.gameObject.layer);
			}
			
			touchObj = cd_yard.gameObject;
			cdYard = cd_yard;
			// The local position is stored so End can put the card back in its slot.
			objInitPos = touchObj.transform.localPosition;
			
			cdYard.cardPrefab2.HoverDepth();
			cdYard.trfPosition = touchObj.transform.position;
		}
		
		public void End()
		{
			Debug.Log("CardPlayControllCheck:End");
			if(touchObj != null){
				touchObj.transform.localPosition = objInitPos;
			}
			if(cdYard != null){
				cdYard.cardPrefab2.NoneDepth();
			}
			touchObj = null;
			cdYard = null;
		}
		
		public void Update()
		{
			if(touchObj == null){
				return;
			}
			
			// タッチ位置にカードをもってきて、限界まで移動させる.
			Vector3 update = worldCamPos;
			// The card follows the touch but never goes above y -0.55; dragging to y 0.2 leaves it
			// at -0.55.
			if(update.y > -0.55f){
				update.y = -0.55f;
			}
			touchObj.transform.position = update;
		}
		
		public bool Check()
		{
			if(touchObj == null){
				return false;
			}
			// The release position is copied to trfPosition before CardSelectUp reads it.
			cdYard.trfPosition = touchObj.transform.position;
			
			// true = カード使用.
			return CardSelectUp();
		}
		
		private bool CardSelectUp()
		{
			// Example: a card released at y -0.6 is played; one released at -0.8 is not.
			if(cdYard.trfPosition.y >= SELECT_MOVE_LIMIT_Y3){
				return true;
			}
			return false;
		}
	}
	
	//==================================================
	// 演出の準備
	//==================================================
	
	/// バーストチェンジ処理
	public void BurstSceneChangeCheck()
	{
		// バーストが変更された場合かどうかチェック.
		if(btl2Status.BurstChangeFlag){
			// Acts only when the status flags a burst change. Burst turns on when BurstMaxFlag is
			// set and the stage is not shown yet, and turns off when the flag is clear and the
			// stage is shown.
			if(btl2Status.BurstMaxFlag && !IsBurst){
				// バーストオンオブジェクトセット
				burstStageObj.SetActive(true);
				burstAnimCtrl.SetInteger(STATE_INT, 1);
				btl2Title.StartTitle(Btl2UiTitle.KindParam.Burst, IsUser == OnselfCheck.Enemy);
				if( IsUser == OnselfCheck.My){
					KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Battle023);	// バーストを狙え!
				}
			}
			else if(!btl2Status.BurstMaxFlag && IsBurst){
				// バーストオフオブジェクトセット
				burstAnimCtrl.SetInteger(STATE_INT, 0);
				burstStageObj.SetActive(false);
				// 終了通知
				btl2GameObject.BurstEnd(PlayerNo);
			}
		}
	}
	
	public void FinishSceneChange(bool flag)
	{
		// This also changes IsBurst, which reads this object's active state.
		burstStageObj.SetActive(flag);
	}

	/// バーストゲージの方向制御
	void BurstGaugeUpdate()
	{
		// Compares against the previous target before UpdateParam replaces it, so a rise fires
		// Charge and a drop fires Down.
		if(btl2Status.BurstGauge > burstParam.TgtParamI){
			burstAnimCtrl.SetTriggerNoCheck(CHARGE_TRG);
		}else if(btl2Status.BurstGauge < burstParam.TgtParamI){
			burstAnimCtrl.SetTriggerNoCheck(DOWN_TRG);
		}
		
		if(burstParam.NowParamI == btl2Status.BurstGauge){
			return;
		}

		burstParam.UpdateParam( btl2Status.BurstGauge );
		
		// The float casts avoid integer division: NowParamI 30 with burstGaugeMax 100 gives 0.3,
		// not 0. Both gauge sprites get the same fill.
		float ratio = (float)burstParam.NowParamI / (float)KotodamaDataManager.m_general.burstGaugeMax;
		burstGauge1.fillAmount = ratio;
		burstGauge2.fillAmount = ratio;
	}
	
	//==================================================
	// コスト・デッキ・スコアラベル表示
	//==================================================
	private void LabelUpdate( UiLabelTextId label, int param  )
	{
		label.SetLabelText( param.ToString() );
	}
	
	private void CostLabelUpdate()
	{
		// コストカウント制御
		if( costParam.TgtParamI != btl2Status.NowCost ){
			// 方向制御
			if(btl2Status.NowCost > costParam.TgtParamI){
				costDeckAnimCtrl.SetTriggerNoCheck(COSTUP_TRG);
				KotodamaSound.PlaySE(KotodamaSound.SeList.BtlCostRecovery);
			
			}else if(btl2Status.NowCost < costParam.TgtParamI){
				costDeckAnimCtrl.SetTriggerNoCheck(COSTDOWN_TRG);
			}

			costParam.UpdateParam( btl2Status.NowCost );
			LabelUpdate( costLabel, costParam.NowParamI );
		//コストカウント最後まで行ってなかったら最後まで持っていく.
		}else if( costParam.IsActive ){
			costParam.UpdateParam();
			LabelUpdate( costLabel, costParam.NowParamI );
		}
	}
	
	private void DeckLabelUpdate()
	{
		// デッキ残りカウント制御.
		if( deckParam.TgtParamI != btl2Status.PlayLimitNum ){
			// 方向制御
			if(btl2Status.PlayLimitNum > deckParam.TgtParamI){
				costDeckAnimCtrl.SetTriggerNoCheck(DECKUP_TRG);
			}else if(btl2Status.PlayLimitNum < deckParam.TgtParamI){
				costDeckAnimCtrl.SetTriggerNoCheck(DECKDOWN_TRG);
			}

			deckParam.UpdateParam( btl2Status.PlayLimitNum );
			LabelUpdate( deckLabel, deckParam.NowParamI );
		//デッキ残りカウント最後まで行ってなかったら最後まで持っていく.
		}else if( deckParam.IsActive ){
			deckParam.UpdateParam();
			LabelUpdate( deckLabel, deckParam.NowParamI );
		}
	}
	/// <summary>
	/// The shown score and the target it is counting toward; they differ while the count is
	/// running.
	/// </summary>
	public int GetDispScore { get {return scoreParam.NowParamI; } }
	public int GetDispTarget { get {return scoreParam.TgtParamI; } }
	private void ScoreLabelUpdate()
	{
		//スコアカウント制御.
		if( scoreParam.TgtParamI != btl2Status.RoundScore ){
			// Only a rise plays the score-up effect; a drop counts down with no effect.
			if(btl2Status.RoundScore > scoreParam.TgtParamI){
				ScoreEffectUp();
			}
			scoreParam.UpdateParam( btl2Status.RoundScore );
			LabelUpdate( scoreLabel, scoreParam.NowParamI );
		//スコアカウント最後まで行ってなかったら最後まで持っていく.
		}else if( scoreParam.IsActive ){
			scoreParam.UpdateParam();
			LabelUpdate( scoreLabel, scoreParam.NowParamI );
		}
	}

	/// ライフの個数による表示変更処理
	private void LifeIconUpdate()
	{
		// Runs only when RoundLife differs from the count the icons last reflected.
		if(oldLife == btl2Status.RoundLife){
			return;
		}
		
		// Loops over mAuditionRoundLifeParam icons, so lifeIconList must hold at least that many.
		int reloop = Btl2Main.mAuditionRoundLifeParam;
		float wait_lifes = 0f;
		
		Debug.Log("LifeIconUpdate:btl2Status.RoundLife=" + btl2Status.RoundLife + "/oldLife=" + oldLife);
		// A rise is scanned from the lowest index and a fall from the highest. With five icons,
		// going from 5 to 3 switches index 4 off at 0 s and index 3 at 0.2 s; going from 2 to 4
		// lights index 2 at 0 s and index 3 at 0.2 s.
		if(btl2Status.RoundLife > oldLife)
		{
			// 4→5ならfor文の順番(添字最若→最大)で表示の切り替えチェックする.
			for(int i = 0; i < reloop; i++){
				wait_lifes = checkIconChange(i, wait_lifes);
			}
		}else{
			// 5→4ならfor文の逆順(添字最大→最若)で表示の切り替えチェックする.
			for(int i = reloop - 1; i >= 0; i--){
				wait_lifes = checkIconChange(i, wait_lifes);
			}
		}
		oldLife = btl2Status.RoundLife;
	}
	
	/// LifeIconの表示切替チェック処理
	private float checkIconChange(int i, float wait_lifes)
	{
		Debug.Log("checkIconChange:wait.i=" + i + "/wait_lifes=" + wait_lifes);
		// Index i should be lit when i is below RoundLife. Only icons whose LifeOn_bool disagrees
		// are switched, and each switch adds 0.2 s, so unchanged icons add no delay.
		if(i <= (btl2Status.RoundLife - 1))
		{
			if(!lifeIconList[i].GetBool("LifeOn_bool"))
			{
				StartCoroutine(LifeIconSet( wait_lifes, lifeIconList[i], true ));
				wait_lifes += 0.2f;
				Debug.Log("checkIconChange:true");
			}
		}
		else if(lifeIconList[i].GetBool("LifeOn_bool"))
		{
			StartCoroutine(LifeIconSet( wait_lifes, lifeIconList[i] , false ));
			wait_lifes += 0.2f;
			Debug.Log("checkIconChange:false");
		}		
		return wait_lifes;
	}
	
	/// LifeIconの表示切替処理
	private IEnumerator LifeIconSet(float wait, AnimatorPlayController anim_ctrl, bool flag)
	{
		Debug.Log("LifeIconSet:wait.RoundLife=" + wait + "/flag=" + flag);
		 // Waits the staggered delay before setting LifeOn_bool.
		 yield return new WaitForSeconds(wait);
		anim_ctrl.SetBoolNoCheck("LifeOn_bool", flag);
	}	
	
	//==================================================
	// カードタッチアップデート.
	//==================================================
	private void TouchCardUpdate()
	{
		// Moves the held card with the touch each frame; does nothing while no drag is in
		// progress.
		cardCtrl.Update();
	}
}
