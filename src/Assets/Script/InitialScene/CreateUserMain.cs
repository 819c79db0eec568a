/*
 * Runs the account-creation step machine and its server calls, while CreateUserGameObject handles
 * the visuals. Button handlers and server callbacks only change requestStep, through RequestStep,
 * which first ends the current step's view. Update then applies the request via UpdateStep once
 * nothing is animating and no request is in flight. isSendHttp is raised before each server call
 * and cleared in its callback, so the guarded entry points do not send a second request while one
 * is pending. A successful registration or account restore leads to the ScencEnd step, which hands
 * control to the next scene.
 */
using UnityEngine;

[RequireComponent(typeof(CreateUserProgress))]
[RequireComponent(typeof(CreateUserGameObject))]
public class CreateUserMain : MonoBehaviour {

	public enum CreateStep
	{
		None,
		Step1,
		Step2,
		Step3,
		Step4,
		Step5,
		SendHttp,
		ScencEnd,
	}
	CreateUserGameObject cUserGameObject;
	
	/// <summary>
	/// Because this differs from nowStep, which starts at None, the first idle Update opens Step1.
	/// </summary>
	public CreateStep requestStep = CreateStep.Step1;
	public CreateStep nowStep;

	/// <summary>
	/// Recomputed in Awake as codeEnable == 0. When true, step 1 goes straight to step 3, and Back
	/// from step 3 returns to step 1.
	/// </summary>
	[HideInInspector]public bool InvationCodeOff = true;
	public GameScene nextScene;
	public int selectCharacterNo;
	
	private bool isSendHttp;

