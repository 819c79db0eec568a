/*
 * Keeps a set of numbered character model slots, tracks which one is active, and forwards motion,
 * camera, card and dress commands to that slot's KotodamaCharaWork. Slots 1–4 come from assigned
 * objects, and any other number is cloned on first request from a template copy of chara01Obj.
 * Entering a character swaps the active slot and arms a one-shot callback that Update fires once
 * loading ends and a short frame wait has passed. While touch mode is on, Update raycasts through
 * UserModel-layer cameras to turn taps and strokes into body-region numbers. Those numbers drive
 * reactions picked at random from master data, and a small step machine restores the camera after
 * the reaction's voice ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

public class CardModelView : MonoBehaviour
{
	/// <summary>
	/// Value of activeNo meaning no character is active: EnterCharacter rejects it and
	/// ExitCharacter resets to it.
	/// </summary>
	private const int NotActiveNo = 0;
	public GameObject chara01Obj;
	public GameObject chara02Obj;
	public GameObject chara03Obj;
	public GameObject chara04Obj;
	public GameObject camera3DObj;
    public GameObject effect2dYard;
	public GameObject fadeObj;

	/// <summary>
	/// Maps slot number to its scene object and component; InitCharaWorkObj fills 1–4 and
	/// AddCharaWorkObject adds any other number on demand.
	/// </summary>
	private Dictionary<int, CharaWorkObject> charaObjDict = new Dictionary<int, CharaWorkObject>();
	/// <summary>
	/// Clone of chara01Obj numbered 0, kept out of the dictionary and given no component, used only
	/// as the template for slots added later.
	/// </summary>
	private CharaWorkObject CopyBaseWork;

	/// <summary>
	/// Must run before any GetCharaWork or GetCharaObj call, since AddCharaWorkObject reads
	/// CopyBaseWork. Without an assigned chara04Obj, slot 4 is cloned and stored back, so later
	/// chara04Obj checks pass.
	/// </summary>
	void InitCharaWorkObj()
	{
		CopyBaseWork = new CharaWorkObject(chara01Obj, 0);
		DeafaultCharaWorkObject(chara01Obj, 1);
		DeafaultCharaWorkObject(chara02Obj, 2);
		DeafaultCharaWorkObject(chara03Obj, 3);

		if (chara04Obj) {
			DeafaultCharaWorkObject(chara04Obj, 4);
		}
		else {
			AddCharaWorkObject(4);
			chara04Obj = GetCharaObj(4);
		}
	}
	/// <summary>
	/// Wraps an existing object without cloning; Dictionary.Add throws if ch_no is already
	/// registered.
	/// </summary>
	void DeafaultCharaWorkObject(GameObject base_obj, int ch_no)
	{
		CharaWorkObject cwo = new CharaWorkObject(base_obj);
		cwo.InitWork(gameObject, camera3DObj, effect2dYard, fadeObj);

		charaObjDict.Add(ch_no, cwo);
	}

	/// <summary>
	/// A number that is already present returns unchanged, so the lazy callers can call this
	/// freely.
	/// </summary>
	void AddCharaWorkObject(int ch_no)
	{
		if (charaObjDict.ContainsKey(ch_no))
			return;

		CharaWorkObject cwo = new CharaWorkObject(CopyBaseWork.cObj, ch_no);
		cwo.InitWork(gameObject, camera3DObj, effect2dYard, fadeObj);

		charaObjDict.Add(ch_no, cwo);
	}

	/// <summary>
	/// Any number not yet seen, including 0 or negatives, creates a new clone on first request.
	/// </summary>
	KotodamaCharaWork GetCharaWork(int ch_no)
	{
		if (!charaObjDict.ContainsKey(ch_no))
		{
			AddCharaWorkObject(ch_no);
		}
		return charaObjDict[ch_no].cWork;
	}

	GameObject GetCharaObj(int ch_no)
	{
		if (!charaObjDict.ContainsKey(ch_no))
		{
			AddCharaWorkObject(ch_no);
		}
		return charaObjDict[ch_no].cObj;
	}

	/// <summary>
	/// With no active character activeNo is 0, so this creates and returns a slot-0 clone, not
	/// null.
	/// </summary>
	public GameObject activeCharaObj
	{
		get { return GetCharaObj(activeNo); }
	}


	private class CharaWorkObject
	{
		public KotodamaCharaWork cWork;
		public GameObject cObj;

		public CharaWorkObject(GameObject base_obj)
		{
			cObj = base_obj;
		}

		/// <summary>
		/// Copies parent and transform from base_obj and names by number: 7 gives "Chara07", 123
		/// gives "Chara123".
		/// </summary>
		public CharaWorkObject(GameObject base_obj, int chara_no)
		{
			cObj = Instantiate(base_obj) as GameObject;
			KotodamaCommon.SetParent(cObj, base_obj.transform.parent);
			cObj.transform.position = base_obj.transform.position;
			cObj.transform.rotation = base_obj.transform.rotation;
			cObj.transform.localScale = base_obj.transform.localScale;
			if (chara_no >= 100)
				cObj.name = "Chara" + string.Format("{0:000}", chara_no);
			else
				cObj.name = "Chara" + string.Format("{0:00}", chara_no);
		}

		/// <summary>
		/// The component is added to the passed parent, which is this view's GameObject and not
		/// cObj, so that object carries one KotodamaCharaWork per slot.
		/// </summary>
		public void InitWork(GameObject parent, GameObject c3dObj, GameObject eff_yard, GameObject fade_obj)
		{
			cWork = parent.AddComponent<KotodamaCharaWork>();
			cWork.Init(cObj, c3dObj, eff_yard, fade_obj);
		}
	}

	public int ActiveNo
	{
		get { return activeNo; }
	}
	KotodamaCharaWork chara01 { get { return GetCharaWork(1); } }
	KotodamaCharaWork chara02 { get { return GetCharaWork(2); } }
	KotodamaCharaWork chara03 { get { return GetCharaWork(3); } }
	KotodamaCharaWork chara04 { get { return GetCharaWork(4); } }

	int activeNo = 0;		//キャラのアクティブ0=なし/1～=キャラNo
	/// <summary>
	/// Component of the current slot; ExitCharacter resets activeNo but leaves this reference set,
	/// so the forwarders guard on activeNoCheck instead.
	/// </summary>
	[HideInInspector]
	public KotodamaCharaWork activeChara;
	bool activeNoCheck
	{
		get { return (activeNo == 0) ? false : true; }
	}

	/// <summary>
	/// False with no active character; otherwise follows the active slot's loading check, which
	/// holds back the entry callback in Update.
	/// </summary>
	public bool IsLoading
	{
		get { return (activeNo != 0 && activeChara.IsLoadingCheck) ? true : false; }
	}

	/// <summary>
	/// Keeps only cameras under camera3DObj, inactive ones included, whose culling mask contains
	/// the UserModel layer. For layer 9 the tested bit is 1&lt;&lt;9 = 512. SetCameraDepth adjusts
	/// this list and CameraRayCheck casts through it.
	/// </summary>
	void Awake()
	{
		InitCharaWorkObj();

		List<Camera> all_cameras = camera3DObj.transform.GetComponentsInChildren<Camera>(true).ToList();
		foreach (Camera cm in all_cameras)
		{
			if ((cm.cullingMask & (1 << LayerMask.NameToLayer("UserModel"))) != 0)
			{
				cameraList.Add(cm);
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Runs in a fixed order each frame: the spring-bone countdown, then the entry callback, then
	/// touch handling. From 5, the extra force turns off on the fifth Update. With EntryWaitCount
	/// 2, the callback fires on the third non-loading Update and is then cleared, so it runs once.
	/// </summary>
	void Update()
	{
		if (EntryBoneExtraForceWait > 0){
			EntryBoneExtraForceWait--;
			if (EntryBoneExtraForceWait == 0){
				KotodamaSpringBone.InitializeExtraForce = false;
			}
		}

		if (EntryFinishAction != null && !IsLoading) {
			if (EntryWaitCount > 0){
				EntryWaitCount--;
			}
			else {
				EntryFinishAction();
				EntryFinishAction = null;
			}
		}
		TouchUpdate();
	}

	List<Camera> cameraList = new List<Camera>();
	/// <summary>
	/// The burst-camera reset sits inside the loop, so it repeats once per listed camera; with an
	/// empty list nothing is reset.
	/// </summary>
	public void SetCameraDepth(float depth, float f_view)
	{
		foreach (var cam in cameraList) {
			cam.depth = depth;
			cam.fieldOfView = f_view;

			chara01.SetDefaultBurstCamera();
			chara02.SetDefaultBurstCamera();
			chara03.SetDefaultBurstCamera();
			if (chara04Obj) {
				chara04.SetDefaultBurstCamera();
			}
		}
	}

	/// <summary>
	/// Like the other forwarders below, does nothing, or returns false, while no character is
	/// active.
	/// </summary>
	public void DefaultMotion()
	{
		if (!activeNoCheck)
			return;

		activeChara.DefaultMotion();
	}

	public void DebugModelCaptureStart(string str)
	{
		if (!activeNoCheck)
			return;

		activeChara.DebugModelCaptureStart(str);
	}

	public bool DebugModelCaptureIsEnd()
	{
		if (!activeNoCheck)
			return false;

		return activeChara.DebugModelCaptureIsEnd();
	}

	public bool SetCard2Stop(int card_id)
	{
		if (!activeNoCheck)
			return false;

		return activeChara.SetCard(card_id);
	}

	public bool SetCard2Stop(Brinotor.Card cd)
	{
		if (!activeNoCheck)
			return false;

		return activeChara.SetCard(cd);
	}

	/// <summary>
	/// Works whether or not the slot is active; numbers outside 1–4 are ignored, and 4 only when
	/// chara04Obj exists.
	/// </summary>
	public void SetDressChangenotActive(int chara_no, int dressset_id)
	{
		switch (chara_no) {
		case 1: chara01.SetDressSetId(dressset_id); break;
		case 2: chara02.SetDressSetId(dressset_id); break;
		case 3: chara03.SetDressSetId(dressset_id); break;
		case 4:
			if (chara04Obj) {
				chara04.SetDressSetId(dressset_id);
			}
			break;
		}
	}

	public void SetDressChange(DressSet dress_set)
	{
		if (!activeNoCheck)
			return;

		activeChara.SetDressSet(dress_set);
	}

	/// <summary>
	/// Replaces any pending callback, so only the latest entry's action fires, and null leaves
	/// nothing pending. Also enables spring-bone extra force, which Update turns off after five
	/// frames.
	/// </summary>
	public void LoadFinishOneAction(System.Action entry_action)
	{
		Debug.Log("------------------------------------------------------------------------------------LoadFinishOneAction");

		EntryFinishAction = entry_action;
		EntryWaitCount = ENTRY_WAIT;

		KotodamaSpringBone.InitializeExtraForce = true;
		EntryBoneExtraForceWait = 5;	//10では遅い


	}
		
	public void ExMotionStop()
	{
		if (!activeNoCheck)
			return;

		activeChara.StopExMotion();
	}

	/// <summary>
	/// A true result only means a character was active, not that the motion started.
	/// </summary>
	public bool ExMotionSet(string ex_motion, string voice_file)
	{
		if (!activeNoCheck)
			return false;

		activeChara.SetExMotion(ex_motion, voice_file);
		return true;
	}

	public void MotionEndBool(bool flag)
	{
		if (!activeNoCheck)
			return;

		activeChara.MotionEndBool(flag);
	}

	/// <summary>
	/// Extra Update frames to wait after loading ends before the entry callback runs.
	/// </summary>
	const int ENTRY_WAIT = 2;
	#region キャライン
	public bool EnterCharacter(int chara_no)
	{
		return EnterCharacter(chara_no, string.Empty, string.Empty, (System.Action)null);
	}
	public bool EnterCharacter(int chara_no, string ex_motion)
	{
		return EnterCharacter(chara_no, ex_motion, string.Empty, (System.Action)null);
	}
	public bool EnterCharacter(int chara_no, string ex_motion, string voice_file)
	{
		return EnterCharacter(chara_no, ex_motion, voice_file, (System.Action)null);
	}
	public bool EnterCharacter(int chara_no, System.Action entry_action)
	{
		return EnterCharacter(chara_no, string.Empty, string.Empty, entry_action);
	}
	/// <summary>
	/// Entering slot 0, or the slot that is already active, returns false and drops entry_action.
	/// Otherwise hides the old slot, shows the new one (creating it if needed), starts the optional
	/// entry motion, then arms the callback. ex_motion must not be null because CompareTo is called
	/// on it.
	/// </summary>
	public bool EnterCharacter(int chara_no, string ex_motion, string voice_file, System.Action entry_action)
	{
		if (chara_no == NotActiveNo)
			return false;

		if (activeNo == chara_no)
			return false;

		if (activeNoCheck)
			activeChara.SetActive(false);

		activeNo = chara_no;
		activeChara = GetCharaWork(chara_no);
		activeChara.SetActive(true);

		if (ex_motion.CompareTo(string.Empty) != 0) {
			StartCoroutine(activeChara.EntrySetExMotion(ex_motion, voice_file));
		}

		LoadFinishOneAction(entry_action);

		return true;
	}


	/// <summary>
	/// Pending one-shot entry callback and its frame counters, all set by LoadFinishOneAction and
	/// counted down in Update.
	/// </summary>
	System.Action EntryFinishAction;
	int EntryWaitCount=0;
	int EntryBoneExtraForceWait=0;

	//adv,createでUserデータを入ったら読み込んでenter
	public bool EnterUser(System.Action entry_action)
	{
		// Only slots 1–4 switch to User load mode before entering; any other NowCharaNo enters
		// with its mode unchanged.
		int chara_no = KotodamaCommon.NowCharaNo;

		switch (chara_no) {
		case 1: chara01.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;
		case 2: chara02.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;
		case 3: chara03.SetModelAwake(KotodamaModel.AwakeLoadMode.User); break;
		case 4:
			if (chara04Obj) {
				chara04.SetModelAwake(KotodamaModel.AwakeLoadMode.User);
			}
			break;
		}
		return EnterCharacter(chara_no, entry_action);
	}


	//create,advで敵名Policeで読み込んでenter(httpGetAndEnterEnemy)
	public bool EnterEnemy(System.Action entry_action)
	{
		// Unlike EnterUser, any enemy number gets a slot, created if needed, and is set to Enemy
		// mode before entering.
		int chara_no = KotodamaCommon.EnemyCharaNo;

		Debug.Log("EnterEnemy=" + chara_no);

		var chr = GetCharaWork(chara_no);
		chr.SetModelAwake(KotodamaModel.AwakeLoadMode.Enemy);

		return EnterCharacter(chara_no, entry_action);
	}
	/// <summary>
	/// Returns true at once; the entry happens later in GetEnemyData's callback, so the result says
	/// nothing about whether the entry succeeded.
	/// </summary>
	public bool HttpGetAndEnterEnemy(int enemy_id, System.Action entry_action)
	{
		SingletonMonoBehaviour<GameMain>.instance.GetEnemyData(enemy_id, () => {
			EnterEnemy(entry_action);
		});
		return true;
	}
	#endregion
	//generally set model load mode
	public void SetUserDressMode()
	{
		// Only the preset slots switch to Adv mode (slot 4 only if its object exists); cloned
		// slots keep their mode.
		chara01.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		chara02.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		chara03.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		if (chara04Obj) {
			chara04.SetModelAwake(KotodamaModel.AwakeLoadMode.Adv);
		}
	}

	/// <summary>
	/// Leaves activeChara referencing the hidden slot; activeNoCheck keeps the forwarders from
	/// using it.
	/// </summary>
	public bool ExitCharacter()
	{
		if (!activeNoCheck)
			return false;

		activeChara.SetActive(false);
		activeNo = NotActiveNo;

		return true;
	}
	/// <summary>
	/// Without an active character, camera3DObj serves as the returned anchor.
	/// </summary>
	public GameObject GetModelBornObject(KotodamaModel.ModelBornList m_born)
	{
		if (!activeNoCheck)
			return camera3DObj;

		return activeChara.GetModelBornObject(m_born);
	}

	/// <summary>
	/// These frame readers skip the activeNoCheck guard, so they need a character to have been
	/// entered; after exit they report the last one.
	/// </summary>
	public float NowFrame
	{
		get { return activeChara.NowFrame; }
	}
	public float TotalFrame
	{
		get { return activeChara.TotalFrame; }
	}
	public float NormalizedTime
	{
		get { return activeChara.NormalizedTime; }
	}

	//ADVとかで使う カメラコーナー
	public void CameraMotion(string trg_str)
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraMotion(trg_str);
	}
	public void CameraMotion(string bool_str, bool flag)
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraMotion(bool_str, flag);
	}
	public void CameraMotion(string int_str, int param)
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraMotion(int_str, param);
	}

	/// <summary>
	/// Records the chosen mode so the VoiceEnd step restores the same mode after a reaction.
	/// </summary>
	public void CameraTraceMode()
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraTraceMode();
		defaultSceneTraceMode = true;
	}
	public void CameraNormalMode()
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraNormalMode();
		defaultSceneTraceMode = false;
	}
	public void CameraViewSetting()
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraViewSetting();
	}
	public void CameraViewClear()
	{
		if (!activeNoCheck)
			return;

		activeChara.CameraViewClear();
	}

	public void SetCameraTargetStopFlag(bool flag)
	{
		if (!activeNoCheck)
			return;

		activeChara.SetCameraTargetStopFlag(flag);
	}

	public void CameraNormalOn()
	{
		if (!activeNoCheck)
			return;

		activeChara.BaseCameraSetOn();
	}
	public void CameraNormalOff()
	{
		if (!activeNoCheck)
			return;

		activeChara.BaseCameraSetOff();
	}

	/// <summary>
	/// Stays 0 until touch mode has created tHateStatus.
	/// </summary>
	int NowFeeling
	{
		get { return (tHateStatus != null) ? (int)tHateStatus.NowFeeling : 0; }
	}

	/// <summary>
	/// True within 3 s of the last reaction. For a reaction at t=10, TouchUpdate skips raycasts
	/// until t=13 while an extra action is pending.
	/// </summary>
	const float ExtraReactionIntervalTime = 3.0f;
	bool ExtraReactionIntervalCheck()
	{
		return (TouchReactionTime + ExtraReactionIntervalTime > Time.time) ? true : false;
	}
	/// <summary>
	/// True within 1.5 s of the last reaction; a normal tap before t=11.5 in the example above is
	/// dropped.
	/// </summary>
	const float TouchIntervalTime = 1.5f;
	bool TouchIntervalCheck()
	{
		return (TouchReactionTime + TouchIntervalTime > Time.time) ? true : false;
	}

	#region タッチ
	/// <summary>
	/// Feeling must rise above this value before HateRecoveryCheck clears HateLimitOverFlag.
	/// </summary>
	const float HateLimit = -9500;
	const float HateOverAddTime = -1000;

	bool TouchMode = false;
	System.Action<int> TouchAction;

	/// <summary>
	/// Counter compared by conditionKind 2 reaction rows; cleared on every touch reaction.
	/// </summary>
	public void AddCount401()
	{
		count401++;
	}
	void ClearCount401()
	{
		count401 = 0;
	}
	/// <summary>
	/// Returns early when the general touchEnableAndroud setting is 0, so touch mode cannot be
	/// switched on or off. tHateStatus is created on first use and kept. The stroke effect loads
	/// only once, on the first enable.
	/// </summary>
	void TouchReactionMode(bool flag, System.Action<int> reaction_action)
	{
		if(KotodamaDataManager.m_general.touchEnableAndroud == 0)return;

		TouchMode = flag;
		TouchAction = reaction_action;
		if (tHateStatus == null) {
			tHateStatus = new TouchFeelingStatus();
		}

		if (!IsStrokeEntry) {
			if (flag) {
				IsStrokeEntry = true;
				SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync("DragEffect", CreateStrokeEffect, CacheLevel.Normal);
			}
		}
	}

	bool IsStrokeEntry = false;
	AnimatorPlayController strokeAnim;

	/// <summary>
	/// Async load callback; the !this test stops work if this component was destroyed before
	/// loading finished.
	/// </summary>
	void CreateStrokeEffect(ResourceData resData)
	{
		if(!this)return;
		GameObject resObj = Instantiate(resData.obj) as GameObject;
		strokeAnim = resObj.GetComponent<AnimatorPlayController>();
		resObj.SetActive(true);
	}

	/// <summary>
	/// Shows the effect only while the finger is held over the region where the touch began;
	/// firstTouchPos 0 means none.
	/// </summary>
	void SetStrokeEffect()
	{
		if (strokeAnim == null)
		{
			return;
		}
		if(!TouchMode){
			strokeAnim.SetBoolNoCheck("Play_bool",false);
			return;
		}
		Controller cnt = Controller.instance;

		if (firstTouchPos != 0 && firstTouchPos == nowTouchPos && cnt.TouchPress) {
			strokeAnim.SetBoolNoCheck("Play_bool", true);
			strokeAnim.gameObject.transform.localPosition = cnt.TouchWorldPosition;
		}
		else {
			strokeAnim.SetBoolNoCheck("Play_bool", false);
		}
	}

	/// <summary>
	/// The ADV variants also toggle Controller.NotNguiOff around the same mode switch.
	/// </summary>
	public void ADVTouchReactionModeOn(System.Action<int> reaction_action)
	{
		Controller.instance.NotNguiOff = true;
		TouchReactionMode(true, reaction_action);
	}

	public void ADVTouchReactionModeOff()
	{
		Controller.instance.NotNguiOff = false;
		TouchReactionMode(false, null);
	}

	public void TouchReactionModeOff()
	{
		TouchReactionMode(false, null);
	}
	public void TouchReactionModeOn(System.Action<int> reaction_action)
	{
		TouchReactionMode(true, reaction_action);
	}

	public bool IsTouchReactionMode()
	{
		return TouchMode;
	}

	/// <summary>
	/// count401 is cleared even if the tap is then dropped. Extra actions bypass the 1.5 s interval
	/// and set ExtraReactionIntervalFlag for a 3 s hold; other taps within the interval are
	/// ignored. TouchAction receives the region number.
	/// </summary>
	void TouchReactionSet(m_DetailAction mda)
	{
		if(mda == null)return;
		ClearCount401();
		int touchPosNo = tHateStatus.GetTouchPosNo(mda);
		if (tHateStatus.IsMdetailActionExtraCheck(mda)) {
			ExtraReactionIntervalFlag = true;
			Debug.Log("特殊動作割り込み！");
		}
		else if (TouchIntervalCheck()) {
			Debug.Log("TouchIntervalCheck！");
			return;
		}
		ReactionSet(mda.reactionId);
		if (TouchAction != null) {
			TouchAction(touchPosNo);
		}
	}
	KotodamaReactionText reactionText;
	public void InitReactionText(KotodamaReactionText reaction_text)
	{
		reactionText = reaction_text;
	}

	//今の状態からReactionSet内で適合するReactionをランダムに選ぶ
	//Reactionの"リアクションセットひも付け"SetIDで検索する
	public void ReactionSet(int reaction_set_id)
	{
		if (!activeNoCheck)
			return;

		if (reaction_set_id == 0){
			Debug.LogWarning("リアクションセットID=0 何もせず終了");
			return;
		}

		// An empty filtered list yields id 0, and PlayReaction2Id then takes its not-found path
		// unless a master row has that id.
		List<m_ReactionSet> mrs_list = GetReactionSetList(reaction_set_id);

		int reaction_id = GetReactionId(mrs_list);

		PlayReaction2Id(reaction_id);
	}


	/// <summary>
	/// Not guarded by activeNoCheck. Stamps TouchReactionTime, which starts both intervals, and
	/// cancels a pending stroke release. Then it starts motion and voice and sets VoiceWait, so
	/// ReactionStepUpdate later restores the camera.
	/// </summary>
	public void PlayReaction2Id(int reaction_id)
	{
		m_Reaction reac = KotodamaDataManager.getMst<m_Reaction>()
			.Where(p => p.id == reaction_id).FirstOrDefault();
		if (reac != null)
		{
			TouchReactionTime = Time.time;
			StrokeResetStop();
			Debug.Log("Reaction!id=" + reaction_id);

			activeChara.DefaultFaceMotionFlagOff();
			ExMotionSet(reac.motion, reac.voice);					//表情と動作

			if (reactionText != null) {
				reactionText.SetText(reac.textId);
			}

			reactionStep = TouchReactionStep.VoiceWait;
			activeChara.CameraViewClear();
		}
		else
		{
			Debug.LogWarning("リアクション指定 id=0 何もせず終了");
		}
	}

	/// <summary>
	/// Uniform pick; Range's int maximum is exclusive, so Count 3 gives index 0, 1 or 2.
	/// </summary>
	int GetReactionId(List<m_ReactionSet> mrs_list)
	{
		if (mrs_list.Count == 0)
			return 0;

		int random = UnityEngine.Random.Range(0,mrs_list.Count);
		return mrs_list[random].reactionId;
	}
	//キャラ・フィーリング・フロア・難易度
	List<m_ReactionSet> GetReactionSetList(int reaction_set_id)
	{
		var mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(
			p => p.setId==reaction_set_id
			&& p.charaId==activeChara.BaseSeiyuModelNo).ToList();

		Debug.Log("ReactionSet!id="+reaction_set_id);

		// In the create_user scene, or when the active character is not the player's current one,
		// rows are returned without the condition filter.
		if(Application.loadedLevelName.CompareTo(KotodamaCommon.GameSceneName(GameScene.create_user))==0)
			return mrs_list;

		if(activeChara.BaseSeiyuModelNo != KotodamaCommon.NowCharaNo)
			return mrs_list;

		GameSceneStep scene = SingletonMonoBehaviour<GameMain>.instance.
			GetReactionLastScene();

		List<m_ReactionSet> new_list = new List<m_ReactionSet>();

		int rel = KotodamaCommon.myStatus.GetSeiyu().relashipLv;
		int now_hate = NowFeeling;

		// Feeling range is half-open [hateFrom, hateTo), and equal bounds skip it: -5000..0
		// accepts -1 but rejects 0. Relationship uses [from, max) unless both are 0: rel 3 passes
		// 1..5 but not 5..10.
		foreach (var m_cond in mrs_list)
		{
			if (m_cond.hateFrom != m_cond.hateTo
				&& (m_cond.hateFrom > now_hate || now_hate >= m_cond.hateTo))
				continue;

			if (m_cond.conditionKind == 1) {
				if (m_cond.conditionPrm != (int)scene)
					continue;
			}

			if (m_cond.conditionKind == 2) {
				if (m_cond.conditionPrm != count401)
					continue;
			}
			if ((m_cond.relashipLvFrom == 0) && (m_cond.relashipLvMax == 0)) {
				new_list.Add(m_cond);
			}
			else if ((m_cond.relashipLvFrom <= rel) && (rel < m_cond.relashipLvMax)) {
				new_list.Add(m_cond);
			}
		}
		return new_list;
	}

	const int DRESS_FIX_REACTION_SET_ID = 59010;
	/// <summary>
	/// Counts worn dresses per ModelId and finds the largest group: model ids 5, 5, 7 give a
	/// maximum of 2. Tries kind 11 rows with that count first, then kind 12 rows matching the body
	/// dress's ReactionId; if neither matches, nothing plays.
	/// </summary>
	public void DressFixReactionSet()
	{
		if (!activeNoCheck)
			return;

		Debug.Log("DressFixReactionSet");
		Dictionary<int, int> mtido = new Dictionary<int, int>();
		foreach (Dress drs in KotodamaCommon.myDressSetList.NowDressSet.GetDressList())
		{
			if(!mtido.ContainsKey(drs.ModelId)){
				mtido.Add(drs.ModelId, 0);
			}
			mtido[drs.ModelId] = mtido[drs.ModelId] + 1;
		}

		int max_num = 0;
		foreach (int num in mtido.Values){
			if(max_num < num)max_num = num;
		}
		Debug.Log("同一衣装グループ最大数="+max_num);

		var mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(
				p => p.setId==DRESS_FIX_REACTION_SET_ID
				&& p.charaId==activeChara.BaseSeiyuModelNo
				&& p.conditionKind == 11
				&& p.conditionPrm == max_num
				).ToList();
		if (mrs_list.Count > 0)
		{
			PlayReaction2Id(GetReactionId(mrs_list));
			return ;
		}

		Dress drs2 = KotodamaCommon.myDressSetList.NowDressSet.GetDress(DressBase.DressCategory.Body);
		Debug.Log("無かったので服のReactionIdでチェック=" + drs2.ReactionId);
		mrs_list = KotodamaDataManager.getMst<m_ReactionSet>()
			.Where(
				p => p.setId==DRESS_FIX_REACTION_SET_ID
				&& p.charaId==activeChara.BaseSeiyuModelNo
				&& p.conditionKind == 12
				&& p.conditionPrm == drs2.ReactionId
				).ToList();
		if (mrs_list.Count > 0)
		{
			PlayReaction2Id(GetReactionId(mrs_list));
			return ;
		}

		Debug.Log("リアクションなんてなかった！");
	}

	/// <summary>
	/// Plays a fixed motion string and clears the flag once feeling climbs back above HateLimit.
	/// </summary>
	void HateRecoveryCheck()
	{
		if (!HateLimitOverFlag)
			return;

		if (NowFeeling > HateLimit) {
			activeChara.SetExMotion("@Motion@:0:MT00000_00_trg/@Face@:0:FMT00000_00_trg/", null);
			HateLimitOverFlag = false;
		}
	}

	#region タッチ進行
	/// <summary>
	/// With touch mode off, only the reaction step advances. During the 3 s extra hold, raycasts
	/// and the step machine both pause, so a VoiceWait step waits too.
	/// </summary>
	void TouchUpdate()
	{
		if (!TouchMode) {
			ReactionStepUpdate();
			return;
		}

		HateRecoveryCheck();

		if (ExtraReactionIntervalFlag) {
			if (ExtraReactionIntervalCheck()){
				SetStrokeEffect();
				return;
			}
			else
				ExtraReactionIntervalFlag = false;
		}

		RayCheck();

		ReactionStepUpdate();
	}

	TouchReactionStep reactionStep = TouchReactionStep.None;
	/// <summary>
	/// VoiceWait moves to VoicePlay once a voice is active, or straight to VoiceEnd if there is no
	/// voice command. VoicePlay waits for the voice to stop. VoiceEnd restores the camera mode and
	/// releases the press once IsExMotionCommandOver reports false.
	/// </summary>
	void ReactionStepUpdate()
	{
		SetStrokeEffect();
		switch (reactionStep) {
		case TouchReactionStep.VoiceWait:
			if(!activeChara.IsExMotionVoiceCommand())reactionStep = TouchReactionStep.VoiceEnd;		//なければ中断
			else if (SoundPlayer.instance.IsActiveVoice)reactionStep = TouchReactionStep.VoicePlay;	//音声が再生予約されたら再生待ちへ

			break;
		case TouchReactionStep.VoicePlay:
			if (!SoundPlayer.instance.IsActiveVoice){
				reactionStep = TouchReactionStep.VoiceEnd;
			}
			break;

		case TouchReactionStep.VoiceEnd:
			if (!activeChara.IsExMotionCommandOver()) {
				if (defaultSceneTraceMode) {
					CameraTraceMode();
				}
				else {
					CameraNormalMode();
				}
				activeChara.ReleasePressed(true);

				reactionStep = TouchReactionStep.None;
			}
			break;
		}
	}
	/// <summary>
	/// Null until touch reaction mode is first set.
	/// </summary>
	TouchFeelingStatus tHateStatus;

	bool defaultSceneTraceMode = false;
	bool ExtraReactionIntervalFlag = false;
	float TouchReactionTime = 0;
	enum TouchReactionStep
	{
		None = 0,
		VoiceWait,
		VoicePlay,
		VoiceEnd,
	}

	public bool	HateLimitOverFlag=false;
	public int count401 = 0;

	/// <summary>
	/// Picks region 1–11, since 12 is excluded; needs tHateStatus, so touch mode must have been set
	/// before.
	/// </summary>
	public void TouchExtraRand()
	{
		//for test
		nowTouchPos = UnityEngine.Random.Range(1, 12);
		tHateStatus.SetTouch(nowTouchPos);
		TouchReactionSet(tHateStatus.GetLastTouchAction());
	}
	/// <summary>
	/// nowTouchPos resets to 0 each frame and is set only for off-UI input with an active
	/// character.
	/// </summary>
	void RayCheck()
	{
		Controller cnt = Controller.instance;

		bool pressFlag = false;
		nowTouchPos = 0;


		if (cnt.NotNguiPress || cnt.NotNguiTouchDown || cnt.NotNguiTouchUp)
		{
			if(activeNoCheck){
				nowTouchPos = CameraRayCheck();
				// A new touch clears the start region and the accumulated normal distance so
				// strokes are measured afresh.
				if (cnt.NotNguiTouchDown) {
					firstTouchPos = 0;
					hit_normal_distance = 0;
				}
				if (nowTouchPos != 0) {
					if (cnt.NotNguiTouchUp) {
						// A release within MOVE_LIMIT of travel counts as a tap; a longer drag
						// that produced strokes schedules a delayed release.
						if (cnt.PressMoveLength <= Controller.TouchLengthConvert(MOVE_LIMIT)) {
							tHateStatus.SetTouch(nowTouchPos);
							TouchReactionSet(tHateStatus.GetLastTouchAction());
						}
						else if(strokeCount>0){
							StrokeReset();
						}
					}
					else {
						pressFlag = true;
						if (cnt.NotNguiTouchDown) {
							strokeLength = 0;
							strokeCount = 0;
							firstTouch = true;
							firstTouchPos = nowTouchPos;
						}
						else {
							if (nowTouchPos == firstTouchPos) {
								// Each frame over the start region spends at most 7 units as one
								// stroke: an accumulated 16 becomes 9 and adds one stroke, and the
								// rest carries over.
								if (hit_normal_distance > STROKE_UP_LENGTH) {
									hit_normal_distance = hit_normal_distance - STROKE_UP_LENGTH;
									strokeCount++;
									tHateStatus.SetStroke(nowTouchPos);
									KotodamaSound.PlaySE(KotodamaSound.SeList.Cancel);

									var mda = tHateStatus.GetStrokeAction(nowTouchPos, strokeCount);
									if(mda != null){
										TouchReactionSet(mda);
									}
									else{
										StrokeAction();
									}
								}
								strokeLength += cnt.PressMoveLengthOne;
							}
						}
					}
				}
			}
		}

		// Keeps pressFlag true while held after starting on a region, even if the finger slides
		// off.
		if (firstTouchPos != 0) {
			if (cnt.TouchPress) {
				pressFlag = true;
			}
		}

		// For region 8 the bust offset follows the drag. With strokeLength equal to
		// TouchLengthConvert(10000), y becomes -1, while x and z scale limitPos by the hit normal.
		// On release after such a move the offset is released and a stroke reset is scheduled.
		if (pressedHitEx) {
			if (pressFlag) {
				if (nowTouchPos == 8) {
					GameObject go = activeChara.GetModelBornObject(KotodamaModel.ModelBornList.Bust);
					LateUpdateTrans lut = go.GetComponent< LateUpdateTrans>();
					lut.IsActive = true;
					lut.addPos.y = -1 * strokeLength / Controller.TouchLengthConvert(10000);
					lut.addPos.x = lut.limitPos.x * -hit_normal.y * 1.10f;
					lut.addPos.z = lut.limitPos.z * hit_normal.x * 1.05f;
					if (cnt.TouchDown) {
						lut.Touch();
						lut.delay = true;
						lut.limitAng.y = hit_normal.x * 10;
					}
					mv = true;
				}
			}
			else if(mv && !pressFlag){
				GameObject go = activeChara.GetModelBornObject(KotodamaModel.ModelBornList.Bust);
				LateUpdateTrans lut = go.GetComponent<LateUpdateTrans>();
				lut.Release();
				StrokeReset();
				mv = false;
			}
		}
	}
	

	/// <summary>
	/// Tap travel limit before TouchLengthConvert scales it.
	/// </summary>
	const int MOVE_LIMIT = 50;
	[HideInInspector]
	public bool pressedHitEx = false;
	public float strokeLength=0;
	public int strokeCount = 0;
	bool StrokeResetFlag = false;
	bool mv = false;
	Vector3 hit_normal;
	public float hit_normal_distance = 0;
	/// <summary>
	/// Accumulated normal distance that counts as one stroke.
	/// </summary>
	const float STROKE_UP_LENGTH = 7f;
	/// <summary>
	/// Acts only on strokes 1, 11, 21 and so on. On regions 8 and 10, SetPressed applies below 100
	/// and SetPressed3 from stroke 101. Region 8 also sets pressedHitEx when relationship level is
	/// at least 99.
	/// </summary>
	void StrokeAction()
	{
		StrokeResetFlag = false;
		if (strokeCount % 10 != 1)
			return ;
			
		if (firstTouchPos == 8 || firstTouchPos == 10) {
			if (strokeCount < 100) {
				activeChara.SetPressed();
			}
			else {
				activeChara.SetPressed3();
				if (firstTouchPos == 8 && KotodamaDataManager.u_chara.relashipLv >= 99) {
					pressedHitEx = true;
				}
			}
		}
		else {
			activeChara.SetPressed2();
		}
	}


	public bool firstTouch = false;
	public int firstTouchPos = 0;
	public int nowTouchPos = 0;

	/// <summary>
	/// Releases only if a reset is still pending; StrokeAction clears the flag, which cancels the
	/// delayed release.
	/// </summary>
	void StrokeResetStop()
	{
		if (StrokeResetFlag) {
			activeChara.ReleasePressed(HateLimitOverFlag);
			StrokeResetFlag = false;
		}
	}

	void StrokeReset(){
		StrokeResetFlag = true;
		StartCoroutine(StrokeResetMotion());
	}

	/// <summary>
	/// Waits 0.2 s per stroke, so 15 strokes give 3 s; each StrokeReset starts its own coroutine.
	/// </summary>
	IEnumerator StrokeResetMotion()
	{
		float wait = strokeCount * 0.2f;
		while (wait > 0)
		{
			wait -= Time.deltaTime;
			yield return 0;
		}
		StrokeResetStop();
	}

	/// <summary>
	/// The first hit from an enabled, active camera wins. The collider name minus "TouchCollision"
	/// is parsed and divided by 10, so "TouchCollision083" gives 8. Normals differing by 0.5 on a
	/// radius-4 sphere add 2 to the stroke distance.
	/// </summary>
	int CameraRayCheck()
	{
		Controller cnt = Controller.instance;
		if ( !cnt.NotNguiPress
			&& !cnt.NotNguiTouchUp && !cnt.NotNguiTouchDown)
		{
			return 0;
		}

		foreach (var cam in cameraList) {
			if (cam.enabled && cam.gameObject.activeInHierarchy) {
				Ray ray = cam.ScreenPointToRay(cnt.TouchPosition);
				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(ray, out hit)) {
					GameObject rayObj = hit.collider.gameObject;;
					string str = rayObj.name.Replace("TouchCollision", "");
					int numr = int.Parse(str) / 10;
					SphereCollider sc = rayObj.GetComponent<SphereCollider>();
					hit_normal_distance = hit_normal_distance + Vector3.Distance(hit.normal, hit_normal) * sc.radius;
					hit_normal = hit.normal;

					return numr;
				}
			}
		}
		return 0;
	}
	#endregion
	#endregion



}
