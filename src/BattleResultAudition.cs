/*
 * Drives the audition result screen. Init pulls the audition master and the end-of-audition
 * result, wires the two buttons, merges the fifteen prize lists into one and prepares the score
 * and chain count-ups. The Step coroutine started in Start waits for Init and then moves the
 * animator along: it optionally shows a three-part popup with the animation paused, stamps win or
 * loss with a voice, and lets the count-up run. It then either closes straight away or waits for
 * the Next button before handing the merged prizes to the reward window. IsActive reports false
 * until Init has run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class BattleResultAudition : MonoBehaviour
{
	#region 定数
	private const string END_BOOL_NAME="End_bool";
	private const string CLOSEBTN_TRG="CloseBtn_trg";
	private const string CALLSTATE_INT="CallState_int";
	private const string STAMP_TRG="Stamp_trg";
	private const string NEXTBTN_BOOL="NextBtn_bool";
	#endregion

	public GameObject uiRootObject;
	private m_Audition mAudition;
	private HttpRecvData_audition_End auditionEndResult;
	private BattleResultMain bResultMain;

	[HideInInspector]public AnimatorPlayController uiRootAnimCtrl;

	public GameObject logoYard;
	public UIButton endButton;
	public UIButton nextButton;
	public UiLabelTextId totalScoreLabel;
	public UiLabelTextId maxChainLabel;

	public RewardWindowController2 rewardCtrl2=null;
	public SystemWindowController ststemWindowCtrl;
	private bool isNextBtn;
	private bool tagItemOpen;
	private bool isInit;

	private int TAG_COUNT=Animator.StringToHash("Count");
	private int TAG_WAIT=Animator.StringToHash("Wait");
	private IncrementSE incSE=new IncrementSE();

	private List<ShowPrize> showPrizeList=new List<ShowPrize>();

	#region activeプロパティ
	/// <summary>
	/// True while either the result animator or the system popup is active; false before Init,
	/// since uiRootAnimCtrl does not exist until Init adds it.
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
		// Set before anything else, so a second Init call returns at once and never adds a second
		// AnimatorPlayController or duplicate click handlers.
		isInit=true;
		bResultMain=b_result_main;
		//------------------------------------
		if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
			//新シーンだったら必要なデータはSceneから
			mAudition=SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
			auditionEndResult=SingletonMonoBehaviour<GameMain>.instance.toBattle.auditionEndResult;
		}
		//------------------------------------
		Debug.Log ("Awake:GameObject");
		//パーツへの分割が終わっていないのでAddComponentで取得
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController> ();

		EventDelegate.Add (endButton.onClick, bResultMain.EndButtonClick);
		EventDelegate.Add (nextButton.onClick, NextButtonClick);

		// The order of these calls is the order prizes appear in the merged list: audition, guest,
		// score C to S, chain C to S, challenge C to S, then common; null lists add nothing.
		PrizeListAddExtra (auditionEndResult.showPrizeAudition);
		PrizeListAddExtra (auditionEndResult.showPrizeGuest);

		PrizeListAddExtra (auditionEndResult.showPrizeScoreC);
		PrizeListAddExtra (auditionEndResult.showPrizeScoreB);
		PrizeListAddExtra (auditionEndResult.showPrizeScoreA);
		PrizeListAddExtra (auditionEndResult.showPrizeScoreS);

		PrizeListAddExtra (auditionEndResult.showPrizeChainC);
		PrizeListAddExtra (auditionEndResult.showPrizeChainB);
		PrizeListAddExtra (auditionEndResult.showPrizeChainA);
		PrizeListAddExtra (auditionEndResult.showPrizeChainS);

		PrizeListAddExtra (auditionEndResult.showPrizeChallC);
		PrizeListAddExtra (auditionEndResult.showPrizeChallB);
		PrizeListAddExtra (auditionEndResult.showPrizeChallA);
		PrizeListAddExtra (auditionEndResult.showPrizeChallS);

		PrizeListAddExtra (auditionEndResult.showPrizeCommon);

		tagItemOpen = showPrizeList.Count>0 ? true : false;

		//スコアとチェインのカウントアップ
		incSE.InitLabel(totalScoreLabel,0);
		incSE.InitLabel(maxChainLabel,0);
		incSE.SetTargetScore(totalScoreLabel,auditionEndResult.totalScore);
		incSE.SetTargetScore(maxChainLabel,auditionEndResult.maxChain);

		Debug.Log ("showPrizeList.count="+showPrizeList.Count);
	}

	//オーディション報酬、ゲスト報酬、評価報酬、チャレンジ報酬、共通報酬リストを結合する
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
		StartCoroutine(Step());
	}

	IEnumerator Step(){
		Controller ctrl=SingletonMonoBehaviour<Controller>.instance;
		// Start can run before Init, so the coroutine polls each frame until Init has stored the
		// result data.
		while(!isInit){
			yield return 0;
		}

		//-----------------------
		if(auditionEndResult.popUpMsg!=null){
			// Only a message with exactly three entries opens the popup; the animator speed is
			// saved, held at zero while the popup stays active, then restored to the saved value.
			if(auditionEndResult.popUpMsg.Count==3){
				ststemWindowCtrl.SystemWindowOpen(auditionEndResult.popUpMsg[0],auditionEndResult.popUpMsg[1],auditionEndResult.popUpMsg[2]);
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
		// CallState_int 1 plays the win stamp and voice; any other result, not only a loss, takes
		// 2.
		if(auditionEndResult.result==KotodamaSetting.BattleResult.Win){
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

		// Loops while the count-up reports it is still running and no touch release has happened;
		// a release stops both labels at once, otherwise a half-second pause follows the natural
		// end.
		while(incSE.UpdateCheckAll()&&(!ctrl.TouchUp )){
			yield return 0;
		}
		if(ctrl.TouchUp){
			incSE.UpdateStop(totalScoreLabel);
			incSE.UpdateStop(maxChainLabel);
			yield return 0;
		}else{
			yield return new WaitForSeconds(0.5f);
		}

		// With no prizes the Next button is never shown and the screen goes straight to its close
		// trigger.
		if(!tagItemOpen){
			uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
			//ボタンアクション
			yield break;
		}
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,true);
		while(!isNextBtn){
			yield return 0;
		}
		rewardCtrl2.Open();
		rewardCtrl2.SetPrizeList(showPrizeList,ststemWindowCtrl);
		uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,false);
	}

	private void NextButtonClick()
	{
		isNextBtn=true;
	}

	public void ChangStep1() {
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, false);
		//ロゴ画像設定
		AuditionLogo.LogoSetting(logoYard,mAudition);
	}

	public void EndScene() {
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, true);
	}
}
