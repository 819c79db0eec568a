/*
 * Drives the audition screen's shared UI: Init stores the AuditionMain, adds an
 * AnimatorPlayController to the root object and wires the back and home buttons. Init must run
 * before anything else, because every other member reads auditionMain or uiRootAnimCtrl. Each
 * Chang* method follows the same path. It sets the animator's Step_int, shows a scrolling caption,
 * then hands the data to the matching step panel held by AuditionMain. IsActive gathers the busy
 * state of the animator, the step panels and the three windows, so callers can tell when the
 * screen is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AuditionGameObject : MonoBehaviour {
	
	private const int BASE_TEXT_ID              = 54000000;

	private const string STEP_INT_NAME			= "Step_int";
	private const string END_BOOL_NAME			= "End_Bool";
	private const string MENU_INT_NAME			= "Step02Menu_int";
	private const string MENU_TRG_NAME			= "Step02Menu_trg";
	/// <summary>
	/// Maps a local id onto the audition text range, e.g. 2010 becomes 54002010.
	/// </summary>
	int AuditionTextId(int ex_id)
	{
		return (BASE_TEXT_ID + ex_id);
	}
	
	/// <summary>
	/// Guards Init so that a second call neither adds another AnimatorPlayController nor adds the
	/// button delegates again.
	/// </summary>
	bool	isInit		= false;
	
	AuditionMain	auditionMain;

	public GameObject		uiRootObject;
	[HideInInspector]public AnimatorPlayController	uiRootAnimCtrl;
	public UIButton			backButton;
	public UIButton			homeButton;
	public GameObject		targetPrizePrefab;
	

	public WindowController	infoWindow;

	public GameObject		infoWindowLogoObj;
	public UiLabelTextId	infoWindowLabel;
	public UIScrollView		infoWindowScrView;
	public UIButtonOnOff	infoConditionOnoff;

	public WindowController	conditionsWindow;
	public UiLabelTextId	conditionsWindowCondLabel;
	public PrizeItem		conditionsWindowPrize;

	public WindowController	auditionInfoWindow;
	public AuditionInfomation	auditionInfomation;
	public AuditionTargetComponent	auditionInfoTarget;

	public SystemWindowController	ststemWindowCtrl;
	public UiLabelScroll	scrollLabel;
	
	public ItemCheckWindow	itemCheckWindow;

	/// <summary>
	/// Reports true while any animation, step panel or system window is active, or while any of the
	/// three windows is not in its wait-check state. It returns false only when every check passes.
	/// </summary>
	public bool IsActive {
		get {
			if(uiRootAnimCtrl.IsActive){return true;}
			if(auditionMain.aUiStep2.IsActive){return true;}
			if(auditionMain.aUiGuestList.IsActive){return true;}
			if(auditionMain.aUiStep3N.IsActive){return true;}
			if(auditionMain.aUiStep3B.IsActive){return true;}
			if(ststemWindowCtrl.IsActive){return true;}

			if(!infoWindow.IsWaitCheck){
				return true;
			}
			
			if(!conditionsWindow.IsWaitCheck){
				return true;
			}
			
			if(!auditionInfoWindow.IsWaitCheck){
				return true;
			}

			return false;
		}
	}

	public void Init( AuditionMain a_main)
	{
		if(isInit){
			return;
		}
		
		isInit = true;
		auditionMain = a_main;

		{	// animation
			// The controller is created at runtime rather than assigned in the Inspector, which is
			// why the field is hidden there.
			uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
		}

		{ // ボタン
			EventDelegate.Add( backButton.onClick, auditionMain.BackAuditionClick);
			EventDelegate.Add( homeButton.onClick, auditionMain.EndAuditionClick);
		}
		infoConditionOnoff.SetAction( InfoConditionOnoffAction);
	}
	
	void OnDestroy()
	{
		Debug.Log("Destroy");
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// イベント終了アニメ
	public void EndScene()
	{
		uiRootAnimCtrl.SetBool( END_BOOL_NAME, true);
	}
	
	// 一番上のタイトル出し
	public void SetAuditionTitleMain()
	{
	}

	//==================================
	public void ChangStep2( List<m_Audition> audition_list, System.Func<GameObject,bool> stepDelegate)
	{
		// Step_int values used here: 2 for step 2, 3 for normal step 3, 4 for step 4, 5 for the
		// guest list and 6 for battle step 3.
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 2);

		scrollLabel.SetText( AuditionTextId(2010));

		auditionMain.aUiStep2.ChangStep2(audition_list, stepDelegate);
	}
	// Step2から飛び出すとき
	public void EndStep2()
	{
		auditionMain.aUiStep2.EndStep2();
	}

	/// <summary>
	/// The four Step2*Mode methods set Step02Menu_int to 1, 2, 3 or 4 and then fire Step02Menu_trg.
	/// The integer is set first so the trigger reads the new value.
	/// </summary>
	public void Step2NormalMode()
	{
		uiRootAnimCtrl.SetInteger(MENU_INT_NAME, 1);
		uiRootAnimCtrl.SetTrigger(MENU_TRG_NAME);
	}
	public void Step2EventMode()
	{
		uiRootAnimCtrl.SetInteger(MENU_INT_NAME, 2);
		uiRootAnimCtrl.SetTrigger(MENU_TRG_NAME);
	}
	public void Step2TutorialMode()
	{
		// Tutorial mode calls the NoCheck variants of the setters, unlike the other three modes.
		uiRootAnimCtrl.SetIntegerNoCheck(MENU_INT_NAME, 3);
		uiRootAnimCtrl.SetTriggerNoCheck(MENU_TRG_NAME);
	}
	// SPバトル
	public void Step2BattleMode()
	{
		uiRootAnimCtrl.SetInteger(MENU_INT_NAME, 4);
		uiRootAnimCtrl.SetTrigger(MENU_TRG_NAME);
	}

	//==================================
	public void ChangStep3Normal( List<m_Audition> audition_list)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 3);
		scrollLabel.SetText( AuditionTextId(3010));
		auditionMain.aUiStep3N.SetStep3Infomation( audition_list);
	}
	// Step3から飛び出すとき
	public void EndStep3Normal()
	{
		auditionMain.aUiStep3N.EndStep3();
	}

	//================================
	// SPバトルのステップ３から更新画面に移行するとき
	public void ChangStep3Battle( List<m_Audition> audition_list)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 6);
		scrollLabel.SetText( AuditionTextId(3010));
		auditionMain.aUiStep3B.SetStep3Infomation( audition_list);
	}
	// SPバトルのステップ３から更新画面になって、飛び出すとき
	public void EndStep3Battle()
	{
		auditionMain.aUiStep3B.EndStep3();
	}

	//==================================  ひとまずインフォメーション

	// 情報ウインドゥを開く
	public void Step3OpenInfoWindow( m_Audition m_audition)
	{
		infoWindow.Open();

		// オーディション名
		AuditionLogo.LogoSetting( infoWindowLogoObj, m_audition);
		
		infoWindowLabel.SetTextId( auditionMain.aProgress.AuditionTopTextId(m_audition));
		
		// The scroll view's position is reset one frame later, after the logo and text set above
		// have been applied.
		StartCoroutine( InfoResetPos());
	}
	IEnumerator InfoResetPos()
	{
		yield return 0;
		infoWindowScrView.ResetPosition();
	}

	// 条件ウインドゥを開く
	void Step3RankButtonDelegate( AuditionRankComponent.RankType r_type, AuditionRankComponent.RankLevel r_level, m_Audition ma)
	{
		Debug.Log("ID=" +ma.id + "種別："+ r_type + "/" + ma.difficulty);

		conditionsWindow.Open();
		conditionsWindowCondLabel.SetLabelText( AuditionCalc.GetChallengeText(r_type, r_level, ma));
		conditionsWindowPrize.InitPrizeSet( AuditionCalc.GetPrizeId(r_type, r_level, ma));
	}
	
	// SPスキルの情報
	public void ChangStep4( m_Audition m_audition)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 4);
		scrollLabel.SetText( AuditionTextId(4310));
		auditionMain.aUiStep4.SetStep4Infomation( m_audition);
	}
	
	//==================================
	// ゲストメニュー
	public void ChangStepGuestList( System.Action<int> select_int_delegate)
	{
		uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 5);
		// Uses a literal text id instead of AuditionTextId.
		scrollLabel.SetText( 50543501/*敏腕プロデューサーを放送局へ招き、レクチャーをしてもらおう！*/);

		auditionMain.aUiGuestList.ChangStepGuestList(select_int_delegate);
	}
	public void EndStepGuestList()
	{
		auditionMain.aUiGuestList.EndStepGuestList();
	}

	//=============================
	// オーディション種別
	
	// システムウインドウを開く
	public void SystemWindowOpen( string text)
	{
		ststemWindowCtrl.SystemWindowOpen("TODO:オーディション条件", text, "ok", string.Empty, SystemWindowClick);
	}
	void SystemWindowClick( int param)
	{
		Debug.Log("SystemWindowClick:" + param);
	}

	// オーディション情報を開く
	public void AuditionInfomationOpen( m_Audition ma)
	{
		auditionInfomation.SetInfomation( ma);
		auditionInfoTarget.Init( ma, Step3RankButtonDelegate, targetPrizePrefab, false);

		auditionInfoWindow.Open();
	}
	// 条件ウインドゥ開け閉め処理
	void InfoConditionOnoffAction( bool seitch_on)
	{
		if(!seitch_on){
			auditionInfoTarget.Restart();
		}
	}
	// 商店に飛ぶ
	public void AuditionItemCheck( m_Audition ma)
	{
		// Only pointKind 9 offers the item check window, whose confirm callback moves to the shop
		// with this audition. Any other kind shows a resource error with a cost of 0 and pointVol
		// as the amount needed.
		if(ma.pointKind == 9){
			itemCheckWindow.OpenAuditionItemCheck( 
			    ststemWindowCtrl,
			    ma,
		    	() => {
					// GO!!
					SingletonMonoBehaviour<GameMain>.instance.toShop.Audition2Shop(ma);
				},
				null
			);
		}else{
			ststemWindowCtrl.SystemWindowOpenItemResouceError(
				50356000,
				ma.pointKind,
				0,	// コスト
				ma.pointVol,	// 必要数()
				null
			);
		}
	}

}
