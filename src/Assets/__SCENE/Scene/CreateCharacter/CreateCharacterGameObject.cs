/*
 * Runs the view side of a character selection scene with two steps. Awake wires every button to
 * handlers on the sibling CreateCharacterMain, loads the character models and builds the room
 * background list. Step 1 fills per-character info labels, and step 2 swaps the shown model and
 * profile while fading the background. IsActive reports whether any of the three animator
 * controllers is still busy, and CreateCharacterMain checks it to ignore input and step changes
 * until animations settle. SetBG must run before SetCharacter, because SetCharacter reads the
 * reaction id from the list SetBG fills.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class CreateCharacterGameObject : MonoBehaviour
{

	private const string END_BOOL_NAME = "End_bool";
	private const string CH01_BOOL = "Ch01_bool";
	private const string CH02_BOOL = "Ch02_bool";
	private const string CH03_BOOL = "Ch03_bool";
	private const string CH04_BOOL = "Ch04_bool";
	private const string MAIN_INT = "Main_int";
	private const string WINDOW_TRG = "Window_trg";
	private const string CAMERA_ROOM_TRG = "Room_trg";
	private const string CAMERA_ROOM_INT = "Room_int";
	private const int CAMERA_ROOM_STATUS = 1;
	private const int BASE_TEXT_ID = 50570000;

	private CreateCharacterMain cCharacterMain;
	private CreateCharacterProgress cCharacterProgress;


	public GameObject uiRootObject;
	[HideInInspector]
	public AnimatorPlayController
		uiRootAnimCtrl;
	public UIButton backBtn;
	public UIButton startBtn;

	//１段目左キャラ
	public UIButton step1Ch01Btn;
	public UIButton step1Ch02Btn;
	public UIButton step1Ch03Btn;
	public UIButton step1Ch04Btn;
	//シーン左キャラ情報
	public UiLabelTextId step1Ch01Info01;
	public UiLabelTextId step1Ch01Info02;
	public UiLabelTextId step1Ch01Info03;
	public UiLabelTextId step1Ch01Info04;
	public UiLabelTextId step1Ch02Info01;
	public UiLabelTextId step1Ch02Info02;
	public UiLabelTextId step1Ch02Info03;
	public UiLabelTextId step1Ch02Info04;
	public UiLabelTextId step1Ch03Info01;
	public UiLabelTextId step1Ch03Info02;
	public UiLabelTextId step1Ch03Info03;
	public UiLabelTextId step1Ch03Info04;
	public UiLabelTextId step1Ch04Info01;
	public UiLabelTextId step1Ch04Info02;
	public UiLabelTextId step1Ch04Info03;
	public UiLabelTextId step1Ch04Info04;

	//メニュー
	public UIButton step2Btn;
	public UiLabelTextId step2BtnLabel;
	public UIButton step2RightBtn;
	public UIButton step2LeftBtn;
	public UIButton step2VoiceBtn;
	//シーン右側大プロフィール
	public CharactorProfile characterProfile;

	public CardModelView cdModelView;
	public KotodamaBG kotodamaBG;

	/// <summary>
	/// True while a step 2 character switch is in progress. EndStep2 or the end of the fade-in
	/// clears it, so a model load that finishes after leaving step 2 does not fade the background
	/// back in.
	/// </summary>
	private bool charaChangeFlag;


	public SceneChildControll step1Scene;
	public SceneChildControll step2Scene;
	/// <summary>
	/// Hash of the animator tag that Update waits for before applying a deferred profile change.
	/// </summary>
	readonly int profileTagClose = Animator.StringToHash("Close");
	/// <summary>
	/// Character number whose profile is waiting to be shown, where 0 means nothing is pending.
	/// ChangStep2Character sets it when update_trg is true, and Update consumes it.
	/// </summary>
	int profChangeSeiyuNo;

	public SystemWindowController systemWindow;
	public WindowController releaseWindow;
	public UIButton releaseWindowOkBtn;
	public KotodamaItem releaseItem;
	public UiLabelTextId releaseItemAfterLabel;

	/// <summary>
	/// Filled once by SetBG in Awake; SetCharacter scans it for the selected character's reaction
	/// id.
	/// </summary>
	private List<m_RoomBg> mRoomBGList;
	/// <summary>
	/// Reaction that the voice button plays for the current character, or 0 when no room entry
	/// matched.
	/// </summary>
	int ReactionID;

	/// <summary>
	/// Adds the offset to the base id; for example, ex_id 5 gives 50570005.
	/// </summary>
	private int CreateUserTextId(int ex_id)
	{
		return BASE_TEXT_ID + ex_id;
	}

	/// <summary>
	/// Checks the root, step 1 and step 2 controllers in that order and returns true at the first
	/// busy one.
	/// </summary>
	public bool IsActive
	{
		get
		{
			if (uiRootAnimCtrl.IsActive) {
				Debug.Log("uiRootAnimCtrl.IsActive " + uiRootAnimCtrl.IsActive);
				return true;
			}
			if (step1Scene.IsSceneChildActive2) {
				Debug.Log("step1Scene.IsActive "+step1Scene.IsSceneChildActive2);
				return true;
			}
			if (step2Scene.IsSceneChildActive2) {
				Debug.Log("step2Scene.IsSceneChildActive2 "+step2Scene.IsSceneChildActive2);
				return true;
			}
			return false;
		}
	}

	// Use this for initialization
	void Awake ()
	{
		cCharacterMain = GetComponent<CreateCharacterMain>();
		cCharacterProgress = GetComponent<CreateCharacterProgress>();

		// The controller is added at runtime rather than assigned, which is why the field is
		// hidden from the inspector.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

		//button
		EventDelegate.Add(backBtn.onClick,cCharacterMain.BackButtonClick);
		EventDelegate.Add(startBtn.onClick,cCharacterMain.StartButtonClick);
		EventDelegate.Add(step1Ch01Btn.onClick,cCharacterMain.Step1ch01ButtonClick);
		EventDelegate.Add(step1Ch02Btn.onClick,cCharacterMain.Step1ch02ButtonClick);
		EventDelegate.Add(step1Ch03Btn.onClick,cCharacterMain.Step1ch03ButtonClick);
		// The fourth character is optional: with no fourth button, its model and its info labels
		// are skipped as well.
		if (step1Ch04Btn != null) {
			EventDelegate.Add(step1Ch04Btn.onClick,cCharacterMain.Step1ch04ButtonClick);
		}
		EventDelegate.Add(step2Btn.onClick,cCharacterMain.Step2ButtonClick);
		EventDelegate.Add(step2VoiceBtn.onClick,Step2VoiceButtonClick);
		EventDelegate.Add(step2RightBtn.onClick,cCharacterMain.Step2Right4uttonClick);
		EventDelegate.Add(step2LeftBtn.onClick,cCharacterMain.Step2LeftButtonClick);
		EventDelegate.Add(releaseWindowOkBtn.onClick,cCharacterMain.ReleaseWindowOkButtonClick);

		//モデルのロード
		cdModelView.SetUserDressMode();
		cdModelView.EnterCharacter(CreateCharacterMain.CHARANO_01);
		cdModelView.EnterCharacter(CreateCharacterMain.CHARANO_02);
		cdModelView.EnterCharacter(CreateCharacterMain.CHARANO_03);
		if (step1Ch04Btn != null) {
			cdModelView.EnterCharacter(CreateCharacterMain.CHARANO_04);
		}
		SetBG();
	}

	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	void Update()
	{
		// The new profile is written only once the step 2 animator reports the Close tag, after
		// ChangStep2Character has fired the window trigger.
		if (profChangeSeiyuNo > 0 && step2Scene.TagCheck(profileTagClose)) {
			characterProfile.SetProfile(profChangeSeiyuNo);
			profChangeSeiyuNo = 0;
		}
	}

	public void EndScene()
	{
		uiRootAnimCtrl.SetBool(END_BOOL_NAME,true);
		Debug.Log("EndScene");
	}

	/// <summary>
	/// Hides all four labels of a locked character. For an unlocked one, it fills level, elapsed
	/// time, story progress and relationship level.
	/// </summary>
	void Step1CharacterStateSet(int no, string anim_flag,
	                            UiLabelTextId lbl1,UiLabelTextId lbl2,UiLabelTextId lbl3,UiLabelTextId lbl4)
	{
		bool flag = cCharacterProgress.IsCharacterRelease(no);
		step1Scene.SetBool(anim_flag,flag);
		lbl1.gameObject.SetActive(flag);
		lbl2.gameObject.SetActive(flag);
		lbl3.gameObject.SetActive(flag);
		lbl4.gameObject.SetActive(flag);
		if (flag) {
			u_Chara uchara = cCharacterProgress.GetUCharacter(no);
			int story_no = cCharacterProgress.MaxStoryProgress2storyNo(no);
			// Seconds since this character was last played. The currently active character is
			// forced to 1 second.
			int playsec = KotodamaDataManager.nowTime - uchara.lastPlayTime;
			if (KotodamaCommon.NowCharaNo == no){
				playsec = 1;
			}
			lbl1.LabelReplaceP1ReWrite(uchara.lv);
			lbl2.LabelDateTime(playsec);
			// A story number of 0 selects text 2. Any other number selects text 1 and substitutes
			// the number, so story 3 gives text 1 with 3 inserted.
			if (story_no == 0){
				lbl3.SetTextNo(2);
			} else {
				lbl3.SetTextNo(1);
				lbl3.LabelReplaceP1ReWrite(story_no);
			}
			lbl4.LabelReplaceP1ReWrite(uchara.relashipLv);
		}
	}

	public void Step1CharacterState(int seiyu_no)
	{
		// Tells the step 1 animator which character is currently selected.
		step1Scene.SetInteger(MAIN_INT,seiyu_no);
		Step1CharacterStateSet
			(CreateCharacterMain.CHARANO_01, CH01_BOOL, 
			 step1Ch01Info01,step1Ch01Info02,step1Ch01Info03,step1Ch01Info04);
		Step1CharacterStateSet
			(CreateCharacterMain.CHARANO_02, CH02_BOOL, 
			 step1Ch02Info01,step1Ch02Info02,step1Ch02Info03,step1Ch02Info04);
		Step1CharacterStateSet
			(CreateCharacterMain.CHARANO_03, CH03_BOOL, 
			 step1Ch03Info01,step1Ch03Info02,step1Ch03Info03,step1Ch03Info04);
		if (step1Ch04Btn != null) {
			Step1CharacterStateSet
				(CreateCharacterMain.CHARANO_04, CH04_BOOL, 
				 step1Ch04Info01,step1Ch04Info02,step1Ch04Info03,step1Ch04Info04);
		}
	}

	public void ChangStep1(int seiyu_no)
	{
		Debug.Log("ChangStep1");
		step1Scene.StartSceneChild();
		Step1CharacterState (seiyu_no);
	}
	public void EndStep1()
	{
		Debug.Log("EndStep1");
		step1Scene.EndSceneChild();
	}

	public void ChangStep2(int seiyu_no)
	{
		Debug.Log("ChangStep2:"+seiyu_no);
		step2Scene.StartSceneChild();

		ChangStep2Character(seiyu_no,false);
	}


	/// <summary>
	/// With update_trg true (left/right arrows), it fires the window trigger and defers the profile
	/// to Update. With false (entering step 2), it sets the profile at once and clears any pending
	/// one.
	/// </summary>
	public void ChangStep2Character(int seiyu_no, bool update_trg = true)
	{
		SetCharacter(seiyu_no);
		if (update_trg){
			profChangeSeiyuNo = seiyu_no;
			step2Scene.SetTrigger(WINDOW_TRG);
		} else {
			characterProfile.SetProfile(seiyu_no);
			profChangeSeiyuNo = 0;
		}

		// Text 1 is shown for an unlocked character and text 2 for a locked one;
		// ReleaseWindowClose switches it back to 1.
		if (cCharacterProgress.IsCharacterRelease(seiyu_no)){
			step2BtnLabel.SetTextNo(1);
		} else {
			step2BtnLabel.SetTextNo(2);
		}
	}


	public void ReleaseWindowOpen(int seiyu_no)
	{
		releaseItem.InitItemId(KotodamaDataManager.m_general.releaseKeyItemId);
		// Shows the key item count left after one is used; holding 3 shows 2.
		releaseItemAfterLabel.LabelReplaceP1ReWrite(cCharacterProgress.ReleaseItemNum()-1);
		releaseWindow.Open();

	}

	public void ReleaseWindowClose()
	{
		step2BtnLabel.SetTextNo(1);
		releaseWindow.Close();
		systemWindow.SystemWindowOpen(50903061);
	}

	public void ReleaseNotReady()
	{
		systemWindow.SystemWindowOpen(50903062);
	}

	void Step2VoiceButtonClick()
	{
		// The voice reaction is ignored while a voice is already playing or any animation is busy.
		if (SoundPlayer.instance.IsActiveVoice) {
			return;
		}
		if (IsActive){
			return;
		}

		cdModelView.ReactionSet(ReactionID);
	}

	public void EndStep2()
	{
		Debug.Log("EndStep2");
		step2Scene.EndSceneChild();
		charaChangeFlag = false;
		kotodamaBG.FadeOut();
	}

	public void SystemWindowOpen(int text_id,System.Action<int> end_action)
	{
		Debug.Log("SystemWindow");
		systemWindow.SystemWindowOpen(text_id,end_action);
	}

	void SetBG()
	{
		// Once the room backgrounds are created, the background is faded out without waiting.
		mRoomBGList = kotodamaBG.UserCreateSceneBGRoom(()=>{
			kotodamaBG.FadeOutNoWait();
		});
	}

	void SetCharacter(int seiyu_no)
	{
		Debug.Log("seiyu_no="+seiyu_no);
		charaChangeFlag = true;
		ReactionID = 0;
		// The last entry whose charaId matches wins; with no match, ReactionID stays 0.
		foreach(var item in mRoomBGList){
			if (item.charaId == seiyu_no){
				ReactionID = item.reactionId;
			}
		}

		// Hides the background before the model swap; the LoadFinishOneAction callback fades it
		// back in.
		kotodamaBG.FadeOutNoWait();

		cdModelView.ExMotionStop();
		cdModelView.EnterCharacter(seiyu_no);
		cdModelView.CameraMotion(CAMERA_ROOM_TRG,true);
		cdModelView.CameraMotion(CAMERA_ROOM_INT,CAMERA_ROOM_STATUS);

		// Fades in after the model load only if the switch is still current, then clears the flag
		// at the end of the fade.
		cdModelView.LoadFinishOneAction(()=>{
			if (charaChangeFlag){
				kotodamaBG.FadeIn(()=>{
					charaChangeFlag = false;
				});
			}
		});
	}
}
