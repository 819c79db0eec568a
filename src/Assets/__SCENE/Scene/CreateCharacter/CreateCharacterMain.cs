/*
 * Drives the character selection scene as a step state machine. Handlers call RequestStep, which
 * closes the current child scene and stores the next step, and Update applies that step through
 * UpdateStep. Update does this only when no server request is pending and the view reports no
 * running animation. The scene starts in GetHttp while Awake fetches the story list, moves to
 * Step1, then Step2, and ScencEnd loads the next scene. Server calls set isSendHttp for as long as
 * their callback has not run.
 */
using UnityEngine;
using Brinotor;


[RequireComponent(typeof(CreateCharacterProgress))]
[RequireComponent(typeof(CreateCharacterGameObject))]
public class CreateCharacterMain : MonoBehaviour
{

	public enum CreateStep
	{
		None = 0,
		GetHttp,
		Step1,
		Step2,
		SendHttp,
		ScencEnd,   //シーン終了状態へ
	}

	CreateCharacterGameObject cCharacterGameObject;
	CreateCharacterProgress cCharacterProgress;

	/// <summary>
	/// nowStep starts at None and requestStep at GetHttp, so the first UpdateStep that runs enters
	/// GetHttp.
	/// </summary>
	public CreateStep nowStep = CreateStep.None;
	public GameScene nextScene;
	public int selectCharacterNo;
	public int BaseSelectCharacterNo;

	public CreateStep requestStep = CreateStep.GetHttp;

	/// <summary>
	/// True while a server request is outstanding. It blocks Update and the release OK button.
	/// </summary>
	bool isSendHttp;
	public const int CHARANO_01 = 1;
	public const int CHARANO_02 = 2;
	public const int CHARANO_03 = 3;
	public const int CHARANO_04 = 4;

