/*
 * Drives the league battle result screen. Init pulls the league result and audition data from the
 * battle hand-off, wires the buttons, merges the prize lists and primes the point counters. The
 * Step coroutine then moves the animator through the optional popup, the win or lose stamp, the
 * point count-up, rank-up and the reward window. Step waits for Init through isInit, and
 * BattleResultMain treats IsActive as the busy flag that blocks switching steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class BattleResultLeague : MonoBehaviour
{
	#region 定数
	private const string END_BOOL_NAME="End_bool";
	private const string SKIP_TRG="Skip_trg";
	private const string CLOSEBTN_TRG="CloseBtn_trg";
	private const string CALLSTATE_INT="CallState_int";
	private const string STAMP_TRG="Stamp_trg";
	private const string NEXTBTN_BOOL="NextBtn_bool";
	private const string BTN_TRUE_TRG="BtnTrue_trg";
	private const string RANKUP_TRG="RankUp_trg";
	private const string EVENT_BOOL="Event_bool";
	#endregion

	public GameObject uiRootObject;
	private m_Audition mAudition;
	private HttpRecvData_league_BattleEnd leagueEndResult;
	private BattleResultMain bResultMain;

	/// <summary>
	/// This is added at runtime in Init, so it is null until Init runs, and the animator calls
	/// below depend on that order.
	/// </summary>
	[HideInInspector]public AnimatorPlayController uiRootAnimCtrl;

	public GameObject logoYard;
	public UIButton endButton;
	public UIButton nextButton;
	public UiLabelTextId rankPointLabel;
	public UiLabelTextId totalPointLabel;
	public UiLabelTextId nextRankPointLabel=null;

	public RewardWindowController2 rewardCtrl2=null;
	public SystemWindowController ststemWindowCtrl;
	private bool isNextBtn;
	private bool tagItemOpen;
	private bool isInit;

	/// <summary>
	/// Step polls these state tags before setting the result and again before waiting on the point
	/// counters.
	/// </summary>
	private int TAG_COUNT=Animator.StringToHash("Count");
	private int TAG_WAIT=Animator.StringToHash("Wait");
	private IncrementSE incSE=new IncrementSE();

	private List<ShowPrize> showPrizeList=new List<ShowPrize>();
	private bool IsSystemWindow;

	#region activeプロパティ
	/// <summary>
	/// Not busy before Init, so an uninitialized screen never blocks the owner. After Init it is
	/// busy while the animator controller or the system popup is active.
	/// </summary>
	public bool IsActive{
		get{
			if (!isInit)return false;
			if (uiRootAnimCtrl.IsActive)return true;
			if (ststemWindowCtrl.IsActive)return true;
			return false;
		}
	}
	#endregion

	// Use this for initialization
	public void Init(BattleResultMain b_result_main) {
		//------------------------------------
		if(isInit)return;
		isInit=true;
		bResultMain=b_result_main;
		//------------------------------------
		if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
			//新シーンだったら必要なデータはSceneから
			mAudition=SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
			leagueEndResult=SingletonMonoBehaviour<GameMain>.instance.toBattle.leagueEndResult;
		}
		//------------------------------------
		Debug.Log ("Awake:GameObject");
		//パーツへの分割が終わっていないのでAddComponentで取得
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController> ();

		EventDelegate.Add (endButton.onClick, bResultMain.EndButtonClick);
		EventDelegate.Add (nextButton.onClick, NextButtonClick);

		// Prizes are appended in the order normal, event, then common. Null lists are skipped, so
		// showPrizeList may stay empty.
		PrizeListAddExtra (leagueEndResult.showPrize);
		PrizeListAddExtra (leagueEndResult.showPrizeEvent);
		PrizeListAddExtra (leagueEndResult.showPrizeCommon);

		// With no prizes, Step skips the Next button and reward window and fires the close trigger
		// straight away.
		tagItemOpen = showPrizeList.Count>0 ? true : false;

		{
			// The pre-battle total (u_leagueBefore) is the starting value and the post-battle
			// total (u_league) is the target, while the rank label counts their difference up from
			// zero. For example, 1200 before and 1350 after shows the rank label going from 0 to
			// 150 and the total label from 1200 to 1350.
			int nowLeagTotal=leagueEndResult.u_leagueBefore.pointTotal;
			int befLeagTotal=leagueEndResult.u_league.pointTotal;
			int v_rankPoint=befLeagTotal-nowLeagTotal;
			incSE.InitLabel(rankPointLabel,0);
			incSE.InitLabel(totalPointLabel,nowLeagTotal);
			incSE.SetTargetScore(rankPointLabel,v_rankPoint);
			incSE.SetTargetScore(totalPointLabel,befLeagTotal);
		}
		// When the result has no next-rank text, the label keeps whatever text it already has.
		if(leagueEndResult.nextRankString!=null){
			nextRankPointLabel.SetLabelText(leagueEndResult.nextRankString);
		}

		Debug.Log ("showPrizeList.count="+showPrizeList.Count);
	}

	//通常報酬リスト、イベント報酬リスト、リーダー報酬リストを結合する
	private void PrizeListAddExtra(List<ShowPrize>show_prize_list){
		if(show_prize_list==null){
			return;
		}
		showPrizeList.AddRange(show_prize_list);
	}

	void OnDestroy()
	{
		Debug.Log ("Destroy");

	}
	// Use this for initialization
	void Start () {
		// Step spins until isInit is set, so it also copes with Start running before Init.
		StartCoroutine(Step());
	}

	IEnumerator Step(){
		Controller ctrl=SingletonMonoBehaviour<Controller>.instance;
		while(!isInit){
			yield return 0;
		}

		//-----------------------
		if(leagueEndResult.popUpMsg!=null){
			// A popup appears only when the message list holds exactly three entries, passed as
			// the window's three arguments. The animator speed is zeroed while the window is open
			// and restored afterwards, freezing the result animation behind it, and the one-frame
			// yield comes before the window's IsActive is first polled.
			if(leagueEndResult.popUpMsg.Count==3){
				ststemWindowCtrl.SystemWindowOpen(leagueEndResult.popUpMsg[0],leagueEndResult.popUpMsg[1],leagueEndResult.popUpMsg[2]);
				float spd=uiRootAnimCtrl.speed;
				uiRootAnimCtrl.speed=0f;
				yield return 0;
				while(ststemWindowCtrl.IsActive){
					yield return 0;
				}
				uiRootAnimCtrl.speed=spd;
			}
		}
		//-----------------------
		while (!uiRootAnimCtrl.TagCheck(TAG_COUNT)) {
			yield return 0;
		}
		// Any result other than Win takes the second branch. CallState_int 1 goes with the win
		// voice and 2 with the other.
		if(leagueEndResult.result==KotodamaSetting.BattleResult.Win){
			uiRootAnimCtrl.SetInteger(CALLSTATE_INT,1);
			KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle026);
		}else{
			uiRootAnimCtrl.SetInteger(CALLSTATE_INT,2);
			KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.Battle027);
		}
		uiRootAnimCtrl.SetTrigger(STAMP_TRG);
		
		while (!uiRootAnimCtrl.TagCheck(TAG_WAIT)) {
			yield return 0;
		}
		
		// All three conditions must hold to keep waiting, so the loop ends as soon as either
		// counter stops updating or a touch is released.
		while(incSE.UpdateCheck(rankPointLabel)&&incSE.UpdateCheck(totalPointLabel)&&(!ctrl.TouchUp )){
			yield return 0;
		}
		// A larger rank value after the battle than before fires the rank-up trigger, while an
		// equal or smaller one fires nothing.
		if(leagueEndResult.u_league.rank>leagueEndResult.u_leagueBefore.rank){
			uiRootAnimCtrl.SetTrigger(RANKUP_TRG);
		}
		// On a touch, both counters are stopped and the coroutine moves on the next frame.
		// Otherwise it pauses half a second before continuing.
		if(ctrl.TouchUp){
			incSE.UpdateStop(rankPointLabel);
			incSE.UpdateStop(totalPointLabel);
			yield return 0;
		}else{
			yield return new WaitForSeconds(0.5f);
		}

		if(!tagItemOpen){
			uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
			//ボタンアクション
			yield break;
		}
		// NextBtn_bool stays set until NextButtonClick sets isNextBtn. The merged prize list then
		// goes to the reward window along with the system window controller, and the Next button
		// is cleared again.
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,true);
		while(!isNextBtn){
			yield return 0;
		}
		rewardCtrl2.Open();
		rewardCtrl2.SetPrizeList(showPrizeList,ststemWindowCtrl);
		uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,false);
	}
	
	// Update is called once per frame
	void Update () {

	}

	private void NextButtonClick()
	{
		isNextBtn=true;
	}

	/// <summary>
	/// BattleResultGameObject calls this right after Init. Clearing End_bool and setting the logo
	/// from mAudition starts the screen.
	/// </summary>
	public void ChangStep1() {
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, false);
		//ロゴ画像設定
		AuditionLogo.LogoSetting(logoYard,mAudition);
	}

	/// <summary>
	/// Setting End_bool asks the animator to finish, and BattleResultMain's Update does nothing
	/// while IsActive stays true.
	/// </summary>
	public void EndScene() {
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, true);
	}
}
