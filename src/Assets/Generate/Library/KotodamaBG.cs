/*
 * Shows a background on a pair of meshes and fades it in and out. An m_Bg master row is looked up
 * by id and its material is loaded asynchronously through ResourceLoader. The material goes onto
 * both the main and fade meshes, and then the row's shader setting is applied. Each fade sets one
 * animator trigger and clears the other three parameters, and Update polls the fade controller
 * until it goes inactive before running the caller's callback. Room backgrounds come from the
 * current character's m_RoomBg rows, filtered by story clearance, date window and time of day,
 * then chosen by top priority and weighted rate.
 */
using UnityEngine;
using System.Collections.Generic;

using UniLinq;
using Brinotor;
using Ionic.Zlib;

public class KotodamaBG : MonoBehaviour {
	[HideInInspector]
	public int NowBgId{
		get{ return (Now_mBg != null)? Now_mBg.id : 0;}
	}
	public int NowBgImgId{
		get{ return (Now_mBg != null)? Now_mBg.imgId : 0;}
	}
	public int NowBgTextId{
		get{ return (Now_mBg != null)? Now_mBg.textId : 0;}
	}
	
	private const string FADEOUT_TRG = "FadeOut_trg";
	private const string FADEIN_TRG = "FadeIn_trg";
	private const string OUT_TRG = "FadeWait_trg";
	private const string IN_TRG = "Wait_trg";
	
	public MeshRenderer BgMesh;
	public MeshRenderer BGFadeMesh;
	public AnimatorPlayController BGFadeController;

	System.Action LoadEndAction;
	
	System.Action FadeInEndAction;
	System.Action FadeOutEndAction;
	
	public m_Bg Now_mBg;

	public Light lightObj;
	public SliderLabel lightAngX;
	public SliderLabel lightAngY;
	public SliderLabel lightPow;
	public SliderLabel bgBrightness;

	private ShaderSetting _shaderSetting;
	public ShaderSetting shaderSetting{
		get {
			if (_shaderSetting == null){ 
				_shaderSetting = GetComponent<ShaderSetting>();
			}
			return _shaderSetting;
		}
	}

	/// <summary>
	/// Only warms the loader cache and does not touch any mesh. An unknown id returns silently and
	/// the callback is never invoked.
	/// </summary>
	public static void BGImageCahch(int bg_id, System.Action load_end_action = null){
		m_Bg m = (from p in KotodamaDataManager.getMst<m_Bg>() where p.id == bg_id select p).FirstOrDefault();

		if(m == null)
			return;
				
		string fname = KotodamaCommon.BGMaterialFileName(m.imgId);
		
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(fname, (ResourceData resData) => {
			if (load_end_action != null){
				load_end_action();
			}
		}, CacheLevel.Normal);
	}
	

	public void BGSetting(int bg_id, System.Action load_end_action = null){
		// If the id is already showing, the callback runs at once with no reload. NowBgId reads 0
		// while nothing is set, so asking for id 0 at that point also short-circuits.
		if(NowBgId == bg_id) {
			if(load_end_action != null)
				load_end_action();
			return;
		}

		// Now_mBg is replaced before loading starts, so the id getters report the new background
		// while the old material is still on screen. On an unknown id Now_mBg becomes null and the
		// callback is never run.
		Now_mBg = (from p in KotodamaDataManager.getMst<m_Bg>() where p.id == bg_id select p).FirstOrDefault();

		if(Now_mBg == null) {
			Debug.LogError("BGSetting:Error id notfound:" + bg_id);
			return;
		}
		
		// The callback is kept in a field for BGLoadFinishDelegate. A second BGSetting call made
		// before the first load completes overwrites it.
		LoadEndAction = load_end_action;

		string fname = KotodamaCommon.BGMaterialFileName(NowBgImgId);
		Debug.Log("BGSetting:" + fname);

		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(fname, BGLoadFinishDelegate, CacheLevel.Normal);
	}

	private void BGLoadFinishDelegate(ResourceData resData){
		// Unity's object bool check returns early if this component was destroyed while the load
		// was pending.
		if(!this) return;

		// The same material is put on both meshes; the `as` cast gives null if the loaded object
		// is not a Material.
		Material mat = resData.obj as Material;
		BgMesh.material = mat;
		BGFadeMesh.material = mat;
		
		shaderSetting.ShaderSettingChange(Now_mBg.shaderNo);

		BrightReset();

		// With no callback the background appears at once through the no-wait fade-in; with a
		// callback the caller decides when to fade.
		if(LoadEndAction != null)
			LoadEndAction();
		else
			FadeInNoWait();
	}
	
	public void FadeIn(System.Action fade_end_action) {
		FadeInEndAction = fade_end_action;
		FadeIn();
		
		// The flag makes the next Update only clear itself without testing IsActive, so the
		// callback is not checked on the frame right after the trigger is set.
		isFadeCommand = true;
	}

	public void FadeOut(System.Action fade_end_action) {
		FadeOutEndAction = fade_end_action;
		FadeOut();
		
		isFadeCommand = true;
	}
	
