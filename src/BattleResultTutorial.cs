/*
 * Drives the tutorial battle result screen along the same path as the league screen, but without
 * points. Init reads the audition result from the battle hand-off, wires the end and Next buttons,
 * merges the prize lists and sets the info text. The Step coroutine plays the clear or failure
 * stamp, then either closes or waits for Next to open the reward window. IsActive is the busy flag
 * BattleResultMain checks before changing steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class BattleResultTutorial : MonoBehaviour
{
	#region 定数
	private const string END_BOOL_NAME="End_bool";
	private const string SKIP_TRG="Skip_trg";
	private const string CLOSEBTN_TRG="CloseBtn_trg";
	private const string CALLSTATE_INT="CallState_int";
	private const string STAMP_TRG="Stamp_trg";
	private const string NEXTBTN_BOOL="NextBtn_bool";
	private const string BTN_TRUE_TRG="BtnTrue_trg";
	#endregion

	public GameObject uiRootObject;
	private m_Audition mAudition;
	private HttpRecvData_audition_End auditionEndResult;
	private BattleResultMain bResultMain;

	/// <summary>
	/// This is added in Init and is null before it. ChangStep1, EndScene and Step all use it, so
	/// Init has to run first.
	/// </summary>
	[HideInInspector]public AnimatorPlayController uiRootAnimCtrl;

	public GameObject logoYard;
	public UIButton endButton;
	public UIButton nextButton;
	public UiLabelTextId infomationLabel;

	public RewardWindowController2 rewardCtrl2=null;

	public SystemWindowController ststemWindowCtrl;

	private bool isNextBtn;
	private bool tagItemOpen;
	private bool isInit;

	private int TAG_COUNT=Animator.StringToHash("Count");
	private int TAG_WAIT=Animator.StringToHash("Wait");

	private List<ShowPrize> showPrizeList=new List<ShowPrize>();

	#region activeプロパティ
	/// <summary>
	/// Not busy before Init. After Init it is busy while the animator controller or the system
	/// window is active.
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
		if (isInit)
			return;
		isInit = true;
		bResultMain = b_result_main;
		//------------------------------------
		if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
			//新シーンだったら必要なデータはSceneから
			mAudition = SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition;
			auditionEndResult=SingletonMonoBehaviour<GameMain>.instance.toBattle.auditionEndResult;
		}
		//------------------------------------
		Debug.Log ("Awake:GameObject");
		//パーツへの分割が終わっていないのでAddComponentで取得
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController> ();

		EventDelegate.Add (endButton.onClick, bResultMain.EndButtonClick);
		EventDelegate.Add (nextButton.onClick, NextButtonClick);

		// Fourteen lists are appended in a fixed order: score C to S, chain C to S, challenge C to
		// S, then audition and common. Null lists are skipped, and the reward window receives the
		// prizes in this order.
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

		PrizeListAddExtra (auditionEndResult.showPrizeAudition);
		PrizeListAddExtra (auditionEndResult.showPrizeCommon);

		// An empty merged list makes Step fire the close trigger right after the stamp instead of
		// offering the Next button.
		tagItemOpen = showPrizeList.Count>0 ? true : false;
		// The info label text comes from mAudition.textId, which is only set when the hand-off
		// reported a scene change.
		infomationLabel.SetText (mAudition.textId, 2);

		Debug.Log ("showPrizeList.count="+showPrizeList.Count);
	}

	//通常報酬リスト、チャレンジ報酬リスト、イベント報酬リスト、リーダー報酬リストを結合する
	private void PrizeListAddExtra(List<ShowPrize>show_prize_list){
		if(show_prize_list==null){
			return;
		}
		showPrizeList.AddRange(show_prize_list);
	}

	void OnDestroy ()
	{
		Debug.Log ("Destroy");

	}

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Step ());
	}

	IEnumerator Step ()
	{
		// Waits here until Init has stored the result read below.
		while (!isInit) {
			yield return 0;
		}
		
		while (!uiRootAnimCtrl.TagCheck(TAG_COUNT)) {
			yield return 0;
		}
		// Only Win counts as a clear, and every other result plays the failure voice with
		// CallState_int 2.
		if(auditionEndResult.result==KotodamaSetting.BattleResult.Win){
			uiRootAnimCtrl.SetInteger(CALLSTATE_INT,1);
			KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.BattleTutorialClear);
		}else{
			uiRootAnimCtrl.SetInteger(CALLSTATE_INT,2);
			KotodamaSound.PlayVoiceDucking(KotodamaSound.VoiceList.BattleTutorialFailure);
		}
		uiRootAnimCtrl.SetTrigger(STAMP_TRG);
		
		while (!uiRootAnimCtrl.TagCheck(TAG_WAIT)) {
			yield return 0;
		}
		
		if(!tagItemOpen){
			uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
			//ボタンアクション
			yield break;
		}
		// NextBtn_bool stays set until NextButtonClick sets isNextBtn. The reward window then
		// opens with the merged prizes, and the button flag is cleared.
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,true);
		while(!isNextBtn){
			yield return 0;
		}
		rewardCtrl2.Open();
		rewardCtrl2.SetPrizeList(showPrizeList,ststemWindowCtrl);
		uiRootAnimCtrl.SetTrigger(CLOSEBTN_TRG);
		uiRootAnimCtrl.SetBool(NEXTBTN_BOOL,false);
	}
	
	void Update ()
	{

	}

	private void NextButtonClick ()
	{
		isNextBtn = true;
	}

	/// <summary>
	/// BattleResultGameObject calls this right after Init. It clears End_bool and applies the
	/// audition logo.
	/// </summary>
	public void ChangStep1 ()
	{
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, false);
		//ロゴ画像設定
		AuditionLogo.LogoSetting(logoYard,mAudition);
	}

	/// <summary>
	/// BattleResultMain reaches this through EndTutorial when a new step is requested.
	/// </summary>
	public void EndScene ()
	{
		uiRootAnimCtrl.SetBool (END_BOOL_NAME, true);
	}
}
