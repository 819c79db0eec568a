/*
 * Plays a character's scripted "Ex" performance. One of the playExMotion entry points sets a voice
 * file, which starts an async preload, and hands a script string to KotodamaExScript. Awake
 * registers a handler for each script command type, and the script calls these back with string
 * parameter lists while Update steps it. The handlers drive the animators, eyes, lipsync, camera,
 * fade and effects. Update holds the script until IsVoiceCache is true, and it clears IsActive
 * once the script has ended and the camera reports no script move.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Brinotor;

public class KotodamaExMotion : MonoBehaviour {

	// ネストの関係上、ボイスはここで持たせてある
	public string _voiceFile = string.Empty;
	/// <summary>
	/// The setter calls ExVoiceCache, so each assignment resets IsVoiceCache and starts a new
	/// preload.
	/// </summary>
	string VoiceFile
	{
		get{ return _voiceFile; }
		set{ _voiceFile = value; ExVoiceCache(); }
	}
	[HideInInspector]
	public KotodamaCamera kotodamaCamera;
	[HideInInspector]
	public GameObject effect2dYard;
	[HideInInspector]
	FadeCtrl	fadeCtrl;
	public bool IsActive{get; private set;}
	public bool IsStart{get; private set;}
	/// <summary>
	/// Awake sets this, and the first Update clears it, sets IsStart and returns without running
	/// debug triggers or the script that frame.
	/// </summary>
	bool IsStartWait{get; set;}

	public KotodamaExScript exScript;
	KotodamaAnimator kotodamaAnimator;
	KotodamaAnimator kotodamaAnimator2;
	KotodamaEye	     kotodamaEye;
	KotodamaLipsync	 kotodamaLip;
	KotodamaModel	 kotodamaMdl;
	
	public bool debug_trg;
	public bool debug_burst_trg;
	public bool debug_stop_trg;
	public int debug_card_id;
	public string debug_lastplay_ex;
	public bool debugLogDump;
	public string exMotionFile=string.Empty;

	
	void Awake(){
		kotodamaMdl	  = GetComponent<KotodamaModel>();
		kotodamaAnimator  = GetComponent<KotodamaAnimator>();
		// GetComponent<KotodamaAnimator2> is stored in a KotodamaAnimator field, so
		// KotodamaAnimator2 derives from KotodamaAnimator. It is added when missing, but
		// KotodamaLipsync is expected to exist because it is dereferenced next.
		kotodamaAnimator2 = GetComponent<KotodamaAnimator2>();
		if(!kotodamaAnimator2){
			kotodamaAnimator2 = gameObject.AddComponent<KotodamaAnimator2>();
		}
		kotodamaEye	  = GetComponent<KotodamaEye>();
		kotodamaLip	  = GetComponent<KotodamaLipsync>();
		kotodamaLip.IsLipOff = false;
		// Each command type maps to a handler with the same List<string> signature, and the script
		// invokes these by type.
		exScript = new KotodamaExScript();
		exScript.SetDelegate( KotodamaExScript.ExScriptType.Voice, ExVoicePlay );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.Face, ExFaceMotion );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.Motion, ExMotion );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.CamMot, ExCamMot );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.EyeOn, ExEyeTraceOn );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.EyeOff, ExEyeTraceOff );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.LipOn, ExLipOn );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.LipOff, ExLipOff );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.Effect, ExEffectPlay );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.FaceOn, ExFaceMotionOn );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.FaceOff, ExFaceMotionOff );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.ExCam1, ExCameraMotionPlay1  );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.ExCam2, ExCameraMotionPlay2 );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.ExCamB, ExCameraMotionPlayBurst );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.ExCamB1, ExCameraMotionBurst1 );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.ExCamB2, ExCameraMotionBurst2 );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.Fade, ExFade );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.LipSet, ExLipSet );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.FileMot, ExMotionFile );
		exScript.SetDelegate( KotodamaExScript.ExScriptType.FileMot2, ExMotionFile2 );
		IsStartWait=true;
	}

	/// <summary>
	/// Tracks the two playback loads started by ExVoicePlay, separately from the
	/// voiceCache/lipCache preload flags.
	/// </summary>
	bool	LipLoad;
	bool	VoiceLoad;
	// ボイスロードが終わっているか
	public bool IsVoiceCache;
	bool	voiceCache=false;
	bool	lipCache=false;
	/// <summary>
	/// An empty name counts as cached at once. Otherwise both loads are issued and IsVoiceCache
	/// turns true only after both callbacks have fired, in either order, because each callback
	/// checks both flags.
	/// </summary>
	public void ExVoiceCache(){
		if(VoiceFile.CompareTo(string.Empty)==0){
			IsVoiceCache = true;
			return;
		}
		IsVoiceCache = false;
		voiceCache=false;
		lipCache=false;
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
			KotodamaCommon.VoiceLipFileName(VoiceFile), LipCacheDelegate, CacheLevel.Normal);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
			KotodamaCommon.VoiceFileName(VoiceFile), VoiceCacheDelegate, CacheLevel.Normal);
	}
	void LipCacheDelegate(ResourceData resData)
	{
		Debug.Log("LipCacheDelegate:"+resData.resourceName+"[==]"+VoiceFile);
		lipCache = true;
		if(voiceCache && lipCache){
			IsVoiceCache = true;
		}
	}
	void VoiceCacheDelegate(ResourceData resData)
	{
		Debug.Log("VoiceCacheDelegate:"+resData.resourceName+"[==]"+VoiceFile);
		voiceCache = true;
		if(voiceCache && lipCache){
			IsVoiceCache = true;
		}
	}
	// Ex_Voice
	// ボイスロードが終わっているか
	void finishDelegate(bool name_check_success)
	{
		// Unity's destroyed-object check: a load that finishes after this component is destroyed
		// is ignored.
		if(!this){
			Debug.LogWarning("finishDelegate:!this");
			return;
		}
		// The first load to complete falls through here, and only the second one, with both flags
		// set, proceeds.
		if(VoiceLoad && LipLoad)
		{
			// The name check comes from whichever callback completed second. If it fails because
			// VoiceFile no longer matches the loaded name, both flags reset and nothing plays.
			if(name_check_success==false){
				Debug.LogWarning("name_check_success:failure");
				LipLoad = false;
				VoiceLoad = false;
				return;
			}
			UnityEngine.Object ret;

			// リップシンク読みこみ
			ret = SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource(
								KotodamaCommon.VoiceLipFileName(VoiceFile), CacheLevel.Normal);
			// The lip data is instantiated as a TextAsset and its text starts the sync just before
			// the voice plays.
			if(ret){
				TextAsset file = GameObject.Instantiate(ret) as TextAsset;
				kotodamaLip.StartSync( file.text );
			}
			// サウンド再生
			SingletonMonoBehaviour<SoundPlayer>.instance.playVoice(KotodamaCommon.VoiceFileName(VoiceFile),100);

			// Cleared so the next ExVoicePlay waits for a fresh pair of completions.
			LipLoad = false;
			VoiceLoad = false;
		}
	}
	/// リップロード完了
	void LipLoadDelegate(ResourceData resData)
	{
		Debug.Log("LipLoadDelegate:"+resData.resourceName+"[==]"+VoiceFile);
		LipLoad = true;
		bool name_check_success = (resData.resourceName.CompareTo(KotodamaCommon.VoiceLipFileName(VoiceFile))==0) ? true : false;
		finishDelegate(name_check_success);
	}
	/// ボイスロード完了
	void VoiceLoadDelegate(ResourceData resData)
	{
		Debug.Log ("VoiceLoadDelegate:"+resData.resourceName+"[==]"+VoiceFile);
		VoiceLoad = true;
		bool name_check_success = (resData.resourceName.CompareTo(KotodamaCommon.VoiceFileName(VoiceFile))==0) ? true : false;
		finishDelegate(name_check_success);
	}
	// ボイス再生
	public void ExVoicePlay(List<string> prm_list)
	{
		// With no voice set, the Voice command is ignored.
		if(VoiceFile.CompareTo(string.Empty)==0){
			return;
		}
		// Re-enables automatic lip movement in case an earlier LipOff or LipSet turned it off.
		kotodamaLip.IsLipOff = false;
		LipLoad = false;
		VoiceLoad = false;

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
			KotodamaCommon.VoiceLipFileName(VoiceFile), LipLoadDelegate, CacheLevel.Normal);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
			KotodamaCommon.VoiceFileName(VoiceFile), VoiceLoadDelegate, CacheLevel.Normal);
	}
	
	// FaceMotion
	string lastPlayFaceMotion = string.Empty;
	/// <summary>
	/// Turns off the previously set face bool before setting the new one, so only one stays on. For
	/// example, "A" then "B" sets A false and B true. ExFaceMotionOn/Off leave lastPlayFaceMotion
	/// unchanged.
	/// </summary>
	public void ExFaceMotion(List<string> prm_list)
	{
		debugLog("ExFaceMotion:", prm_list);
		if(lastPlayFaceMotion.CompareTo(string.Empty)!=0){
			kotodamaAnimator2.playMotionBool(lastPlayFaceMotion,false);
		}
		kotodamaAnimator2.playMotionBool(prm_list[0], true);
		lastPlayFaceMotion = prm_list[0];
	}
	public void ExFaceMotionOn(List<string> prm_list)
	{
		debugLog("ExFaceMotionOn:", prm_list);
		kotodamaAnimator2.playMotionBool(prm_list[0], true);
	}
	public void ExFaceMotionOff(List<string> prm_list)
	{
		debugLog("ExFaceMotionOff:", prm_list);
		kotodamaAnimator2.playMotionBool(prm_list[0], false);
	}
	
	// Motion
	public void ExMotion(List<string> prm_list)
	{
		debugLog("ExMotion:", prm_list);
		// Any motion other than "MT00000_00_trg" first sets that bool to false on the animator.
		if (prm_list[0].CompareTo("MT00000_00_trg")==0)
		{
			kotodamaAnimator.playMotionBase(prm_list[0],-1);
		}
		else
		{
			kotodamaAnimator.playMotionBool("MT00000_00_trg",false);
			kotodamaAnimator.playMotionBase(prm_list[0],-1);
		}
	}
	
	// CameraMotion
	public void ExCamMot(List<string> prm_list)
	{
		debugLog("ExCamMot:", prm_list);
		// Only this handler checks for a missing camera; the ExCam, burst and StopExMotion paths
		// dereference it directly.
		if(kotodamaCamera!=null){
			kotodamaCamera.playMotionBase(prm_list[0]);
		}
	}
	
	// EyeTraceOn
	public void ExEyeTraceOn(List<string> prm_list)
	{
		// A non-numeric index throws before tracing is enabled.
		int idx = int.Parse(prm_list[0]);
		debugLog("ExEyeTraceOn:", prm_list);
		kotodamaEye.TargetIdxChange(idx);
		kotodamaEye.traceFlag = true;
	}
	
	// EyeTraceOff
	public void ExEyeTraceOff(List<string> prm_list)
	{
		debugLog("ExEyeTraceOff:", prm_list);
		kotodamaEye.traceFlag=false;
	}
	
	// LipOn
	public void ExLipOn(List<string> prm_list)
	{
		debugLog("ExLipOn:", prm_list);
		kotodamaLip.IsLipOff = false;
	}
	
	// LipOff
	public void ExLipOff(List<string> prm_list)
	{
		debugLog("ExLipOff:", prm_list);
		kotodamaLip.IsLipOff = true;
	}
	
	// LipSet
	public void ExLipSet(List<string> prm_list)
	{
		debugLog("ExLipOff:", prm_list);
		// Automatic lip movement is switched off so the mouth shape set here (name in [0], open
		// amount in [1]) is not overwritten.
		kotodamaLip.IsLipOff = true;
		float openPar = float.Parse(prm_list[1], CultureInfo.InvariantCulture);
		kotodamaLip.MoveMouth(prm_list[0],openPar);
	}
	
	// ExCameraMotion
	public void ExCameraMotionPlay1(List<string> prm_list)
	{
		// Modes 1–4 select the branches of the switch in ExCameraMotionPlay.
		ExCameraMotionPlay( prm_list, 1 );
	}
	public void ExCameraMotionPlay2(List<string> prm_list)
	{
		ExCameraMotionPlay( prm_list, 2 );
	}
	public void ExCameraMotionBurst1(List<string> prm_list)
	{
		ExCameraMotionPlay( prm_list, 3 );
	}
	public void ExCameraMotionBurst2(List<string> prm_list)
	{
		ExCameraMotionPlay( prm_list, 4 );
	}
	void ExCameraMotionPlay(List<string> prm_list,int mode)
	{
		debugLog("ExCameraMotionPlay"+mode+":", prm_list);
		// Expects eleven parameters: [0] bone id, [1..3] target offset, [4..6] start offset, [7]
		// frame, [8..10] end offset. All are parsed with the invariant culture, so "0.5" reads the
		// same under any locale.
		int obj_id = int.Parse(prm_list[0]);
		float tgt_x = float.Parse(prm_list[1], CultureInfo.InvariantCulture);
		float tgt_y = float.Parse(prm_list[2], CultureInfo.InvariantCulture);
		float tgt_z = float.Parse(prm_list[3], CultureInfo.InvariantCulture);
		float s_pos_x = float.Parse(prm_list[4], CultureInfo.InvariantCulture);
		float s_pos_y = float.Parse(prm_list[5], CultureInfo.InvariantCulture);
		float s_pos_z = float.Parse(prm_list[6], CultureInfo.InvariantCulture);
		float frame = float.Parse(prm_list[7], CultureInfo.InvariantCulture);
		float e_pos_x = float.Parse(prm_list[8], CultureInfo.InvariantCulture);
		float e_pos_y = float.Parse(prm_list[9], CultureInfo.InvariantCulture);
		float e_pos_z = float.Parse(prm_list[10], CultureInfo.InvariantCulture);
		GameObject targetObj = kotodamaMdl.GetModelBornListLink((KotodamaModel.ModelBornList)obj_id);
		// Ids 2 and below use this object itself instead of the looked-up bone, although the
		// lookup still runs first.
		if(obj_id <= 2){
			targetObj = gameObject;
		}

		Vector3 s_pos = new Vector3(s_pos_x, s_pos_y, s_pos_z);
		Vector3 e_pos = new Vector3(e_pos_x, e_pos_y, e_pos_z);
		Vector3 tgt_pos = new Vector3(tgt_x, tgt_y, tgt_z);

		switch(mode){
		case 1:// カメラ ターゲット付き
			kotodamaCamera.PlayScriptMoveTrace(targetObj, tgt_pos, s_pos, e_pos, frame);
			break;
		case 2:// カメラ ターゲットなし
			kotodamaCamera.PlayScriptMove(targetObj, tgt_pos, s_pos, e_pos, frame);
			break;
		case 3:// バースト
			// The burst modes take no target object; the camera places its own target.
			kotodamaCamera.PlayScriptMoveBurs1(tgt_pos, s_pos, e_pos, frame);
			break;
		case 4:// バースト
			kotodamaCamera.PlayScriptMoveBurs2(tgt_pos, s_pos, e_pos, frame);
			break;
		}
	}
	
	// ExCameraMotionBurst
	public void ExCameraMotionPlayBurst(List<string> prm_list)
	{
		debugLog("ExCameraMotionPlayBurst:", prm_list);
		// Parameters: [0..2] start offset, [3] frame, [4] wait.
		float s_pos_x = float.Parse(prm_list[0], CultureInfo.InvariantCulture);
		float s_pos_y = float.Parse(prm_list[1], CultureInfo.InvariantCulture);
		float s_pos_z = float.Parse(prm_list[2], CultureInfo.InvariantCulture);
		float frame = float.Parse(prm_list[3], CultureInfo.InvariantCulture);
		float wait = float.Parse(prm_list[4], CultureInfo.InvariantCulture);
		Vector3 s_pos = new Vector3(s_pos_x, s_pos_y, s_pos_z);

		kotodamaCamera.PlayScriptMoveBurst(s_pos, frame, wait);
	}

	/// <summary>
	/// Clearing IsActive stops Update from stepping the script. Voice and sync are stopped only
	/// while the lipsync reports itself active.
	/// </summary>
	public void StopExMotion() {
		IsActive = false;
		kotodamaLip.IsLipOff = false;
		kotodamaCamera.StopScriptMove();
		if(kotodamaLip.IsActive)
		{
			kotodamaLip.EndSync();
			KotodamaSound.StopVoice();
		}
	}
	
	public void playExMotionCard(Brinotor.Card cd)
	{
		// The card's scene file name is what the FileMot and FileMot2 commands later play.
		exMotionFile = cd.SceneFileName;
		playExMotion(cd.ExMotionScript, cd.Voice);
	}
	public void playExMotionBurst(Brinotor.Card cd) {
		exMotionFile = cd.SceneFileNameBurst;
		playExMotion(cd.ExMotionScriptBurst, cd.VoiceBurst);
	}

	public void playExMotion(string str, string voice_file)
	{
		// The voice is assigned first so its preload is already under way when Update starts
		// gating the script on IsVoiceCache.
		VoiceFile = 	voice_file;
		exScript.InitScript(str);
		IsActive = true;
		
		debug_lastplay_ex = str;
	}
	public void playExMotionLimitation(string str, string voice_file)
	{
		VoiceFile =    voice_file;
		exScript.InitScriptLimitation(str);
		IsActive = true;
		
		debug_lastplay_ex = str;
	}

	// ExFade
	public void ExFade(List<string> prm_list)
	{
		debugLog("ExFade:", prm_list);
		if(fadeCtrl==null){
			return;
		}
		// [0] is the trigger name passed to FadeCtrl, and [1] is the fade speed index.
		int fade_idx = int.Parse(prm_list[1]);
		fadeCtrl.SetCardScriptTrigger(prm_list[0]);
		fadeCtrl.SetFadeSpeedIdx(fade_idx);
				
	}
	public void SetFadeObj(GameObject fade_obj){
		if(fade_obj==null){
			return;
		}
		// Each call replaces the controller, while a null argument keeps the current one.
		fadeCtrl = new FadeCtrl(fade_obj);
	}
	
	
	
	// ExEffectPlay:
	public void ExEffectPlay(List<string> prm_list)
	{
		debugLog("ExEffectPlay:", prm_list);
		int eff_id = int.Parse(prm_list[0]);
		// The effect row is looked up by id, and the lambda carries it into the load callback.
		EffectObj eff_obj = SingletonMonoBehaviour<AllCsvList>.instance.GetEffect2Id(eff_id);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
			KotodamaCommon.EffectObjectFileName(eff_obj.ObjectId), (ResourceData resData)=>{
			EffectLoadFinishDelegate(resData,eff_obj);
		}, CacheLevel.Normal);
	}
	void EffectLoadFinishDelegate(ResourceData resData, EffectObj eff_obj)
	{
		// Skipped when the load produced no object or this component has been destroyed.
		if((resData.obj==null) || (this==null)){
			return;
		}
		GameObject chrEffectObj = GameObject.Instantiate(resData.obj) as GameObject;
		// Parenting rules: TargetType 1 goes under the 2D yard, or stays unparented if that yard
		// is null. Otherwise PosType 1 uses this object, PosType 2 the camera, and any other
		// PosType is cast to a model bone index.
		if(eff_obj.TargetType == 1){
			if(effect2dYard!=null){
				NguiSupport.SetParent(chrEffectObj, effect2dYard.transform);
			}
		} else if(eff_obj.PosType == 1){
			KotodamaCommon.SetParent(chrEffectObj, transform);
		} else if(eff_obj.PosType == 2){
			KotodamaCommon.SetParent(chrEffectObj, kotodamaCamera.transform);
		} else {
			KotodamaCommon.SetParent(chrEffectObj, kotodamaMdl.GetModelBornListLink((KotodamaModel.ModelBornList)(eff_obj.PosType)).transform);
		}
		// Set after parenting, so the offsets are local to the chosen parent.
		chrEffectObj.transform.localPosition = new Vector3((float)eff_obj.PosX, (float)eff_obj.PosY, (float)eff_obj.PosZ);
		KotodamaEffect kEffect = chrEffectObj.AddComponent<KotodamaEffect>();
		kEffect.AutoDestroy = true;
		kEffect.DictName = KotodamaEffect.MODEL_SCRIPT_EFFECT;
	}
	
	// ExMotionFile：
	public void ExMotionFile(List<string> prm_list)
	{
		debugLog("ExMotionFile:"+exMotionFile+"/", prm_list);
		// exMotionFile comes from the last card played, so a bare playExMotion call may leave it
		// empty or stale.
		if(exMotionFile.CompareTo(string.Empty)==0){
			Debug.LogError("ExMotionFile　ファイル名が指定されていません");
			return;
		}
		// ファイルModelのスプリング系で問題修正にはSpring無しでやるしかない
		KotodamaSpringManager.IsActiveSystem = false;
		kotodamaAnimator.playMotion( exMotionFile );
	}
	
	// ExMotionFile: EX_MOTION_FILE2
	public void ExMotionFile2(List<string> prm_list)
	{
		debugLog("ExMotionFile:"+exMotionFile+"/", prm_list);
		if(exMotionFile.CompareTo(string.Empty)==0){
			Debug.LogError("ExMotionFile　ファイル名が指定されていません");
			return;
		}
		// Unlike FileMot, springs stay on, and this static flag is set instead.
		KotodamaSpringBone.InitializeExtraForce = true;
		
		kotodamaAnimator.playMotion( exMotionFile );
	}
	
	public void debugLog(string str, List<string> prm_list)
	{
		if (!debugLogDump){
			return;
		}
		// Appends each parameter after " & ". For example, "ExMotion:" with ["A","B"] logs
		// "ExMotion: & A & B".
		foreach(string s in prm_list){
			str  = str+" & "+s;
		}
		Debug.Log(str);
	}
	
	void Start ()
	{

	}
	void Update ()
	{
		if(IsStartWait){
			IsStartWait=false;
			IsStart=true;
			return;
		}
		// With debug_card_id 0, the last script string is replayed with the current voice, which
		// also restarts the preload.
		if(debug_trg)
		{
			debug_trg = false;
			if(debug_card_id!=0){
				playExMotionCard(
					SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Id(debug_card_id)
				);
			} else {
				playExMotion(debug_lastplay_ex, VoiceFile);
			}
		}
		if(debug_burst_trg)
		{
			debug_burst_trg = false;
			if(debug_card_id!=0){
				playExMotionBurst(
					SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Id(debug_card_id)
				);
			}
		}
		if(debug_stop_trg)
		{
			debug_stop_trg = false;
			StopExMotion();
		}
		if(IsActive)
		{
			// The script does not advance until both voice resources are cached, so its timing
			// begins after loading.
			if(!IsVoiceCache){
				return;
			}
			if(exScript.IsActive){
				exScript.Update();
			} else if(!kotodamaCamera.IsExScriptCam) {
				IsActive = false;
			}
		}
	}
}
