/*
 * Wraps a Unity Animator so callers can change its parameters and then poll whether the resulting
 * animation is still playing. Awake runs a one-time init that finds the Animator and records each
 * layer's current state. Each Update then re-reads the layer states and stores the verdict in
 * IsActive. The checked setters snapshot every layer's state and raise a pending flag before
 * writing a parameter, so later Updates can tell a state change caused by that call. The NoCheck
 * setters write parameters without the snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimatorPlayController : MonoBehaviour
{
	public Animator animator;

	private Animator thisAnimator
	{
		get {
			if(animator==null){
				Debug.LogError("***********************************************animator == null************************************");
			}
			return animator;
		}
	}

	/// <summary>
	/// Set by the checked setters through SetParameters; cleared by animatorUpdate on the first
	/// changed layer state, or by TrgCheckFlagDelete.
	/// </summary>
	private bool trgFlag;
	private int tagOff = Animator.StringToHash("OFF");
	private int idleState = Animator.StringToHash("Base Layer.Wait");
	/// <summary>
	/// Indexed by layer and filled once in init, so both lists must hold layerCount entries before
	/// any setter or Update runs.
	/// </summary>
	private List<AnimatorStateInfo> animInfoList = new List<AnimatorStateInfo>();
	/// <summary>
	/// Changes only in SetParameters, so it holds the state hashes from the last checked parameter
	/// change.
	/// </summary>
	private List<int> oldHashs = new List<int>();
	public bool ExtraFadeFlag;

	/// <summary>
	/// Reads layer 0 from the cached list, so it reflects the last Update or setter call rather
	/// than the live Animator.
	/// </summary>
	private AnimatorStateInfo baseAnimInfo {
		get {
			return animInfoList[0];
		}
	}

	public float speed
	{
		set
		{
			thisAnimator.speed = value;
		}
		get
		{
			return thisAnimator.speed;
		}
	}

	public bool IsWaitCheck
	{
		get{
			if (baseAnimInfo.fullPathHash == idleState)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsActive
	{
		private set; get;
	}
	public bool TagCheck(int tag_hash)
	{
		for (int idx=0;idx<thisAnimator.layerCount;idx++){
			if (thisAnimator.GetCurrentAnimatorStateInfo (idx).tagHash == tag_hash) {
				return true;		
			}
		}
		return false;
	}



	void SetParameters(){
		for (int idx=0;idx<thisAnimator.layerCount;idx++){
			animInfoList[idx] = thisAnimator.GetCurrentAnimatorStateInfo(idx);		
			oldHashs[idx] = animInfoList[idx].fullPathHash;
		}
		trgFlag = true;
	}

	public bool GetBool(string trg_name){
		return thisAnimator.GetBool(trg_name);
	}

	public int GetInteger(string trg_name){
		return thisAnimator.GetInteger(trg_name);
	}

	public float GetFloat(string trg_name){
		return thisAnimator.GetFloat(trg_name);
	}

	public void TrgCheckFlagDelete(){
		trgFlag = false;
	}

	public void SetTriggerNoCheck(string trg_name){
		thisAnimator.SetTrigger(trg_name);
	}

	public void SetBoolNoCheck(string trg_name,bool flag){
		thisAnimator.SetBool (trg_name,flag);
	}

	public void SetIntegerNoCheck(string trg_name,int param){
		thisAnimator.SetInteger (trg_name,param);
	}

	/// <summary>
	/// Always snapshots, unlike the other checked setters, which skip both the snapshot and the
	/// write when the value is unchanged.
	/// </summary>
	public void SetTrigger(string trg_name){
		SetParameters ();

		thisAnimator.SetTrigger (trg_name);
	}

	public void SetBool(string trg_name,bool flag){
		if (GetBool (trg_name) != flag) {
			SetParameters ();
			thisAnimator.SetBool (trg_name, flag);
		}
	}

	public void SetInteger(string trg_name,int param){
		if (GetInteger (trg_name) != param) {
			SetParameters ();
			thisAnimator.SetInteger (trg_name, param);		
		}
	}

	public void SetFloat(string trg_name,float param){
		if (GetFloat (trg_name) != param) {
			SetParameters ();
			thisAnimator.SetFloat (trg_name, param);
		}
	}
	bool isInit;
	/// <summary>
	/// The isInit guard stops repeated calls, including the one from Awake, from appending the
	/// layers a second time.
	/// </summary>
	protected void InitAnimatorPlayController(){
		if (isInit) {
			return;
		}

		isInit = true;
		if(animator == null){
			animator = GetComponent<Animator>();		
		}

		//現在の情報を入れておく
		for (int idx=0;idx<thisAnimator.layerCount;idx++){
			animInfoList.Add(thisAnimator.GetCurrentAnimatorStateInfo(idx));		
			oldHashs.Add(animInfoList[idx].fullPathHash);
		}

		Debug.Log("animator.layerCount=" + thisAnimator.layerCount);
	}

	protected void UpdateAnimatorPlayController()
	{
		IsActive = animatorUpdate();
	}

	void Awake()
	{
		InitAnimatorPlayController();
	}

	void Update () {
		UpdateAnimatorPlayController();
	}

	private bool animatorUpdate()
	{
		int layNum = 0;

		//アニメ中か
		for(int idx=0;idx<thisAnimator.layerCount;idx++){
			animInfoList[idx] = thisAnimator.GetCurrentAnimatorStateInfo(idx);		
			AnimatorStateInfo info = animInfoList[idx];

			//状態が変わったか 
			if(info.fullPathHash != oldHashs[idx]){
				//トリガで変わったか
				if(trgFlag){
					// Consumes the pending flag, so only the first changed frame after a checked
					// setter reports true here.
					trgFlag = false;
					return true;
				}
				// Once a layer has changed without a pending flag, later layers are not examined
				// and the result rests on the OFF tag check.
				break;
			}
			//まだアニメ中か
			layNum++;
			AnimatorStateInfo animInfo = animInfoList[idx];
			// Below 1 means the state has not finished its first pass; looping states go past 1
			// after one loop.
			if(animInfo.normalizedTime < 1){
				return true;
			}
		}

		// A pending flag with no layer changed yet means the requested transition has not begun,
		// which still counts as active.
		if(trgFlag){
			return true;
		}

		//offタグは直接
		if(baseAnimInfo.tagHash == tagOff){
			// A base layer tagged OFF counts as active whatever its time.
			return true;
		}

		return false;
	}
}
