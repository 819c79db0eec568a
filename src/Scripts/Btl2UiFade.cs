/*
 * Lets battle code drive fade and costume-change animations on FadeObj by named triggers, through
 * a lazily created FadeCtrl. The out phases fire their trigger and then set CosChangeFlag. The in
 * phases clear the flag before firing. IsCosChange reports whether the animator is in a state
 * tagged CosChange.
 */
using UnityEngine;

using Brinotor;

public class Btl2UiFade : MonoBehaviour
{
	public GameObject FadeObj;
	private FadeCtrl _fadeCtrl;
	FadeCtrl fadeCtrl
	{
		// Created on first access, so FadeObj must be assigned by then; Awake already forces this.
		get { if(_fadeCtrl == null) _fadeCtrl = new FadeCtrl(FadeObj); return _fadeCtrl; }
	}
	#region モーフ関連
	public bool IsCosChange{get{return fadeCtrl.CheckTag(TAG_COSCHANGE);}}
	#endregion //モーフ関連
	#region Animator
	//アニメータトリガー
	int TAG_COSCHANGE = Animator.StringToHash("CosChange");
	#endregion //Animator
	void Awake()
	{
		if(fadeCtrl.IsActive) Debug.Log("Awake");
	}
	public void SetSingleMode()
	{
		fadeCtrl.SingleMode();
	}
	public void SetFadeTrg(string trg)
	{
		fadeCtrl.SetCardScriptTrigger(trg);
	}
	public void FadeStop()
	{
		// Resets the fade speed index to 0, clears the costume flag and stops the card script in
		// one call.
		fadeCtrl.SetFadeSpeedIdx(0);
		fadeCtrl.CosChangeFlag = false;
		fadeCtrl.SetCardScriptStop();
	}
	public void BurstStartOut()
	{
		fadeCtrl.SetCardScriptTrigger("CosOut_trg");
		fadeCtrl.CosChangeFlag = true;
	}
	public void BurstStartIn()
	{
		fadeCtrl.CosChangeFlag = false;
		fadeCtrl.SetCardScriptTrigger("BurstIn_trg");
	}
	public void BurstStopOut()
	{
		fadeCtrl.SetFadeSpeedIdx(0);
		fadeCtrl.SetCardScriptTrigger("BurstEndOut_trg");
		fadeCtrl.CosChangeFlag = true;
	}
	public void BurstStopIn()
	{
		fadeCtrl.CosChangeFlag = false;
		fadeCtrl.SetCardScriptTrigger("BurstEndIn_trg");
	}
	public void BurstEndOut(OnselfCheck is_user)
	{
		// The costume-in trigger differs for the user's side and the enemy's side.
		if(is_user == OnselfCheck.My){
			fadeCtrl.SetCardScriptTrigger("CosInUser_trg");
		}
		else{
			fadeCtrl.SetCardScriptTrigger("CosInEnemy_trg");
		}
		fadeCtrl.CosChangeFlag = true;
	}
	public void BurstEndIn()
	{
		fadeCtrl.CosChangeFlag = false;
		fadeCtrl.SetCardScriptTrigger("CosInEnd_trg");	
	}
	public void BurstStartOutSkip()
	{
		// Skips the burst-out phase by clearing the flag and going to the fade wait trigger.
		fadeCtrl.CosChangeFlag = false;
		fadeCtrl.SetCardScriptTrigger("FadeWait_trg");	
	}	
}