	// Use this for initialization
	void Awake ()
	{
		// The character active when the scene opened; StartButtonClick compares the selection
		// against it.
		BaseSelectCharacterNo = KotodamaCommon.NowCharaNo;
		selectCharacterNo = BaseSelectCharacterNo;

		cCharacterGameObject = GetComponent<CreateCharacterGameObject>();
		cCharacterProgress = GetComponent<CreateCharacterProgress>();

		GetCharacterStoryList();
	}

	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0005);
	}

	void EndWork(GameScene next)
	{
		// Leaving is ignored while the view is animating.
		if (cCharacterGameObject.IsActive){
			return;
		}
		nextScene = next;
		RequestStep(CreateStep.ScencEnd);
		cCharacterGameObject.EndScene();
		KotodamaSound.StopBGM();
	}

	public void StartButtonClick()
	{
		Debug.Log("StartButtonClick");

		// An unlocked character other than the base one is first switched on the server, and
		// EndWork runs only on success. Otherwise, including a locked selection, the scene goes
		// home unchanged.
		if (BaseSelectCharacterNo != selectCharacterNo) {
			if (cCharacterProgress.IsCharacterRelease(selectCharacterNo)) {
				ChangeChara(selectCharacterNo);
				return;
			}
		}
		EndWork (GameScene.home);
	}


	public void BackButtonClick()
	{
		// Back from step 2 drops the selection and returns to step 1; from any other step it
		// leaves the scene.
		if (nowStep == CreateStep.Step2){
			selectCharacterNo = BaseSelectCharacterNo;
			RequestStep(CreateStep.Step1);
		} else {
			EndWork(GameScene.home);
		}
	}

	private void Step1ChButton(int sel)
	{
		selectCharacterNo = sel;
		RequestStep(CreateStep.Step2);
	}
	public void Step1ch01ButtonClick()
	{
		Step1ChButton(CHARANO_01);
	}

	public void Step1ch02ButtonClick()
	{
		Step1ChButton(CHARANO_02);
	}
	
	public void Step1ch03ButtonClick()
	{
		Step1ChButton(CHARANO_03);
	}

	public void Step1ch04ButtonClick()
	{
		Step1ChButton(CHARANO_04);
	}


	public void Step2ButtonClick()
	{
		// An unlocked character starts directly. Otherwise the release window opens if
		// IsReleaseReady allows, or a not-ready message appears.
		if (cCharacterProgress.IsCharacterRelease(selectCharacterNo)) {
			StartButtonClick ();
		
		} else if (cCharacterProgress.IsReleaseReady ()) {
			cCharacterGameObject.ReleaseWindowOpen(selectCharacterNo);
		} else {
			cCharacterGameObject.ReleaseNotReady();
		}
	}

	public void Step2Right4uttonClick()
	{
		if (cCharacterGameObject.IsActive){
			return;
		}
		// The arrows cycle only through 1 to 3: right from 3 gives 1, and left from 1 gives 3.
		selectCharacterNo++;
		if (selectCharacterNo > CHARANO_03){
			selectCharacterNo = CHARANO_01;
		}
		cCharacterGameObject.ChangStep2Character(selectCharacterNo,true);
	}
	
	public void Step2LeftButtonClick()
	{
		if (cCharacterGameObject.IsActive){
			return;
		}
		selectCharacterNo--;
		if (selectCharacterNo < 1){
			selectCharacterNo = CHARANO_03;
		}
		cCharacterGameObject.ChangStep2Character(selectCharacterNo,true);
	}

	public void ReleaseWindowOkButtonClick()
	{
		if (requestStep == CreateStep.ScencEnd){
			return;
		}
		if (isSendHttp){
			return;
		}
		GetNewChara(selectCharacterNo);
	}




	// Update is called once per frame
	void Update ()
	{
		if (isSendHttp){
			return;
		}
		if (cCharacterGameObject.IsActive){
			return;
		}

		UpdateStep();
	}


	/// <summary>
	/// Ignored while the view is busy. It ends the current child scene before storing the new
	/// request, and plays FixOk for the scene end or Select for anything else.
	/// </summary>
	void RequestStep(CreateStep change_step)
	{
		if (cCharacterGameObject.IsActive){
			return;
		}
		switch(nowStep){
		case CreateStep.Step1:
			cCharacterGameObject.EndStep1();
			break;
		case CreateStep.Step2:
			cCharacterGameObject.EndStep2();
			break;
		}
		requestStep = change_step;
		if (requestStep == CreateStep.ScencEnd){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		} else {
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}

	public void UpdateStep()
	{
		// Acts only when a new step was requested.
		if (requestStep == nowStep) {
			return;
		}
		nowStep = requestStep;

		switch (nowStep)
		{
		case	CreateStep.GetHttp:
			// Update skips UpdateStep while isSendHttp is set, so reaching GetHttp here normally
			// means the story list has arrived.
			if (!isSendHttp){
				RequestStep(CreateStep.Step1);
			}
			break;
		case	CreateStep.Step1:
			cCharacterGameObject.ChangStep1(selectCharacterNo);
			break;
		case	CreateStep.Step2:
			cCharacterGameObject.ChangStep2(selectCharacterNo);
			break;
		case	CreateStep.ScencEnd:
			SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			break;
		}
	}

	void GetCharacterStoryList()
	{
		isSendHttp = true;
		KotodamaHttpAccessor.story_ClearedList(
			(recvData) =>
			{
				isSendHttp = false;
				Debug.Log("キャラのストーリー進行取得終了");
				cCharacterProgress.SetStoryClearList(recvData);
				return 0;
			});
	}



	void GetNewChara(int chara_no)
	{
		isSendHttp = true;
		Debug.Log("キャラ取得中... ID=" + chara_no);

		KotodamaHttpAccessor.start_GetNewChara(chara_no, true, (recvData) =>
		                                       {
			isSendHttp = false;
			// A null reply or a nonzero result code keeps the player in the scene.
			if (recvData == null || (int)recvData.r != 0)
			{
				Debug.Log("キャラ取得に失敗しました。");
				return 0;
			}
			KotodamaCommon.SeiyuChange();
			EndWork(GameScene.home);
			return 0;
		});
	}

	void ChangeChara(int chara_no)
	{
		isSendHttp = true;
		Debug.Log("キャラ切替中... ID=" + chara_no);

		KotodamaHttpAccessor.start_ChangeChara(chara_no, (recvData) =>
		                                         {
			isSendHttp = false;
			// A null reply logs the server error number and stays in the scene, so the player can
			// try again.
			if (recvData != null)
			{
				Debug.Log("キャラ切替成功... ID=" + recvData.charaId);
				KotodamaCommon.SeiyuChange();
				EndWork(GameScene.home);
			}
			else
			{
				Debug.Log("通信エラー番号=" + SingletonMonoBehaviour<KotodamaHttpServer>.instance.errNo);
			}
			return 0;
		});
	}
}