	/// <summary>
	/// Each of the four fade methods sets its own trigger and clears the other three parameters
	/// with SetBool, leaving one fade request pending.
	/// </summary>
	public void FadeIn() {
		BGFadeController.SetTrigger(FADEIN_TRG);
		BGFadeController.SetBool(FADEOUT_TRG, false);
		BGFadeController.SetBool(IN_TRG, false);
		BGFadeController.SetBool(OUT_TRG, false);
	}
	
	public void FadeOut() {
		BGFadeController.SetTrigger(FADEOUT_TRG);
		BGFadeController.SetBool(FADEIN_TRG, false);
		BGFadeController.SetBool(IN_TRG, false);
		BGFadeController.SetBool(OUT_TRG, false);
	}
	
	public void FadeInNoWait() {
		BGFadeController.SetTrigger(IN_TRG);
		BGFadeController.SetBool(FADEIN_TRG, false);
		BGFadeController.SetBool(FADEOUT_TRG, false);
		BGFadeController.SetBool(OUT_TRG, false);
	}

	public void FadeOutNoWait() {
		BGFadeController.SetTrigger(OUT_TRG);
		BGFadeController.SetBool(FADEIN_TRG, false);
		BGFadeController.SetBool(FADEOUT_TRG, false);
		BGFadeController.SetBool(IN_TRG, false);
	}

	public bool IsActive {
		get {
			return BGFadeController.IsActive;
		}
	}
	
	List<m_Bg> _MyBgList;
	List<m_RoomBg> _MyRoomBgList;
	List<m_Bg> _MyRoomPreviewBgList;
	
	/// <summary>
	/// Built once and cached, so the date and time checks reflect the first call. Rows are filtered
	/// in priority order, but the result follows MyBgList order because it is a Contains filter
	/// over that list.
	/// </summary>
	public List<m_Bg> GetRoomPreviewBgList(){
		if(_MyRoomPreviewBgList == null){
			List<int> id_list = new List<int>();

			var list = from p in MyRoomBgList() where p.place == 950 orderby p.priority descending select p;
			foreach(m_RoomBg item in list){
				if(!KotodamaDataManager.CheckNowTime(item.fromTime, item.toTime))
					continue;

				if(!KotodamaDataManager.CheckToDaySec(item.fromHms, item.toHms))
					continue;
				
				id_list.Add(item.bgId);
			}
	
			_MyRoomPreviewBgList = (from p in MyBgList() where id_list.Contains(p.id) select p).ToList();
		}
		return _MyRoomPreviewBgList;
	}
	
	/// <summary>
	/// Fills both caches in one pass. Only the current character's rows are kept, and a row with a
	/// needStoryId passes only if that story has clearedTime &gt; 0. Neither cache is rebuilt here.
	/// </summary>
	List<m_Bg> MyBgList(){
		if(_MyBgList != null) return _MyBgList;

		List<int> id_list = new List<int>();

		var list = from p in KotodamaDataManager.getMst<m_RoomBg>() where p.charaId == KotodamaCommon.NowCharaNo select p;

		foreach(m_RoomBg p in list){
			if(p.needStoryId != 0) {
				if(!(from item in KotodamaDataManager.getUser<u_Story>() where item.storyId == p.needStoryId && item.clearedTime > 0 select p).Any())
					continue;
			}

			id_list.Add(p.bgId);
		}

		_MyBgList = (from p in KotodamaDataManager.getMst<m_Bg>() where id_list.Contains(p.id) select p).ToList();
		// Keeps every row of the character whose bgId passed. An unqualified row can still get in
		// when another row with the same bgId qualified.
		_MyRoomBgList = (from p in KotodamaDataManager.getMst<m_RoomBg>() where id_list.Contains(p.bgId) && p.charaId == KotodamaCommon.NowCharaNo select p).ToList();
		
		return _MyBgList;
	}
	
	List<m_RoomBg> MyRoomBgList(){
		// Depends on MyBgList filling _MyRoomBgList as a side effect.
		if(_MyRoomBgList != null) return _MyRoomBgList;

		MyBgList();
		
		return _MyRoomBgList;
	}
	
	public m_RoomBg Now_mRoomBg;
	
	/// <summary>
	/// Only rows sharing the first row's priority are considered, and that priority is taken before
	/// any time check. If every top-priority row fails the time checks, null is returned even when
	/// lower rows would pass. Example: priority 5 rows with rates 30 and 10 plus a priority 3 row
	/// give rate_sum 40, and the priority 3 row is never reached.
	/// </summary>
	m_RoomBg BgRoomListTimeCheck(int place){
		List<m_RoomBg> l = new List<m_RoomBg>();
		int sel_priority = -1;
		int rate_sum = 0;
		
		var list = from p in MyRoomBgList() where p.place == place orderby p.priority descending select p;
		
		foreach(m_RoomBg item in list){
			if(sel_priority == -1)
				sel_priority = item.priority;
			
			if(item.priority < sel_priority)
				break;
			
			if(!KotodamaDataManager.CheckNowTime(item.fromTime, item.toTime))
				continue;

			if(!KotodamaDataManager.CheckToDaySec(item.fromHms, item.toHms))
				continue;
			
			l.Add(item);
			rate_sum += item.rate;
		}
		
		if(l.Count == 0)
			return null;
		
		if(l.Count == 1)
			return l[0];
		
		if(rate_sum == 0)
			return l[0];
		
		// The integer Range excludes its maximum, so with rates 30 and 10 a draw of 0–29 picks the
		// first row and 30–39 picks the second.
		int rand = Random.Range(0, rate_sum);
		
		foreach(m_RoomBg item in l){
			if(rand < item.rate)
				return item;

			rand -= item.rate;
		}

		return l[0];
	}
	
