/*
 * Runs the visible side of a scripted story scene with NGUI widgets: the talk window, timed and
 * random choices, touch choices, the system window, the text log, four fade layers, title and
 * eye-catch effects, loaded effects, screen shake and character enter and exit. Init must run once
 * with the AdvMain before anything else, since the script, text and message properties all read
 * through it. IsActive folds every pending animation, load, fade, choice and window into one busy
 * flag, and several of its checks also move state forward as they are read. Choices, touch choices
 * and system windows share one callback and one target name, so only the most recently opened one
 * reports its result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvGameObject : MonoBehaviour {

	public CardModelView advCharacter;
	public GameObject camera3D;
	public GameObject camera2D;
	public GameObject camera2D2;
	public GameObject cameraUI;

	public UIButton btnLog;
	public UIButton btnSkip;
	public UIButton btnAuto;		// ボイスあり２倍速
	public UIButton btnClose;
	public UIButton btnText;

	private bool ButtonLog;
	private bool ButtonSkip;
	private bool ButtonAuto;		// ボイスあり２倍速
	private bool ButtonClose;
	private bool ButtonCloseWait;

	public bool debug_waitcheck;

	public enum AdvPlayMode {
		None 	= 0,
		Close,
		Log,
		Auto,
		Skip,
	}
	
	/// <summary>
	/// Priority is Close, then Log, then Skip, then Auto; with skip on and the log open the mode is
	/// Log. Log counts while its closing animation still plays, not only while ButtonLog is set.
	/// </summary>
	public AdvPlayMode advPlaymode {
		get{
			if(ButtonClose){
				return AdvPlayMode.Close;
			}
			if(LogIsActive){
				return AdvPlayMode.Log;
			}
			if(ButtonSkip){
				return AdvPlayMode.Skip;
			}
			if(ButtonAuto){
				return AdvPlayMode.Auto;
			}
			return AdvPlayMode.None;
		}
	}

	//-----

	public GameObject SelectInfo;
	
	public GameObject Select01;
	public GameObject Select02;
	public GameObject Select03;
	public GameObject SelectCountDown;

	private ChoiceButton choiceInfo;
	
	private ChoiceButton choice01;
	private ChoiceButton choice02;
	private ChoiceButton choice03;
	private AnimatorPlayController animCountDown;

	//-----

	public GameObject 	LogWindow;
	public GameObject 	LogScrollView;
	public GameObject 	LogScrollItem;
	public UIButton		LogClose;

	private AnimatorPlayController logAnimCtrl;

	//-----

	public SystemWindowController ststemWindowCtrl;
	public KotodamaWebViewer	webViewer;
	public NguiWidgetColorSetter	UiAlphaSet;
	
	//-----
	public GameObject talkWindow;
	public UILabel talkLabel;
	public UILabel monologueLabel;

	public GameObject talkNameObject;
	public UILabel talkNameLabel;

	public AnimatorPlayController talkController;

	public enum TalkWondowAnim {
		None 				= 0,
		Close,
		NormalUnder_Start,
		NormalUnder_OpenWait,
		NormalCenter_Start,
		NormalCenter_OpenWait,
		NormalTop_Start,
		NormalTop_OpenWait,
		Thinking_Start,
		Thinking_OpenWait,		// 内心
		Trailer_Start,			// 次章予告
		Trailer_OpenWait		// 次章予告
	}

	/// <summary>
	/// Starts at None, so a first TalkWindow call with None sends no trigger.
	/// </summary>
	private TalkWondowAnim scriptLastCommand;	// 前回命令の保持
	/// <summary>
	/// Indexed by the enum's integer value; GetNames returns names in value order and the values
	/// run from 0 without gaps, so index 2 gives "NormalUnder_Start".
	/// </summary>
	private string[] talkWondowName = System.Enum.GetNames(typeof(TalkWondowAnim));

	public UILabel nextStoryLabel;	// 次章予告用

	//-----
	public GameObject	fadeObjectPrefab;
	
	/// <summary>
	/// Set by the most recent SetFadeControll; while true, touch and skip mode do not cut fades
	/// short.
	/// </summary>
	private bool	FadeNotSkipFlag;

	private List<FadeCtrl> FadeCtrlList = new List<FadeCtrl>();

	/// <summary>
	/// Children are switched on first because GetComponentsInChildren in this form finds only
	/// active objects, so cameras under inactive children would keep their old depth. They are
	/// switched off again afterwards. The Y position is depth times 100, so depth 4 puts the layer
	/// at y 400 and depth -3 at y -300.
	/// </summary>
	private GameObject FadeInit(string obj_name, float depth){
		GameObject fade = (GameObject)Instantiate(fadeObjectPrefab);
		fade.gameObject.name = obj_name;

		foreach(Transform obj in fade.transform){
			obj.gameObject.SetActive(true);
		}
		Camera[] camPack = fade.transform.GetComponentsInChildren<Camera>();
		foreach(Camera cam in camPack){
			cam.depth = depth;
		}
		foreach(Transform obj in fade.transform){
			obj.gameObject.SetActive(false);
		}
		
		Vector3 pos = fade.transform.position;
		pos.y = depth * 100.0f;
		fade.transform.position = pos;
		
		return fade;
	}

	private void OnDestroy(){
	}

	//-----
	public GameObject	titleObject;
	
	private string	TITLE_OBJECT_NAME = "title";
	
	private enum EffectPlayStep{
		None 	= 0,
		Loading,
		Active,
	}
	
	private EffectPlayStep	titlePlayStep;

	/// <summary>
	/// Stays true from TitlePlay until the effect is gone. While loading, the effect is not yet
	/// registered, so the step stays Loading and the result is true. Once the effect is found and
	/// running, a touch or skip mode fires End_trg. When it stops or vanishes after becoming
	/// Active, the step resets to None, and that same read still returns true.
	/// </summary>
	private bool IsTitleActive{
		get{
			if(titlePlayStep != EffectPlayStep.None){
				KotodamaEffect kototamaEffect = KotodamaEffect.GetKotodamaEffect(TITLE_OBJECT_NAME);
				if(kototamaEffect != null){
					if(kototamaEffect.IsActive == false){
						titlePlayStep = EffectPlayStep.None;
					}else
					if(Controller.instance.TouchUp || advPlaymode == AdvPlayMode.Skip){
						kototamaEffect.SetTrigger("End_trg");
					}
				}else{
					if(titlePlayStep == EffectPlayStep.Active){
						titlePlayStep = EffectPlayStep.None;
					}
				}
				return true;
			}
			return false;
		}
	}

	//-----
	public KotodamaBG	kotodamaBG;

	//-----
	public	GameObject	UIGameObject;
	public	GameObject	EyeCatchObject;
	
	private string	EYECATCH_OBJECT_NAME = "eyeCatch";
	
	private EffectPlayStep	eyeCatchPlayStep;
	
	/// <summary>
	/// Works like IsTitleActive, except that only a touch ends the eye-catch; skip mode has no
	/// effect on it.
	/// </summary>
	private bool IsEyeCatchActive{
		get{
			if(eyeCatchPlayStep != EffectPlayStep.None){
				KotodamaEffect kototamaEffect = KotodamaEffect.GetKotodamaEffect(EYECATCH_OBJECT_NAME);
				if(kototamaEffect != null){
					if(kototamaEffect.IsActive == false){
						eyeCatchPlayStep = EffectPlayStep.None;
					}else
					if(Controller.instance.TouchUp){
						kototamaEffect.SetTrigger("End_trg");
					}
				}else{
					if(eyeCatchPlayStep == EffectPlayStep.Active){
						eyeCatchPlayStep = EffectPlayStep.None;
					}
				}
				return true;
			}
			return false;
		}
	}
	
	//-----
	public AnimatorPlayController	ResultWindowAnimCtrl;
	public bool resultWindowFlag;
	
	//-----
	public RewardWindowController2	rewardWindowCtrl2;
	//-----
	
	private bool IsResultActive{
		get{
			if(ResultWindowAnimCtrl.gameObject.activeSelf == false){
				return false;
			}
			if(resultWindowFlag == false){
				return false;
			}
			if(Controller.instance.TouchUp){
				return false;
			}
			return true;
		}
	}
	
	//-----

	private AdvMain advMain;

	private AdvGameObject	advGameObject{
		get{ return advMain.advGameObject; }
	}
	
	private AdvScript	advScript{
		get{ return advMain.advScript; }
	}
	
	private AdvTextMessage advTextMessage{
		get{ return advMain.advTextMessage; }
	}
	
	//-----
	
	private bool isInit;
	/// <summary>
	/// Repeat calls return at once, so the fade layers and click handlers are created only once.
	/// advTextMessage reads through advMain, so that assignment must come first.
	/// </summary>
	public void Init(AdvMain adv_main){
		
		if(isInit == true){
			return;
		}
		advMain = adv_main;
		
		isInit = true;
	
		advTextMessage.alphaSetter = monologueLabel.gameObject.GetComponent<NguiWidgetColorSetter>();

		// List order fixes the 1-based indices used by SetFadeControll: index 1 is Fade01 at
		// camera depth 10, and index 4 is Fade04 at depth -3.
		FadeCtrlList.Add( new FadeCtrl( FadeInit("Fade01", 10.0f) ) );
		FadeCtrlList.Add( new FadeCtrl( FadeInit("Fade02",  4.0f) ) );
		FadeCtrlList.Add( new FadeCtrl( FadeInit("Fade03",  0.0f) ) );
		FadeCtrlList.Add( new FadeCtrl( FadeInit("Fade04", -3.0f) ) );
		// Starts the first layer with a fade that touch and skip cannot cut short.
		SetFadeControll( "FadeWait0002_trg", 1, 1, true );

		//-----
	
		EventDelegate.Add( btnLog.onClick, 		ButtonLogClick );
		EventDelegate.Add( btnSkip.onClick, 	ButtonSkipClick );
		EventDelegate.Add( btnAuto.onClick, 	ButtonAutoClick );
		EventDelegate.Add( btnClose.onClick,	ButtonCloseClick );
		EventDelegate.Add( btnText.onClick,		TextNextClick );
	
		//-----
	
		choiceInfo = new ChoiceButton(SelectInfo, null);
		
		choice01 = new ChoiceButton(Select01, Choice01OnClick);
		choice02 = new ChoiceButton(Select02, Choice02OnClick);
		choice03 = new ChoiceButton(Select03, Choice03OnClick);
		
		animCountDown = SelectCountDown.AddComponent<AnimatorPlayController>();

		//-----
	
		logAnimCtrl = LogWindow.AddComponent<AnimatorPlayController>();
		
		EventDelegate.Add( LogClose.onClick, 	ButtonLogClick );
		
		//-----
		
		talkController.SetIntegerNoCheck("Chara_int", Brinotor.KotodamaCommon.NowCharaNo);		// 対象キャラNO
		advCharacter.SetUserDressMode();		// 戦闘衣装or私服
	}
	
	/// <summary>
	/// Checks run in order and return on the first busy one, which matters because several of them
	/// change state as they are read. The title and eye-catch getters advance their step and fire
	/// end triggers, ChoiceIsActive handles countdown timeouts, and fadeControllerIsActive skips
	/// fades. Checks further down do not run while an earlier one reports busy. Setting
	/// debug_waitcheck logs which check held things up.
	/// </summary>
	public bool IsActive{
		get{
			if(IsTitleActive){
				if(debug_waitcheck){ Debug.Log("IsTitleActive"); }
				return true;
			}
			if(IsEyeCatchActive){
				if(debug_waitcheck){ Debug.Log("IsEyeCatchActive"); }
				return true;
			}
			if(IsResultActive){
				if(debug_waitcheck){ Debug.Log("IsResultActive"); }
				return true;
			}

			// The next icon appears only when the text has finished (EndWait) and auto-advance is
			// off. It is updated only while talkController.IsWaitCheck is false.
			if(advTextMessage.IsActive == true){
				if(talkController.IsWaitCheck == false){
					if(advTextMessage.EndWait && advTextMessage.AutoNextMode == false){
						talkController.SetBool("NextIcon_bool", true);
					}else{
						talkController.SetBool("NextIcon_bool", false);
					}
				}
				if(debug_waitcheck){ Debug.Log("advTextMessage.IsActive"); }
				return true;
			}
			if(talkController.IsActive == true){
				if(debug_waitcheck){ Debug.Log("talkController.IsActive"); }
				return true;
			}
			if(fadeControllerIsActive){
				if(debug_waitcheck){ Debug.Log("fadeControllerIsActive"); }
				return true;
			}
			if(advCharacter.IsLoading){
				if(debug_waitcheck){ Debug.Log("advCharacter.IsLoading"); }
				return true;
			}
			if(ChoiceIsActive){
				if(debug_waitcheck){ Debug.Log("ChoiceIsActive"); }
				return true;
			}
			if(LogIsActive){
				if(debug_waitcheck){ Debug.Log("LogIsActive"); }
				return true;
			}
			if(SystemIsActive){
				if(debug_waitcheck){ Debug.Log("SystemIsActive"); }
				return true;
			}
			if(CharaEnterCoroutin){
				if(debug_waitcheck){ Debug.Log("CharaEnterCoroutin"); }
				return true;
			}
			if(CharaExitCoroutin){
				if(debug_waitcheck){ Debug.Log("CharaExitCoroutin"); }
				return true;
			}
			if(webViewer.IsActive){
				if(debug_waitcheck){ Debug.Log("webViewer.IsActive"); }
				return true;
			}
			return false;
		}
	}

	//-----
	
	public void TalkWindow(TalkWondowAnim anim_trg, int text_id, string voice_file){

		// The trigger name is the enum name plus "_trg", so NormalTop_Start sends
		// "NormalTop_Start_trg". Repeating the same style sends nothing and leaves the Animator
		// where it is.
		if(scriptLastCommand != anim_trg){		// 前回命令と異なったらAnimatorの状態変更をかける
			string trg = talkWondowName[(int)anim_trg] + "_trg";
			talkController.SetTrigger(trg);
			scriptLastCommand = anim_trg;
			Debug.Log("scriptLastCommand="+trg);
		}

		// Hidden for every new line; IsActive shows it again once the text ends.
		talkController.SetBool("NextIcon_bool", false);

		// A text id of 0 only changes the window animation. CloseTalkWindow relies on this.
		if(text_id == 0){ return; }		// BG切り替え時

		// Normal styles keep the None mode. For Close or None with a nonzero id, no case matches,
		// so the label set by the previous call stays in use.
		advTextMessage.textMode = AdvTextMessage.TextDispMode.None;		// モードを初期化して Close直後に反映
		switch(anim_trg){
		case TalkWondowAnim.NormalUnder_Start:		// Normal表示
		case TalkWondowAnim.NormalUnder_OpenWait:
		case TalkWondowAnim.NormalCenter_Start:
		case TalkWondowAnim.NormalCenter_OpenWait:
		case TalkWondowAnim.NormalTop_Start:
		case TalkWondowAnim.NormalTop_OpenWait:
			advTextMessage.Label = talkLabel;
			break;
		case TalkWondowAnim.Thinking_Start:		// 内心の場合
		case TalkWondowAnim.Thinking_OpenWait:
			advTextMessage.Label = monologueLabel;
			advTextMessage.textMode = AdvTextMessage.TextDispMode.AlphaFade;
			break;
		case TalkWondowAnim.Trailer_Start:		// 次章予告（部屋イベ）
		case TalkWondowAnim.Trailer_OpenWait:
			advTextMessage.Label = nextStoryLabel;
			advTextMessage.textMode = AdvTextMessage.TextDispMode.VoiceSync;
			break;
		}

		//-----
		
		string name = advScript.GetText(text_id, 1);

		//-----
		
		if(name.Length > 1){
			talkNameObject.SetActive(true);
			talkNameLabel.text = name;
		}else{
			talkNameObject.SetActive(false);
		}
		advTextMessage.SetTextMessage(text_id, voice_file);
	}

	public void CloseTalkWindow(){
		Debug.Log("CloseTalkWindow");
		TalkWindow(TalkWondowAnim.Close, 0, string.Empty);
	}

	//-----
	
	public void TitlePlay(int id){
		// Set before the async load starts, so IsActive reports busy at once, before the effect
		// exists.
		titlePlayStep = EffectPlayStep.Loading;
		
		string _path = Brinotor.KotodamaCommon.AdvTitleFileName(id);
		
		Debug.Log("TitlePlay:"+_path);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(_path, TitleLoadFinishDelegate);
	}
	
	/// <summary>
	/// The effect is registered under "title" so that IsTitleActive can find it by name, and
	/// AutoDestroy lets it remove itself when finished.
	/// </summary>
	private void TitleLoadFinishDelegate(ResourceData resData){
		
		GameObject resObj = (GameObject)Instantiate(resData.obj);

		NguiSupport.SetParent(resObj, titleObject.transform);

		KotodamaEffect kotodamaEffect = resObj.AddComponent<KotodamaEffect>();
		
		kotodamaEffect.AutoDestroy = true;
		kotodamaEffect.DictName = TITLE_OBJECT_NAME;
		
		titlePlayStep = EffectPlayStep.Active;
	}
	
	//-----
	
	public void EffectPlay(Brinotor.AdvCommand_PlayObj adv){
		
		Brinotor.EffectObj	effectObj = SingletonMonoBehaviour<AllCsvList>.instance.GetEffect2Id( adv.EffectId );

		string _path = Brinotor.KotodamaCommon.EffectObjectFileName(effectObj.ObjectId);
		
		if(adv.CacheOnly){
			Debug.Log("EffectPlay:CacheOnly!"+_path);
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(_path);
			return;
		}else{
			LoadEffectCount++;
			Debug.Log("EffectPlay:"+_path);
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(_path, (resData)=>{
				effectLoadFinish2Create(resData, effectObj, adv.EffectSystemNo);
			});
		}
	}
	
	/// <summary>
	/// Picks the parent: TargetType 1 goes under the 2D camera as an NGUI child; otherwise PosType
	/// 1 means this object, 2 means the 3D camera, and any other value is cast to a bone of the
	/// character model. The effect is registered as "Effect" plus system_no, so 5 gives "Effect5",
	/// the name EffectStop uses.
	/// </summary>
	private GameObject effectLoadFinish2Create(ResourceData resData, Brinotor.EffectObj eff_obj, int system_no){
		
		LoadEffectCount--;

		GameObject resObj = (GameObject)Instantiate(resData.obj);

		if(eff_obj.TargetType == 1){
			NguiSupport.SetParent(resObj, camera2D.transform);
		}else
		if(eff_obj.PosType == 1){
			Brinotor.KotodamaCommon.SetParent(resObj, this.transform);
		}else
		if(eff_obj.PosType == 2){
			Brinotor.KotodamaCommon.SetParent(resObj, camera3D.transform);
		}else{
			Brinotor.KotodamaCommon.SetParent(resObj, advCharacter.GetModelBornObject((KotodamaModel.ModelBornList)eff_obj.PosType).transform);
		}

		resObj.transform.localPosition = new Vector3(eff_obj.PosX, eff_obj.PosY, eff_obj.PosZ);
		
		KotodamaEffect kotodamaEffect = resObj.AddComponent<KotodamaEffect>();
		
		kotodamaEffect.AutoDestroy = true;
		kotodamaEffect.DictName = "Effect"+system_no;
		return resObj;
	}
	
	/// <summary>
	/// CacheOnly requests both the effect and the trailer file. Otherwise the trailer load starts
	/// only after the effect has loaded, and both are instanced in the inner callback.
	/// LoadEffectCount therefore stays raised until both loads finish. The trailer is placed under
	/// "Parent/Parent_Title/Title" inside the effect.
	/// </summary>
	public void EffectPlayExtra(Brinotor.AdvCommand_PlayObjExtra adv){
		
		Brinotor.EffectObj	effectObj = SingletonMonoBehaviour<AllCsvList>.instance.GetEffect2Id( adv.EffectId );

		string _path = Brinotor.KotodamaCommon.EffectObjectFileName(effectObj.ObjectId);

		if(adv.CacheOnly){
			Debug.Log("EffectPlayExtra:CacheOnly!"+_path);
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(_path);

			string _path2 = Brinotor.KotodamaCommon.NextTrailerFileName(advScript.scriptId, adv.ExtraId);
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync(_path2);
			
			return;
		}else{
			LoadEffectCount++;
			Debug.Log("EffectPlayExtra:"+_path);
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(_path, (resData)=>{
				
				string _path2 = Brinotor.KotodamaCommon.NextTrailerFileName(advScript.scriptId, adv.ExtraId);
				
				SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(_path2, (resData2)=>{
					
					GameObject selfObj = effectLoadFinish2Create(resData, effectObj, adv.EffectSystemNo);
					
					GameObject extObj = (GameObject)Instantiate(resData2.obj);
					NguiSupport.SetParent(extObj, selfObj.transform.FindChild("Parent/Parent_Title/Title"));
				});
			});
		}
	}

	//-----

	private int		LoadEffectCount;
	private bool	LoadEffectEndFlag;
	
	/// <summary>
	/// Stays true for one extra read after the count reaches zero. With one load pending, reads
	/// give true until it finishes; the first read after that sets the flag and still gives true,
	/// and the next gives false. The flag starts false, so the very first read is true even when
	/// nothing was loaded.
	/// </summary>
	public bool IsEffectLoading { 
		get {
			if(LoadEffectCount > 0){
				LoadEffectEndFlag = false;
				return true;
			}
			if(LoadEffectEndFlag == false){
				LoadEffectEndFlag = true;
				return true;
			}
			return false;
		}
	}
	
	//-----
	
	public void EffectStop(int system_no){
		
		if(system_no == -1){
			KotodamaEffect.AllDeleteEffectObject();
		}else
		if(system_no == 0){
			KotodamaEffect.AllTriggerEffectObject("Wait_trg");
		}else{
			KotodamaEffect.TriggerEffectObject("Effect"+system_no, "Wait_trg");
		}
	}
	
	//-----
	private bool fadeControllerIsActive{
		get{
			if(FadeNotSkipFlag == false){
				if(advPlaymode == AdvPlayMode.Skip || Controller.instance.TouchUp){
					foreach(FadeCtrl fadeCtrl in FadeCtrlList){
						fadeCtrl.FadeSkip();
					}
				}
			}
			foreach(FadeCtrl fadeCtrl in FadeCtrlList){
				if(fadeCtrl.IsActive == true){
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// fade_idx is 1-based and must be 1 to 4. Any other value ignores the whole call, including
	/// the skip flag. There is one skip flag for all layers, so the last call sets it for every
	/// layer.
	/// </summary>
	public void SetFadeControll(string trg_name, int fade_idx, int speed_idx, bool not_skip_flag){
		Debug.Log("SetFadeControll:fade_idx="+fade_idx+"/speed_idx="+speed_idx+"/trg_name="+trg_name);
		if(1 <= fade_idx && fade_idx <= 4){
			FadeCtrl fadeCtrl = FadeCtrlList[fade_idx-1];
			fadeCtrl.SetFadeSpeedIdx(speed_idx);
			fadeCtrl.SetFadeTrigger(trg_name);
			FadeNotSkipFlag = not_skip_flag;
		}
	}
	
	//-----
	
	public void BGSetting(int id){
		// Once the background is set, bgSetAction runs the Wait case, which calls FadeInNoWait.
		kotodamaBG.BGSetting(id, bgSetAction);
	}

	private void bgSetAction(){
		// BGが設定された。フェードイン処理を行う
		SetCharacterFade(CharacterFade.Wait);
	}
	
	//-----

	public enum CharacterFade {
		FadeOut 	= 0,
		FadeIn,
		Wait,
		FadeWait,
	}

	/// <summary>
	/// FadeWait maps to FadeOutNoWait, not to a fade-in; EnterCharacter uses it to hide the
	/// character before fading it in.
	/// </summary>
	public void SetCharacterFade(CharacterFade fade_mode){
		switch(fade_mode){
		case CharacterFade.FadeIn:		// 立ち絵フェードイン
			kotodamaBG.FadeIn();
			break;
		case CharacterFade.FadeOut:		// 立ち絵フェードアウト
			kotodamaBG.FadeOut();
			break;
		case CharacterFade.Wait:		// フェードせず
			kotodamaBG.FadeInNoWait();
			break;
		case CharacterFade.FadeWait:	// ウェイトする
			kotodamaBG.FadeOutNoWait();
			break;
		}
	}
	
	//-----
	
	public void ShakeScreen(int type, float power, float frame){
		
		// The 2D cameras shake at one tenth of the power, so power 5 gives 0.5 on them. Type 1
		// adds Y, type 2 adds X and type 3 adds both. frame is passed as the iTween time and also
		// to the reset coroutine.
		float power2 = power * 0.1f;
		
		Hashtable args = new Hashtable();
		Hashtable args2 = new Hashtable();
		if(type == 1 || type == 3){		// 縦
			args.Add("y", power);
			args2.Add("y", power2);
		}
		if(type == 2 || type == 3){		// 横
			args.Add("x", power);
			args2.Add("x", power2);
		}

		args.Add("time", frame);
		args2.Add("time", frame);
		iTween.ShakePosition(camera3D, args);
		iTween.ShakePosition(camera2D, args2);
		iTween.ShakePosition(camera2D2, args2);

		StartCoroutine(ResetShakePosition(frame));
	}
	
	/// <summary>
	/// Counts frame down by deltaTime, waits another 0.5 seconds, then puts all three cameras back
	/// at local zero. Each shake starts its own reset coroutine, so the first one to end resets
	/// positions even if a later shake is still running.
	/// </summary>
	private IEnumerator ResetShakePosition(float shake_frame){
		while(shake_frame > 0.0f){
			shake_frame -= Time.deltaTime;
			yield return 0;
		}
		yield return new WaitForSeconds(0.5f);

		camera3D.transform.localPosition = Vector3.zero;
		camera2D.transform.localPosition = Vector3.zero;
		camera2D2.transform.localPosition = Vector3.zero;
		Debug.Log("ResetShakePosition");
	}
	
	//-----------------

	public bool LogIsActive{
		get{
			if(logAnimCtrl.IsActive){
				return true;
			}
			return ButtonLog;
		}
	}

	/// <summary>
	/// Ignored while the UI is hidden or a fade is active. Reading the fade state can also skip
	/// fades on a touch.
	/// </summary>
	private void ButtonLogClick(){
		if(ButtonClose){ return; }
		if(fadeControllerIsActive){ return; }

		ButtonLogFlag( !ButtonLog );
	}

	/// <summary>
	/// Opening walks the whole LogList each time, but LogItemSet skips entries already marked
	/// IsSet, so each row is built only once. idx counts every entry, so new rows land below the
	/// existing ones.
	/// </summary>
	private void ButtonLogFlag(bool flag){
		ButtonLog = flag;
		if(ButtonLog){			// 開く
			logAnimCtrl.SetTrigger("Play_trg");
			int idx = 0;
			foreach(AdvTextLog log in advTextMessage.LogList){
				LogItemSet(log, idx++);
			}
		}else{					// 閉じる
			logAnimCtrl.SetTrigger("Wait_trg");
		}
	}

	/// <summary>
	/// Rows are clones of the LogScrollItem template, placed 101 units apart going down: idx 3 sits
	/// at the template's y minus 303. Column 1 is the name and column 2 the spoken line.
	/// </summary>
	private void LogItemSet(AdvTextLog log, int idx){
		
		if(log.IsSet){ return; }
		log.IsSet = true;

		GameObject go = Instantiate(LogScrollItem) as GameObject;
		go.SetActive(true);
		NguiSupport.SetParent(go, LogScrollView.transform);

		string name  = advScript.GetText(log.logTextId, 1);
		string serif = advScript.GetText(log.logTextId, 2);

		Debug.Log("log.text="+log.logTextId+"/voiceFile="+log.logVoiceFile);
		go.transform.FindChild("Name")	.gameObject.GetComponent<UILabel>().text = name;
		go.transform.FindChild("Serif")	.gameObject.GetComponent<UILabel>().text = serif;
		
		float x;
		float y;
		x = LogScrollItem.transform.localPosition.x;
		y = LogScrollItem.transform.localPosition.y - (101 * idx);
		go.transform.localPosition = new Vector3(x, y, 0.0f);

		// ヴォイス再生ボタン
		if(log.logVoiceFile.CompareTo(string.Empty) == 0){
			go.transform.FindChild("btnVoice")	.gameObject.SetActive(false);
		}else{
			AdvTextLogVoiceButton advTextLogVoiceButton = go.transform.FindChild("btnVoice").gameObject.AddComponent<AdvTextLogVoiceButton>();
			advTextLogVoiceButton.Init(log.logVoiceFile);
		}
	}

	/// <summary>
	/// Nothing in this class calls OnClick; NGUI sends OnClick messages to components on the
	/// clicked object. It plays the stored voice at volume 100 and does nothing for an empty file.
	/// </summary>
	public class AdvTextLogVoiceButton : MonoBehaviour {

		private string voiceFile;
		
		public void Init(string voice_file){
			voiceFile = voice_file;
		}
		
		private void OnClick(){

			if(voiceFile.CompareTo(string.Empty) == 0){
				return;
			}

			SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(Brinotor.KotodamaCommon.VoiceFileName(voiceFile), 100);
		}
	}

	//-----

	public void UiButtonDisp(bool flag){
		btnLog	.gameObject.SetActive(flag);
		btnSkip	.gameObject.SetActive(flag);
		btnAuto	.gameObject.SetActive(flag);
		btnClose.gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// Ignored while the UI is hidden by the close button.
	/// </summary>
	private void ButtonSkipClick(){
		if(ButtonClose){ return; }
		
		ButtonSkipFlag( !ButtonSkip );
	}
	
	/// <summary>
	/// Turning skip on forces auto off, so the two modes are never on together when set through
	/// here.
	/// </summary>
	public void ButtonSkipFlag(bool flag){
		ButtonSkip = flag;
		if(ButtonSkip){
			ButtonAutoFlag(false);
			btnSkip.normalSprite = "AdvBgParts0015";
		}else{
			btnSkip.normalSprite = "AdvBgParts0010";
		}
	}
	
	/// <summary>
	/// Auto cannot be toggled during skip; ButtonAutoFlag can still be called directly.
	/// </summary>
	private void ButtonAutoClick(){
		if(ButtonClose){ return; }
		// （Skip中は速度切り替え機能は使用できなくなる）
		if(ButtonSkip){ return; }

		ButtonAutoFlag( !ButtonAuto );
	}
	
	/// <summary>
	/// Auto on turns off the controller's auto-sleep; auto off turns it back on, passing 30.0f.
	/// </summary>
	public void ButtonAutoFlag(bool flag){

		ButtonAuto = flag;
		if(ButtonAuto){
			btnAuto.normalSprite = "AdvBgParts0014";
			Controller.instance.AutoSleepOff();
		}else{
			btnAuto.normalSprite = "AdvBgParts0013";
			Controller.instance.AutoSleepOn(30.0f);
		}
	}
	
	//-----------------

	private void ButtonCloseClick(){
		if(fadeControllerIsActive){ return; }
		
		ButtonCloseFlag(true);
	}
	
	/// <summary>
	/// When ButtonCloseWait is set, one call is swallowed and the flag cleared. Hiding sets the UI
	/// alpha to 0 and turns skip and auto off; showing sets the alpha back to 1.
	/// </summary>
	public void ButtonCloseFlag(bool flag){
		if(ButtonCloseWait){		// 緊急処置
			ButtonCloseWait = false;
			return;
		}
		
		ButtonClose = flag;
		if(ButtonClose){		// POPで文章、ボタンを隠す
			UiAlphaSet.color = new Color(1f, 1f, 1f, 0.0f);
			ButtonSkipFlag(false);
			ButtonAutoFlag(false);
		}else{
			UiAlphaSet.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	//-----------------

	private void TextNextClick(){
		Debug.Log("TextNextClick");
		// Only raises a flag for the text message to read; nothing advances here.
		advTextMessage.TouchFlag = true;
	}
	
	//-----------------

	public delegate void ChoiceEndDelegate(string target_string, int param);

	/// <summary>
	/// Shared by ChoiceOpen, TouchChoiceOpen and SystemWindowOpen, so each of them replaces the
	/// others' callback and target.
	/// </summary>
	private ChoiceEndDelegate choiceEndDelegate;
	private string			  targetValueNo;
	
	/// <summary>
	/// The text row id comes from a script value: column 1 is the prompt and columns 2 to 4 are the
	/// options. An empty third option leaves its button unstarted. With RandFlag and two options,
	/// the buttons swap 50/50. With three, Range(0,300) splits into six 50-wide bands, one per
	/// order, each with a 1 in 6 chance. Each option keeps its own value 1, 2 or 3 wherever it
	/// appears, so the callback gets the option's value, not its screen position.
	/// </summary>
	public void ChoiceOpen(Brinotor.AdvCommand_SelectMessage adv, ChoiceEndDelegate c_end_delegate){
		
		CloseTalkWindow();
		
		int _id = advMain.GetCommand2Value( adv.TextValueId );
		
		string info    = advScript.GetText(_id, 1);
		string choice1 = advScript.GetText(_id, 2);
		string choice2 = advScript.GetText(_id, 3);
		string choice3 = advScript.GetText(_id, 4);

		choiceInfo.ChoiceStart(info, 0);
		if(adv.RandFlag){
			if(choice3.CompareTo(string.Empty) == 0){
				int _rand = Random.Range(0, 100);
				if(_rand < 50){
					choice01.ChoiceStart(choice1, 1);
					choice02.ChoiceStart(choice2, 2);
				}else{
					choice02.ChoiceStart(choice1, 1);
					choice01.ChoiceStart(choice2, 2);
				}
			}else{
				int _rand = Random.Range(0, 300);
				if(_rand < 50){
					choice01.ChoiceStart(choice1, 1);
					choice02.ChoiceStart(choice2, 2);
					choice03.ChoiceStart(choice3, 3);
				}else
				if(_rand < 100){
					choice01.ChoiceStart(choice1, 1);
					choice03.ChoiceStart(choice2, 2);
					choice02.ChoiceStart(choice3, 3);
				}else
				if(_rand < 150){
					choice02.ChoiceStart(choice1, 1);
					choice01.ChoiceStart(choice2, 2);
					choice03.ChoiceStart(choice3, 3);
				}else
				if(_rand < 200){
					choice02.ChoiceStart(choice1, 1);
					choice03.ChoiceStart(choice2, 2);
					choice01.ChoiceStart(choice3, 3);
				}else
				if(_rand < 250){
					choice03.ChoiceStart(choice1, 1);
					choice01.ChoiceStart(choice2, 2);
					choice02.ChoiceStart(choice3, 3);
				}else{
					choice03.ChoiceStart(choice1, 1);
					choice02.ChoiceStart(choice2, 2);
					choice01.ChoiceStart(choice3, 3);
				}
			}
		}else{
			choice01.ChoiceStart(choice1, 1);
			choice02.ChoiceStart(choice2, 2);
			choice03.ChoiceStart(choice3, 3);
		}
		
		choiceEndDelegate = c_end_delegate;
		targetValueNo = adv.SetValueNo;

		// A limit above zero starts the countdown animation with that count. Wait_trg is reset to
		// false first so that a leftover value cannot stop it at once.
		ChoiceTimeLimitFlag = false;
		if(adv.TimeLimit > 0){
			ChoiceTimeLimitFlag = true;
			animCountDown.SetInteger("Count_int", adv.TimeLimit);
			animCountDown.SetBool("Wait_trg", false);
			animCountDown.SetTrigger("Play_trg");
			
			StartCoroutine( CountDownSE() );
		}
	}

	/// <summary>
	/// The picked button plays Select and the others NonSelect. The countdown is told to wait only
	/// if it is not already waiting, and then the callback receives this button's value.
	/// </summary>
	private void Choice01OnClick(){
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		choiceInfo.ChoiceClose();
		
		choice01.ChoiceSelect();
		choice02.ChoiceNonSelect();
		choice03.ChoiceNonSelect();
		if(animCountDown.IsWaitCheck == false){
			animCountDown.SetTrigger("Wait_trg");
		}
		choiceEndDelegate(targetValueNo, choice01.selectValue);
	}
	
	private void Choice02OnClick(){
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		choiceInfo.ChoiceClose();
		
		choice01.ChoiceNonSelect();
		choice02.ChoiceSelect();
		choice03.ChoiceNonSelect();
		if(animCountDown.IsWaitCheck == false){
			animCountDown.SetTrigger("Wait_trg");
		}
		choiceEndDelegate(targetValueNo, choice02.selectValue);
	}
	
	private void Choice03OnClick(){
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		choiceInfo.ChoiceClose();
		
		choice01.ChoiceNonSelect();
		choice02.ChoiceNonSelect();
		choice03.ChoiceSelect();
		if(animCountDown.IsWaitCheck == false){
			animCountDown.SetTrigger("Wait_trg");
		}
		choiceEndDelegate(targetValueNo, choice03.selectValue);
	}
	
	private bool ChoiceTimeLimitFlag;
	/// <summary>
	/// A timeout is noticed here: when a limit was set and the countdown is back in its wait state
	/// and no longer playing, every button closes unselected and touch reaction ends. No callback
	/// fires in that case. The result stays busy while any button is active or animating, or while
	/// the character is in touch reaction mode.
	/// </summary>
	public bool ChoiceIsActive{
		get{
			if(ChoiceTimeLimitFlag && (animCountDown.IsActive == false) && (animCountDown.IsWaitCheck == true)){
				
				choiceInfo.ChoiceClose();
				choice01.ChoiceNonSelect();
				choice03.ChoiceNonSelect();
				choice02.ChoiceNonSelect();
				
				ChoiceTimeLimitFlag = false;
				
				advCharacter.ADVTouchReactionModeOff();
			}
			
			if(	 choice01.IsActive ||
				 choice02.IsActive ||
				 choice03.IsActive ||
				 choiceInfo.IsActive
			){
				return true;
			}
			if(advCharacter.IsTouchReactionMode()){
				return true;
			}
			return false;
		}
	}

	//-----

	public void TouchChoiceOpen(Brinotor.AdvCommand_TouchSelect adv, ChoiceEndDelegate c_end_delegate){
		
		CloseTalkWindow();
		
		string _info    = advScript.GetText(adv.TextId, 1);

		choiceInfo.ChoiceStart(_info, 0);
		
		choiceEndDelegate = c_end_delegate;
		targetValueNo     = adv.SetValueNo;

		advCharacter.ADVTouchReactionModeOn( TouchOnClick );

		ChoiceTimeLimitFlag = false;
		if(adv.TimeLimit > 0){
			ChoiceTimeLimitFlag = true;
			animCountDown.SetInteger("Count_int", adv.TimeLimit);
			animCountDown.SetBool("Wait_trg", false);
			animCountDown.SetTrigger("Play_trg");
			
			StartCoroutine( CountDownSE() );
		}
	}

	/// <summary>
	/// Waits one frame after starting the sound so the countdown can leave its wait state. It then
	/// loops until the countdown is waiting and inactive again, whether through timeout or a pick,
	/// and then stops the sound.
	/// </summary>
	IEnumerator CountDownSE(){
		KotodamaSound.PlaySEDucking(KotodamaSound.SeList.AdvCoutDown);
		yield return 0;
		while(animCountDown.IsWaitCheck == false || animCountDown.IsActive == true){
			yield return 0;
		}
		KotodamaSound.StopSE();
		Debug.Log("CountDownSE yield break");
	}

	private void TouchOnClick(int touch_pos){
		Debug.Log("TouchOnClick"+touch_pos);
		choiceInfo.ChoiceClose();
		if(animCountDown.IsWaitCheck == false){
			animCountDown.SetTrigger("Wait_trg");
		}
		choiceEndDelegate(targetValueNo, touch_pos);
		
		advCharacter.ADVTouchReactionModeOff();
	}

	//-----
	
	public void SystemWindowOpen(Brinotor.AdvCommand_SystemMessage adv, ChoiceEndDelegate c_end_delegate){
		
		CloseTalkWindow();
		
		string _text    = advScript.GetText(adv.TextId, 1);
		string _choice1 = advScript.GetText(adv.TextId, 2);
		string _choice2 = advScript.GetText(adv.TextId, 3);
		string _choice3 = advScript.GetText(adv.TextId, 4);
		
		targetValueNo     = adv.SetValueNo;
		choiceEndDelegate = c_end_delegate;
		
		ststemWindowCtrl.SystemWindowOpen(_text, _choice1, _choice2, _choice3, SystemWindowClick);
	}
	
	private void SystemWindowClick(int param){
		choiceEndDelegate(targetValueNo, param);
	}
	
	public bool SystemIsActive{
		get{
			return ststemWindowCtrl.IsActive;
		}
	}
	
	//-----
	
	public void EyeCatchPlay(int eye_catch_no){
		
		// Nothing in this class turns UIGameObject back on.
		UIGameObject.SetActive(false);
		
		eyeCatchPlayStep = EffectPlayStep.Loading;
		
		// The number is zero-padded to four digits, so 7 becomes "EyeCatch/EyeCatch0007".
		string _path = "EyeCatch/EyeCatch" + string.Format("{0:0000}", eye_catch_no);
		
		Debug.Log("EyeCatchPlay:"+_path);
		
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(_path, EyeCatchLoadFinishDelegate);
	}

	/// <summary>
	/// Registers under "eyeCatch" for IsEyeCatchActive, then sends a not-skippable Wait_trg to fade
	/// layer 1.
	/// </summary>
	private void EyeCatchLoadFinishDelegate(ResourceData resData){
		
		GameObject resObj = (GameObject)Instantiate(resData.obj);
		
		NguiSupport.SetParent(resObj, EyeCatchObject.transform);
		
		KotodamaEffect kotodamaEffect = resObj.AddComponent<KotodamaEffect>();
		kotodamaEffect.SetTrigger("Play_trg");
		kotodamaEffect.AutoDestroy = true;
		kotodamaEffect.DictName = EYECATCH_OBJECT_NAME;
		kotodamaEffect.endDelegate = EyeCatchEnd;
		
		eyeCatchPlayStep = EffectPlayStep.Active;
		
		SetFadeControll("Wait_trg", 1, 1, true);
	}
	
	/// <summary>
	/// Does nothing for story kind 3 or when IsWorkFlag is set. For a story not yet cleared, it
	/// starts fade layer 3 and opens the result window for the current character; for a cleared
	/// one, it fades layer 1.
	/// </summary>
	private void EyeCatchEnd(){
		
		if(advScript.storyKind == 3){		// 次章予告の場合
			return;
		}

		if(advScript.IsWorkFlag == false){
			if(advScript.IsClearFlag == false){									//     未クリア
				SetFadeControll("FadeWait0002_trg", 3, 1, true);			// 白フェード
				
				resultWindowFlag = true;
				ResultWindowAnimCtrl.SetBool("Play_trg", true);

				ResultWindowAnimCtrl.SetInteger("CharaNo_int", Brinotor.KotodamaCommon.NowCharaNo);	// 対象キャラNO
			}else{															//     クリア済
				SetFadeControll("FadeWait0001_trg", 1, 1, true);			// すぐ消す
			}
		}
	}
	
	//-----
	
	public void RewardOpen(HttpRecvData_story_Clear recvData, System.Action end_action){

		if (recvData != null) {
			List<ShowPrize> sp_list = new List<ShowPrize>();
			if (recvData.showPrizeStory != null) {
				sp_list.AddRange(recvData.showPrizeStory);
			}
			if (recvData.showPrizeRelashipLv != null) {
				sp_list.AddRange(recvData.showPrizeRelashipLv);
			}
			if (recvData.showPrizeCommon != null) {
				sp_list.AddRange(recvData.showPrizeCommon);
			}

			if (sp_list.Count > 0) {
				rewardWindowCtrl2.Open ();

				int reg_limit_story_id = KotodamaDataManager.m_general.chara1LastStoryId;
				switch (Brinotor.KotodamaCommon.NowCharaNo) {
				case 1:
					reg_limit_story_id = KotodamaDataManager.m_general.chara1LastStoryId;
					break;
				case 2:
					reg_limit_story_id = KotodamaDataManager.m_general.chara2LastStoryId;
					break;
				case 3:
					reg_limit_story_id = KotodamaDataManager.m_general.chara3LastStoryId;
					break;
				case 4:
					reg_limit_story_id = KotodamaDataManager.m_general.chara4LastStoryId;
					break;
				}

				if(advScript.storyId == reg_limit_story_id){	// 物語の終わり
					rewardWindowCtrl2.AddStoryEnd();
				}

				rewardWindowCtrl2.SetPrizeList(sp_list, ststemWindowCtrl, end_action);
				return;
			}
		}
		Debug.Log("RewardOpen!sp_list==0");
		end_action();
	}
	
	//-----
	
	public void WebViewOpen(Brinotor.AdvCommand_WebView adv){
		webViewer.OpenWindow((m_BrowserUrl.Id)adv.WebId, adv.AddUrl);
	}
	
	//-----

	public bool EnterCharacter(int chara_no, string ex_motion, bool fade_check){
		// Always returns true. With fade_check, the character is hidden first, and the coroutine
		// waits for the model to load, pauses 0.1 seconds, fades it in and clears
		// CharaEnterCoroutin, which IsActive watches.
		advCharacter.EnterCharacter(chara_no, ex_motion);
		
		if(fade_check){			// キャラ表示演出
			SetCharacterFade(CharacterFade.FadeWait);
			CharaEnterCoroutin = true;
			StartCoroutine(EnterCharacter());
		}else{
			SetCharacterFade(CharacterFade.Wait);
		}
		return true;
	}
	
	private IEnumerator EnterCharacter(){
		while(advCharacter.IsLoading){
			yield return 0;
		}
		yield return new WaitForSeconds(0.1f);
		SetCharacterFade(CharacterFade.FadeIn);
		CharaEnterCoroutin = false;
	}
	
	public bool CharaEnterCoroutin { get; set; }
	
	/// <summary>
	/// With fade_check, the model is removed only after the fade-out ends: 0.1 seconds, then a wait
	/// until kotodamaBG is inactive. Without it, the model is removed at once and no fade is
	/// started.
	/// </summary>
	public bool ExitCharacter(bool fade_check){
		if(fade_check){
			CharaExitCoroutin = true;
			
			SetCharacterFade(CharacterFade.FadeOut);
			StartCoroutine(ExitCharacter());
		}else{
			advCharacter.ExitCharacter();
		}
		return true;
	}
	
	private IEnumerator ExitCharacter(){
		yield return new WaitForSeconds(0.1f);
		while(kotodamaBG.IsActive){
			yield return 0;
		}
		advCharacter.ExitCharacter();
		CharaExitCoroutin = false;
	}
	
	public bool CharaExitCoroutin { get; set; }
	
	//-----

	private class ChoiceButton {

		public delegate void ChoiceDelegate();

		private GameObject				gObj;
		private UIButton				uiBtn;
		private UILabel					uiLabel;
		private AnimatorPlayController	animPlayCtrl;
		private ChoiceDelegate			choiceDelegate;
		private bool					isActive;

		public string	labelText;
		public int		selectValue;

		public bool ChoiceFlag { get; private set; }

		public ChoiceButton(GameObject base_obj, ChoiceDelegate choice_delegate = null){
			gObj = base_obj;
			uiLabel = gObj.transform.FindChild("Window/Label").gameObject.GetComponent<UILabel>();
			animPlayCtrl = gObj.AddComponent<AnimatorPlayController>();

			if(choice_delegate != null){
				uiBtn = gObj.transform.FindChild("Window").gameObject.GetComponent<UIButton>();
				choiceDelegate = choice_delegate;
				EventDelegate.Add( uiBtn.onClick, OnClick );
			}
		}

		private void OnClick(){
			choiceDelegate();
		}

		/// <summary>
		/// Busy while the animator plays, while it is outside its wait state, or while the button
		/// is open and waiting for a pick.
		/// </summary>
		public bool IsActive{
			get{
				if(animPlayCtrl.IsActive){
					return true;
				}
				if(animPlayCtrl.IsWaitCheck == false){
					return true;
				}
				return isActive;
			}
		}

		public void ChoiceStart(string str, int select_value){
			// An empty string leaves the button untouched and inactive, so that option never
			// shows. Leftover bools are cleared before Play_trg so that an earlier select or close
			// cannot carry over.
			if(str.CompareTo(string.Empty) == 0){
				return;
			}
			animPlayCtrl.SetBool("Select_trg", false);
			animPlayCtrl.SetBool("NonSele_trg", false);
			animPlayCtrl.SetBool("Wait_trg", false);
			animPlayCtrl.SetTrigger("Play_trg");

			uiLabel.text = str;
			ChoiceFlag = false;
			isActive = true;
			labelText = str;
			selectValue = select_value;
		}

		public void ChoiceSelect(){
			if(isActive){
				animPlayCtrl.SetTrigger("Select_trg");
				ChoiceFlag = true;
				isActive = false;
			}
		}

		public void ChoiceNonSelect(){
			if(isActive){
				animPlayCtrl.SetTrigger("NonSele_trg");
				isActive = false;
			}
		}

		public void ChoiceClose(){
			if(isActive){
				animPlayCtrl.SetTrigger("Wait_trg");
				isActive = false;
			}
		}
	}
}
