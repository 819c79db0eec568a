/*
 * Drives the visible side of a five-step account-creation flow. At Awake it wires the buttons to
 * CreateUserMain, switches the root animator's step integer, and starts or ends each step's
 * SceneChildControll. CreateUserMain decides which step comes next and calls the ChangStepN and
 * EndStepN pairs here. IsActive reports whether any animation, step transition or character swap
 * is still running, so callers can hold off input. Step-4 character changes span frames:
 * SetCharactor raises charaChangeFlag until the background fade-in finishes, and Update applies a
 * queued profile once the step-4 animator reaches its Close tag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CreateUserGameObject : MonoBehaviour {

	private const string INVITE_BOOL_NAME = "CodeOff_bool";
	private const string STEP_INT_NAME = "Step_int";
	private const string END_BOOL_NAME = "End_bool";
	private const string WINDOW_TRG = "Window_trg";
	private const string CAMERA_ROOM_TRG = "Room_trg";
	private const string CAMERA_ROOM_INT = "Room_int";
	private const int CAMERA_ROOM_STATUS = 1;
	private const int BASE_TEXT_ID = 50570000;

	/// <summary>
	/// Hashed once so Update can compare it against step4Scene's tag every frame without hashing
	/// the string again.
	/// </summary>
	private int profileTagClose = Animator.StringToHash("Close");

	CreateUserMain createUserMain;
	public GameObject uiRootObject;
	[HideInInspector]public AnimatorPlayController uiRootAnimCtrl;

	public UIButton backButton;
	public UIButton step1Btn;

	public UIButton step1ShiftBtn;
	public UIInput userNameInput;
	public UIInput officeNameInput;
	public UiLabelTextId userNameError;
	public UiLabelTextId officeNameError;

	public UIButton step2Btn;
	public UiLabelTextId step2BtnLabel;
	public UIButton step2CheckBtn;
	public GameObject step2CheckOkIcon;
	public UIInput codeTextInput;
	public UiLabelTextId step2CodeError;

	public UIButton step3Ch01Btn;
	public UIButton step3Ch02Btn;
	public UIButton step3Ch03Btn;
	public UIButton step3Ch04Btn;

	public UIButton step4Btn;
	public UIButton step4RightBtn;
	public UIButton step4LeftBtn;
	public UIButton step4VoiceBtn;
	public CharactorProfile charactorProfile;

	public UIButton step5Btn;
	public UIButton step5ResetBtn;
	public UiLabelTextId step5NameLabel;
	public UiLabelTextId step5OfficeLabel;
	public UiLabelTextId step5CodeLabel;
	public UiLabelTextId step5CharaLabel;
	public GameObject step5Ch01Icon;
	public GameObject step5Ch02Icon;
	public GameObject step5Ch03Icon;
	public GameObject step5Ch04Icon;

	public CardModelView cdModelView;
	public KotodamaBG kotodamaBG;

	/// <summary>
	/// True from SetCharactor until kotodamaBG's fade-in callback clears it. While set, IsActive is
	/// true, so step changes, arrow clicks and voice playback are held off.
	/// </summary>
	bool charaChangeFlag;
	public SceneChildControll step1Scene;
	public SceneChildControll step2Scene;
	public SceneChildControll step3Scene;
	public SceneChildControll step4Scene;
	public SceneChildControll step5Scene;
	/// <summary>
	/// Character number waiting to be shown in the profile, with zero meaning nothing is pending.
	/// ChangStep4Character sets it when the window is animated, and Update consumes it and resets
	/// it to zero.
	/// </summary>
	int profChangeSeiyuNo;

	public SystemWindowController systemWindow;
	public KotodamaWebViewer webViewer;

	public WindowController shiftPassWindow;
	public UIInput shiftPassInput;
	public UIInput shiftOfficeInput;
	public UIButton shiftOkBtn;

	/// <summary>
	/// Filled by SetBG and searched by SetCharactor to find the reaction for the chosen character.
	/// </summary>
	List <m_RoomBg> mRoomBGList;
	/// <summary>
	/// Reaction played by the voice button; it stays 0 when no room background entry matches the
	/// current character.
	/// </summary>
	int ReactionID;


	#region プロパティ

	/// <summary>
	/// テキストだけIDから作る変な関数
	/// </summary>
	private int CreateUserTextId(int ex_id)
	{
		return BASE_TEXT_ID + ex_id;
	}

	public string userName{get{return userNameInput.label.text;}}
	public string officeName{get{return officeNameInput.label.text;}}
	public string codeText{get{return codeTextInput.label.text;}}

	public string shiftPassName {get{return shiftPassInput.label.text;}}
	public string shiftOfficeName {get{return shiftOfficeInput.label.text;}}

	/// <summary>
	/// Set only by step2CheckOK after the server accepts the code. ChangStep5 and CreateUserMain
	/// use it to decide whether the code is shown and sent with registration.
	/// </summary>
	public bool IsCodeText {get; private set;}

	/// <summary>
	/// Checks in order the root animator, each step's child scene and the character-swap flag, and
	/// returns true at the first busy one while logging which it was. It returns false only when
	/// all seven are idle.
	/// </summary>
	public bool IsActive
	{
		get
		{
			if(uiRootAnimCtrl.IsActive){
				Debug.Log("uiRootAnimCtrl.IsActive " + uiRootAnimCtrl.IsActive);
				return true;
			}
			if(step1Scene.IsSceneChildActive2){
				Debug.Log("step1Scene.IsActive " + step1Scene.IsSceneChildActive2);
				return true;
			}
			if(step2Scene.IsSceneChildActive2){
				Debug.Log("step2Scene.IsActive " + step2Scene.IsSceneChildActive2);
				return true;
			}
			if(step3Scene.IsSceneChildActive2){
				Debug.Log("step3Scene.IsActive " + step3Scene.IsSceneChildActive2);
				return true;
			}
			if(step4Scene.IsSceneChildActive2){
				Debug.Log("step4Scene.IsSceneChildActive2 " + step4Scene.IsSceneChildActive2);
				return true;
			}
			if(step5Scene.IsSceneChildActive2){
				Debug.Log("step5Scene.IsActive " + step5Scene.IsSceneChildActive2);
				return true;
			}
			if(charaChangeFlag){
				Debug.Log("charaChangeFlag " + charaChangeFlag);
				return true;
			}
			return false;
		}
	}
	#endregion

	private void Awake()
	{
		// The handlers wired below are methods of this sibling component, so most clicks go
		// straight to CreateUserMain's step logic.
		createUserMain = GetComponent<CreateUserMain>();
		// The animator controller is added at runtime to the UI root, which is why the public
		// field is hidden from the inspector.
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

		EventDelegate.Add(backButton.onClick, createUserMain.BackButtonClick);
		EventDelegate.Add(step1Btn.onClick, createUserMain.Step1ButtonClick);

		EventDelegate.Add(step2Btn.onClick, createUserMain.Step2ButtonClick);
		EventDelegate.Add(step2CheckBtn.onClick, createUserMain.Step2CheckButtonClick);
		
		EventDelegate.Add(step3Ch01Btn.onClick, createUserMain.Step3ch01ButtonClick);
		EventDelegate.Add(step3Ch02Btn.onClick, createUserMain.Step3ch02ButtonClick);
		EventDelegate.Add(step3Ch03Btn.onClick, createUserMain.Step3ch03ButtonClick);
		// The fourth character button is optional; when it is absent, its handler, its model and
		// its step-5 icon are all skipped.
		if(step3Ch04Btn != null)
		{
			EventDelegate.Add(step3Ch04Btn.onClick, createUserMain.Step3ch04ButtonClick);
		}
		
		EventDelegate.Add(step4Btn.onClick, createUserMain.Step4ButtonClick);
		// The voice button is handled here rather than in CreateUserMain because it only plays a
		// model reaction and never changes the step.
		EventDelegate.Add(step4VoiceBtn.onClick, Step4VoiceButtonClick);
		EventDelegate.Add(step4RightBtn.onClick, createUserMain.Step4Right4uttonClick);
		EventDelegate.Add(step4LeftBtn.onClick, createUserMain.Step4LeftButtonClick);
		
		EventDelegate.Add(step5Btn.onClick, createUserMain.Step5ButtonClick);
		EventDelegate.Add(step5ResetBtn.onClick, createUserMain.Step5ResetButtonClick);

		EventDelegate.Add(step1ShiftBtn.onClick, ChangShiftWindow);
		EventDelegate.Add(shiftOkBtn.onClick, createUserMain.ShiftOkButtonClick);

		// 3人初期で固定
		cdModelView.EnterCharacter(1);
		cdModelView.EnterCharacter(2);
		cdModelView.EnterCharacter(3);
		if (step3Ch04Btn != null)
		{
			cdModelView.EnterCharacter(4);
		}


		// Fills mRoomBGList, which SetCharactor iterates; a character change before this would
		// loop over a null list.
		SetBG();

		// Called with all defaults, this clears both error labels and opens no system window.
		Step1ErrorLabelSetting();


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
		// キャラクタープロフィールをウィンドウ出発の後にすげ替える
		if(profChangeSeiyuNo > 0 && step4Scene.TagCheck(profileTagClose))
		{
			// The profile is swapped only after step4Scene reports the Close tag, so the old
			// profile stays visible while the window animates shut. Resetting to zero makes this
			// run once per queued change.
			charactorProfile.SetProfile(profChangeSeiyuNo);
			profChangeSeiyuNo = 0;
		}
	}
		
	/// <summary>
	/// シーンの終了へ
	/// </summary>
	public void EndScene()
	{
		// Starts the root animator's ending; the actual scene change happens separately through
		// CreateUserMain's ScencEnd step.
		uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
		Debug.Log("EndScene");

	}

	/// <summary>
	/// Step1へ
	/// </summary>
	public void ChangStep1(bool invite_off_flag)
	{
		Debug.Log("ChangStep1");

		uiRootAnimCtrl.SetBoolNoCheck(INVITE_BOOL_NAME, invite_off_flag);
		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 1);

		step1Scene.StartSceneChild();
	}
	/// <summary>
	/// Step1終了
	/// </summary>
	public void EndStep1()
	{
		Debug.Log("EndStep1");
		
		step1Scene.EndSceneChild();
	}

	/// <summary>
	/// Each flag drives its own label, but only one system window opens, chosen in the order name,
	/// office NG, office duplicate. For example, with ng_name and dup_office both true, the name
	/// window opens while the office label still shows the duplicate text. ng_office outranks
	/// dup_office on the office label. When all flags are false, both labels are cleared.
	/// </summary>
	public void Step1ErrorLabelSetting(
		bool ng_name = false, 
		bool ng_office = false, 
		bool dup_office = false, 
		Action<int> syswin_action = null)
	{
		
		if(ng_name)
		{
			userNameError.SetTextId(50901021);
		}
		else
		{
			userNameError.SetLabelText(string.Empty);
		}
		
		if(ng_office)
		{
			officeNameError.SetTextId(50901021);
		}
		else if(dup_office)
		{
			officeNameError.SetTextId(50901022);
		}
		else
		{
			officeNameError.SetLabelText(string.Empty);
		}

		if(ng_name)
		{
			systemWindow.SystemWindowOpen(50901050, syswin_action);
		}
		else if(ng_office)
		{
			systemWindow.SystemWindowOpen(50901051, syswin_action);
		}
		else if(dup_office)
		{
			systemWindow.SystemWindowOpen(50901052, syswin_action);
		}

	}

	/// <summary>
	/// Step2へ
	/// </summary>
	public void ChangStep2()
	{
		Debug.Log("ChangStep2");

		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 2);
		step2Scene.StartSceneChild();
		// Label variant 1 applies while the code is unchecked; step2CheckOK switches it to variant
		// 2.
		step2BtnLabel.SetTextNo(1);
	}
	/// <summary>
	/// Step2終了
	/// </summary>
	public void EndStep2()
	{
		Debug.Log("EndStep2");
		
		step2Scene.EndSceneChild();
	}
	/// <summary>
	/// Locks in an accepted code: it disables the input and hides the check button so the code
	/// cannot be edited before registration, then shows the OK icon and the confirmation window.
	/// </summary>
	public void step2CheckOK()
	{
		IsCodeText = true;
		
		codeTextInput.enabled = false;
		step2CheckBtn.gameObject.SetActive(false);
		step2CheckOkIcon.SetActive(true);
		step2CodeError.SetLabelText(string.Empty);
		systemWindow.SystemWindowOpen(50902040);
		step2BtnLabel.SetTextNo(2);
	}

	public void step2CheckError()
	{
		step2CodeError.SetLabelText(string.Empty);
		systemWindow.SystemWindowOpen(50902041);

	}

	/// <summary>
	/// Step3へ
	/// </summary>
	public void ChangStep3()
	{
		Debug.Log("ChangStep3");

		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 3);
		step3Scene.StartSceneChild();
	}
	/// <summary>
	/// Step3終了
	/// </summary>
	public void EndStep3()
	{
		Debug.Log("EndStep3");
		
		step3Scene.EndSceneChild();
	}

	/// <summary>
	/// Step4へ
	/// </summary>
	public void ChangStep4(int seiyu_no)
	{
		Debug.Log("ChangStep4:" + seiyu_no);

		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 4);
		step4Scene.StartSceneChild();
		// Passing false applies the profile at once, since the step is just opening and there is
		// no window to animate out.
		ChangStep4Character(seiyu_no, false);
	}

	/// <summary>
	/// Step4内のキャラクター変更を反映
	/// </summary>
	public void ChangStep4Character(int seiyu_no, bool update_trg = true)
	{
		SetCharactor(seiyu_no);

		if(update_trg)
		{
			profChangeSeiyuNo = seiyu_no;
			step4Scene.SetTrigger(WINDOW_TRG);
		}
		else
		{
			charactorProfile.SetProfile(seiyu_no);
			profChangeSeiyuNo = 0;
		}
	}

	void Step4VoiceButtonClick()
	{
		// Skips the reaction while another voice is playing or while any transition or character
		// swap is in progress.
		if(SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice){
			return;
		}
		if(IsActive){
			return;
		}

		cdModelView.ReactionSet(ReactionID);
	
	}

	/// <summary>
	/// Step4終了
	/// </summary>
	public void EndStep4()
	{
		Debug.Log("EndStep4");
		
		step4Scene.EndSceneChild();
		kotodamaBG.FadeOut();
	}

	/// <summary>
	/// Step5へ
	/// </summary>
	public void ChangStep5(int seiyu_no, bool invite_off_flag)
	{
		Debug.Log("ChangStep5");

		uiRootAnimCtrl.SetInteger( STEP_INT_NAME, 5);

		// Only the icon matching seiyu_no is shown; a number outside 1 to 4 hides all of them.
		step5Ch01Icon.SetActive(seiyu_no == 1);
		step5Ch02Icon.SetActive(seiyu_no == 2);
		step5Ch03Icon.SetActive(seiyu_no == 3);

		if(step3Ch04Btn != null)
		{
			step5Ch04Icon.SetActive(seiyu_no == 4);
		}
		int textId = 0;
		// Looks up the character's name text; if no master row matches, textId stays 0.
		var charaM = KotodamaDataManager.getMst<m_Chara>().Where(p=> p.id == seiyu_no).FirstOrDefault();

		if(charaM != null)
		{
			textId = charaM.textId;
		}

		step5NameLabel.SetLabelText(userName);
		step5OfficeLabel.SetLabelText(officeName);
		// The code is shown only after it has been confirmed; text that was typed but never
		// checked is left out.
		if(IsCodeText)
		{
			step5CodeLabel.SetLabelText(codeText);
		}
		else
		{
			step5CodeLabel.SetLabelText(string.Empty);
		}
		step5CharaLabel.SetTextId(textId);

		step5Scene.SetBoolNoCheck(INVITE_BOOL_NAME, invite_off_flag);

		step5Scene.StartSceneChild();
	}

	/// <summary>
	/// Step5終了
	/// </summary>
	public void EndStep5()
	{
		Debug.Log("EndStep5");
		
		step5Scene.EndSceneChild();
	}

	public void ChangShiftWindow()
	{
		Debug.Log("ChangShiftWindow");
		
		shiftPassWindow.Open();
	}

	public void EndShiftWindow()
	{
		Debug.Log("EndShiftWindow");
	}

	private void SetBG()
	{
		mRoomBGList = kotodamaBG.UserCreateSceneBGRoom(()=>{ kotodamaBG.FadeOutNoWait();});
		
	}
	
	/// <summary>
	/// Picks the reaction from the last room entry whose charaId matches. It then stops the current
	/// extra motion, enters the new model and moves the camera to the room view. charaChangeFlag is
	/// cleared only in the innermost callback, after the background has loaded and faded in, so
	/// IsActive blocks input until the new character is fully shown.
	/// </summary>
	private void SetCharactor(int seiyu_no)
	{
		Debug.Log("seiyu_no=" + seiyu_no);
		
		charaChangeFlag = true;
		ReactionID = 0;
		foreach(var data in mRoomBGList)
		{
			if(data.charaId == seiyu_no)
			{
				ReactionID = data.reactionId;
			}
			
		}
		
		kotodamaBG.FadeOutNoWait();
		cdModelView.ExMotionStop();
		cdModelView.EnterCharacter(seiyu_no);
		cdModelView.CameraMotion(CAMERA_ROOM_TRG, true);
		cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_STATUS);
		
		// 背景のロード待ち
		cdModelView.LoadFinishOneAction(()=>{
			
			kotodamaBG.FadeIn(()=>{
				charaChangeFlag = false;
			});
		});
	}
}