	public void PlaceBGSetting(GameSceneStep place, System.Action load_end_action = null) {
		PlaceBGSetting((int)place, load_end_action);
	}

	public void PlaceBGSetting(int place, System.Action load_end_action = null) {
		Now_mRoomBg = BgRoomListTimeCheck(place);
		
		// When nothing matches, nothing is loaded and the callback is never run.
		if(Now_mRoomBg == null) {
			Debug.LogError("条件にあうm_Bgが存在しませんでした。place="+ place + "/time=" + KotodamaDataManager.todaySec);
			return;
		}
		
		Debug.Log("PlaceBGSetting=" + Now_mRoomBg.bgId);

		BGSetting(Now_mRoomBg.bgId, load_end_action);
	}
	
	public List<m_RoomBg> UserCreateSceneBGRoom(System.Action load_end_action = null){
		// Takes place 300 rows from the whole master, with no character or time filter, and shows
		// the first one. The full list is returned to the caller.
		List<m_RoomBg> list = (from p in KotodamaDataManager.getMst<m_RoomBg>() where p.place == 300 select p).ToList();

		if(list.Count == 0) {
			Debug.LogError("条件にあうm_Bgが存在しませんでした UserCreateSceneBGRoom");
			return list;
		}

		Debug.Log("PlaceBGSetting=" + list[0].bgId + "/num=" + list.Count);

		Now_mRoomBg = list[0];
		
		BGSetting(Now_mRoomBg.bgId, load_end_action);

		return list;
	}

	/// <summary>
	/// Each call makes a fresh weighted pick and leaves Now_mRoomBg unchanged.
	/// </summary>
	public m_RoomBg GetRoomBg(int place){
		return BgRoomListTimeCheck(place);
	}

	void Start () {
	}
	
	bool isFadeCommand;
	
	/// <summary>
	/// If both callbacks are set and the controller is inactive, both fire in the same frame.
	/// </summary>
	void Update () {
		if(isFadeCommand) {
			isFadeCommand = false;
			return;
		}
		if (FadeInEndAction != null) {
			if(!IsActive) {
				FadeInEndAction();
				FadeInEndAction = null;
			}
		}
		if (FadeOutEndAction != null) {
			if(!IsActive) {
				FadeOutEndAction();
				FadeOutEndAction = null;
			}
		}
	}


	bool IsLightSetting{
		get{
			// Unity object truthiness requires all four references to be assigned and not
			// destroyed.
			return lightAngX && lightAngY && lightPow && lightObj? true : false;
		}
	}
	
	bool IsBgBrightness{
		get{
			return bgBrightness? true : false;
		}
	}

	void Awake () {
		if (IsLightSetting){
			Vector3 ang = lightObj.transform.localRotation.eulerAngles;
			// The slider maps to X by value × 90, so a current 45° gives 0.5. Only X gets a
			// default here.
			lightAngX.SetDefaultValue(ang.x / 90);
			lightAngX.SetSliderUpdateAction(AngX);
			lightAngY.SetSliderUpdateAction(AngY);
			lightPow.SetSliderUpdateAction(Pow);
		}
		
		if (IsBgBrightness){
			bgBrightness.SetSliderUpdateAction(BrightSan);
		}
	}
	
	void AngX(float value){
		Vector3 ang = lightObj.transform.localRotation.eulerAngles;
		ang.x = value * 90;
		
		lightObj.transform.localRotation = Quaternion.Euler(ang);
	}
	
	void AngY(float value){
		Vector3 ang = lightObj.transform.localRotation.eulerAngles;
		// value × 180, so 0.5 gives 90° around Y.
		ang.y = value * 180;
		
		lightObj.transform.localRotation = Quaternion.Euler(ang);
	}
	
	void Pow(float value){
		// Intensity is 1 + value / 5, so value 0 gives 1 and value 1 gives 1.2.
		lightObj.intensity = 1f + value / 5;
	}
	
	void BrightReset(){
		if (IsBgBrightness){
			bgBrightness.SetDefaultValue(0);
		}
	}
	
	void BrightSan(float value){
		// value 0 gives a 0.5 grey and value 1 gives full white. Renderer.material gives BgMesh
		// its own material instance, so BGFadeMesh stays untinted.
		float rate = 0.5f + value / 2;
		
		Color col = new Color(rate, rate, rate, 1f);

		BgMesh.material.SetColor("_TintColor", col);
	}
}