	void Awake()
	{
		// If global initialization fails, the object is destroyed before any field is set, so no
		// step ever starts.
		if( !InitializeMain.Initialize() ){
		    Destroy( this.gameObject );
			return;
		}
			
		InvationCodeOff = KotodamaDataManager.m_general.codeEnable == 0;
		cUserGameObject = GetComponent<CreateUserGameObject>();
	}
	
	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	// Use this for initialization
	void Start () {
		if(!SingletonMonoBehaviour<Fadecontroller>.instance.IsWaitCheck)
		{
			SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(1f, null);
		}
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0005);
	}
	/// <summary>
	/// Does nothing while the view is busy. Otherwise it records the target scene, requests
	/// ScencEnd and starts the view's end animation; UpdateStep later performs the scene change
	/// once things are idle.
	/// </summary>
	void EndWork(GameScene next)
	{
		if(cUserGameObject.IsActive){
		    return;
		}

		nextScene = next;
		RequestStep(CreateStep.ScencEnd);
		cUserGameObject.EndScene();
	}
	
	public void BackButtonClick()
	{
		Debug.Log("BackButtonClick");
		
		// Back from Step1 does nothing. From Step3 it goes to Step2 only when the code step is in
		// use.
		switch(nowStep)
		{
		case CreateStep.Step1:
			break;
		case CreateStep.Step2:
			RequestStep(CreateStep.Step1);
			break;
		case CreateStep.Step3:
			if(InvationCodeOff)
			{
				RequestStep(CreateStep.Step1);
			}
			else
			{
				RequestStep(CreateStep.Step2);
			}
			break;
		case CreateStep.Step4:
			RequestStep(CreateStep.Step3);
			break;
		case CreateStep.Step5:
			RequestStep(CreateStep.Step4);
			break;
		}
	}

	public void Step1ButtonClick()
	{
		CheckNGWord();
	}
	
	public void Step2ButtonClick()
	{
		RequestStep(CreateStep.Step3);
	}

	public void Step2CheckButtonClick()
	{
		CheckCode();
	}

	public void Step3ch01ButtonClick()
	{
		selectCharacterNo = 1;
		RequestStep(CreateStep.Step4);
	}

	public void Step3ch02ButtonClick()
	{
		selectCharacterNo = 2;
		RequestStep(CreateStep.Step4);
	}

	public void Step3ch03ButtonClick()
	{
		selectCharacterNo = 3;
		RequestStep(CreateStep.Step4);
	}

	public void Step3ch04ButtonClick()
	{
		selectCharacterNo = 4;
		RequestStep(CreateStep.Step4);
	}

	public void Step4ButtonClick()
	{
		// Character 4 needs a confirmation window first; SoraCheck moves on only when the window
		// returns a nonzero value.
		if(selectCharacterNo == 4)
		{
			cUserGameObject.systemWindow.SystemWindowOpen(50903063, SoraCheck);
			return;
		}


		RequestStep(CreateStep.Step5);

	}

	void SoraCheck(int prm)
	{
		if(prm == 0)
		{
			return;
		}
		RequestStep(CreateStep.Step5);
	}
	
	public void Step4Right4uttonClick()
	{
		if(cUserGameObject.IsActive){
		    return;
		}

		// The arrows cycle through characters 1 to 3: Right wraps 3 to 1 and Left wraps 1 to 3.
		selectCharacterNo++;
		if(selectCharacterNo > 3)
		{
			selectCharacterNo = 1;
		}
		cUserGameObject.ChangStep4Character(selectCharacterNo);
	}
	public void Step4LeftButtonClick()
	{
		if(cUserGameObject.IsActive){
		    return;
		}

		selectCharacterNo--;
		if(selectCharacterNo < 1)
		{
			selectCharacterNo = 3;
		}
		cUserGameObject.ChangStep4Character(selectCharacterNo);
	}

	public void Step5ButtonClick()
	{
		CheckUserCreate();
	}

	public void Step5ResetButtonClick()
	{
		RequestStep(CreateStep.Step1);
	}
	
	// Update is called once per frame
	void Update () {
		
		// Steps change only while no request is pending and the view is idle, so a request made
		// during an animation is applied afterwards.
		if(isSendHttp){
		    return;
		}
		if(cUserGameObject.IsActive){
		    return;
		}
		UpdateStep();
		
	}
	
	/// <summary>
	/// Dropped entirely when the view is busy, so a click during a transition is lost rather than
	/// queued. Otherwise it ends the current step's view and records the request for the next idle
	/// Update. ScencEnd plays the confirm sound; every other step plays the select sound.
	/// </summary>
	private void RequestStep(CreateStep change_step)
	{
		if(cUserGameObject.IsActive){
		    return;
		}

		switch(nowStep)
		{
		case CreateStep.Step1:
			cUserGameObject.EndStep1();
			break;
			
		case CreateStep.Step2:
			cUserGameObject.EndStep2();
			break;

		case CreateStep.Step3:
			cUserGameObject.EndStep3();
			break;

		case CreateStep.Step4:
			cUserGameObject.EndStep4();
			break;
			
		case CreateStep.Step5:
			cUserGameObject.EndStep5();
			break;
		}
		requestStep = change_step;	
		if( requestStep == CreateStep.ScencEnd ){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}else{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}
	
	public void UpdateStep()
	{
		// Returns when nothing new is requested, so each step's Chang method runs once per
		// transition.
		if(requestStep == nowStep)
		{
		    return;
		}
		
		nowStep = requestStep;
		
		switch(nowStep)
		{
		case CreateStep.Step1:
			cUserGameObject.ChangStep1(InvationCodeOff);
			break;
		case CreateStep.Step2:
			cUserGameObject.ChangStep2();
			break;
		case CreateStep.Step3:
			cUserGameObject.ChangStep3();
			break;
		case CreateStep.Step4:
			cUserGameObject.ChangStep4(selectCharacterNo);
			break;
		case CreateStep.Step5:
			cUserGameObject.ChangStep5(selectCharacterNo, InvationCodeOff);
			break;

		case CreateStep.ScencEnd:
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
			
		}

	}
	
	/// <summary>
	/// 通信・・。
	/// </summary>
	private void CheckNGWord()
	{
		if(isSendHttp){
		    return;
		}
		
		isSendHttp = true;
		KotodamaHttpAccessor.start_NameCheck(cUserGameObject.userName, cUserGameObject.officeName, OnFinishchara_NGWord);
	}
		
	/// <summary>
	/// 事務所名、プロデューサー名が使用可能のものだったときの処理。
	/// </summary>
	private int OnFinishchara_NGWord (HttpRecvData_start_NameCheck recvData)
	{
		isSendHttp = false;
		// Labels are refreshed on every response, which clears earlier errors once the names pass.
		// Only r == 0 advances: to Step3 when codes are off, otherwise to Step2.
		cUserGameObject.Step1ErrorLabelSetting(recvData.ngName, recvData.ngProductionName, recvData.duplicateProductionName, null);
		
		if(recvData.r == 0){
			if(InvationCodeOff)
			{
				RequestStep(CreateStep.Step3);
			}
			else
			{
				RequestStep(CreateStep.Step2);
			}
		}
		return 0;
	}
	
	/// <summary>
	/// 合言葉のチェック送信
	/// </summary>
	private void CheckCode()
	{
		if(isSendHttp){
		    return;
		}
		
		// An empty code is never sent.
		if(cUserGameObject.codeText.Length == 0)
		{
			return;
		}
			
		isSendHttp = true;
		KotodamaHttpAccessor.start_InviteCheck(cUserGameObject.codeText, OnFinishchara_Invite);
	}
		
	/// <summary>
	/// 合言葉が使用可能のものだったときの処理。
	/// </summary>
	private int OnFinishchara_Invite(HttpRecvData_start_InviteCheck recvData)
	{
		isSendHttp = false;
		if(recvData.r != 0)
		{
			cUserGameObject.step2CheckError();
		}
		else
		{
			cUserGameObject.step2CheckOK();
		}
		return 0;
	}
	
	/// <summary>
	///	ユーザー作成
	/// </summary>
	private void CheckUserCreate()
	{
		// Refused while a step change is pending, so registration is sent only from a fully
		// entered Step5.
		if(nowStep != requestStep)
		{
		    return;
		}
		
		if(isSendHttp){
		    return;
		}
		
		isSendHttp = true;
		// 合言葉と合言葉以外でリクエスト切り替え
		if(cUserGameObject.IsCodeText)
		{
			KotodamaHttpAccessor.start_Regist(cUserGameObject.userName, cUserGameObject.officeName, selectCharacterNo, cUserGameObject.codeText, OnFinishchara_StartRegist);
		}
		else
		{
			KotodamaHttpAccessor.start_Regist(cUserGameObject.userName, cUserGameObject.officeName, selectCharacterNo, OnFinishchara_StartRegist);
		}

	}
	
	/// <summary>
	/// ユーザー登録完了。
	/// </summary>
	private int OnFinishchara_StartRegist(HttpRecvData_start_Regist recvData)
	{
		isSendHttp = false;
		// Labels are refreshed here as in step 1; on failure the user is sent back to Step1, where
		// those labels show which name was rejected.
		cUserGameObject.Step1ErrorLabelSetting(recvData.ngName, recvData.ngProductionName, recvData.duplicateProductionName, null);
		
		if(recvData.r == 0)
		{
			EndWork(GameScene.first_download);
		}
		else
		{
			RequestStep(CreateStep.Step1);
		}
		return 0;		
	}

	public void ShiftOkButtonClick()
	{
		if(isSendHttp){
		    return;
		}
		// Both the office name and the password must be non-empty before a restore is sent.
		if(cUserGameObject.shiftOfficeName.Length == 0 || cUserGameObject.shiftPassName.Length == 0)
		{
			return;
		}
		isSendHttp = true;
		TutorialSystem.TutorialStepUpdateCheck(GameScene.create_user);
		KotodamaHttpAccessor.account_Restore(cUserGameObject.shiftOfficeName, cUserGameObject.shiftPassName, false, OnFinishaccount_Restore);
	}

	/// <summary>
	/// Flags are checked in the order invalid input, version, OS. Success asks for confirmation and
	/// then ends the scene through account_RestoreOK. A version error with an OS error chains
	/// window 50908043 into 50908042; a version error alone shows 50908043 wired to
	/// PlatformChangeOnCLick. Any other failure opens no window.
	/// </summary>
	private int OnFinishaccount_Restore(HttpRecvData_account_Restore recvData)
	{
		isSendHttp = false;
		
		// 入力内容にて接続
		if(recvData.r == 0)
		{
			cUserGameObject.systemWindow.SystemWindowOpen(50908040, account_RestoreOK);
		}
		// 入力内容間違い
		else if(recvData.errInvalidInput)
		{
			cUserGameObject.systemWindow.SystemWindowOpen(50908041);
		}
		// アプリの更新が必要
		else if(recvData.errVersion)
		{
			if(recvData.errOs)
			{
				// No43
				cUserGameObject.systemWindow.SystemWindowOpen(50908043, 
				(int prm)=>{
					if(prm != 0)
					{
						// No42
						cUserGameObject.systemWindow.SystemWindowOpen(50908042, PlatformChangeOnCLick);
					}
				});
			}
			else
			{
				// No43
				cUserGameObject.systemWindow.SystemWindowOpen(50908043, PlatformChangeOnCLick);
			}
		}
		// プラットフォームが違う時に発生
		else if(recvData.errOs)
		{
			cUserGameObject.systemWindow.SystemWindowOpen(50908042, PlatformChangeOnCLick);
		}
		
		return 0;
	}
	
	private void account_RestoreOK(int prm)
	{
			EndWork(GameScene.first_download);
	}

	/// <summary>
	/// When the window returns nonzero, resends the restore with the same inputs and the third
	/// argument set to true. The reply comes back through OnFinishaccount_Restore again.
	/// </summary>
	public void PlatformChangeOnCLick(int prm)
	{
		if(prm == 0)
		{
			return;
		}
		isSendHttp = true;
		KotodamaHttpAccessor.account_Restore(cUserGameObject.shiftOfficeName, cUserGameObject.shiftPassName, true, OnFinishaccount_Restore);
	}
}
