/*
 * Shows one battle field-state icon. SetParam either refreshes the labels for the same icon name,
 * or records a new name and fires the create trigger with a sound. When Update sees the animator
 * reach the Start tag, SetIcon fills the labels and loads the icon prefab asynchronously under
 * iconYard. CloseParam clears the name and fires the delete trigger. Once the Close tag is seen,
 * CloseIcon waits one second, then clears the children and labels unless a new icon was set in the
 * meantime. SetMove tweens the parent's local position, which each Update advances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Brinotor;

public class Btl2UiFieldStateIcon : AnimatorPlayController
{
	#region Animator
	const string ICON_CREATE_TRG = "Creat_trg";
	const string ICON_DELETE_TRG = "Del_trg";
	const string ICON_UP_TRG = "Up_trg";
	const string ICON_DOWN_TRG = "Down_trg";
	int TAG_START = Animator.StringToHash("Start");
	int TAG_CLOSE = Animator.StringToHash("Close");
	#endregion //Animator

	#region variable
	public UiLabelTextId textLabel;
	public UiLabelTextId turnLabel;
	public GameObject iconYard;
	public int prio = 0;

	Btl2SystemLogFieldTurnParam turnParam = null;
	bool CloseTrg = false;
	bool SetTrg = false;
	ParamChange moveParam = new ParamChange(ParamChange.CalcMode.Timer, 1f, 0f);
	string iconName = string.Empty;
	#endregion //variable

	#region property
	/// <summary>アイコンが設定されているかどうか.</summary>
	public bool IsIconSet { get { return iconName.CompareTo(string.Empty) != 0; } }
	/// <summary>アイコンが移動中かどうか.</summary>
	public bool IsActiveIcon { get { return moveParam.IsActive; } }
	#endregion //property

	#region system
	void Start()
	{
		textLabel.SetLabelText(string.Empty);
		turnLabel.SetLabelText(string.Empty);
	}
	void Update()
	{
		UpdateAnimatorPlayController();
		// The Close tag can match on several frames, so a coroutine may start each time. Because
		// CloseIcon resets CloseTrg first, only the first one does any work.
		if(TagCheck(TAG_CLOSE)) StartCoroutine(CloseIcon());
		if(TagCheck(TAG_START)) SetIcon();

		if(!IsActiveIcon) return;
		moveParam.UpdateParam();
		transform.parent.localPosition = moveParam.NowParam;
	}
	#endregion //system

	#region command
	/// <summary>指定座標への移動を開始する.</summary>
	public void SetMove(Vector3 tgt_pos)
	{
		moveParam.ResetTarget(transform.parent.localPosition);
		moveParam.UpdateParam(tgt_pos);
	}
	public bool CheckParamIconName(string icon_name)
	{
		return iconName.CompareTo(icon_name) == 0;
	}
	public string GetParamIconName()
	{
		return iconName;
	}
	IEnumerator CloseIcon()
	{
		if(!CloseTrg) yield break;
		CloseTrg = false;

		yield return new WaitForSeconds(1f);
		// If SetParam ran during the wait, iconName is set again, and the new icon's content is
		// left in place.
		if(IsIconSet) yield break;
		GameObjectExtensions.DestroyChildren(iconYard, true);
		textLabel.SetLabelText(string.Empty);
		turnLabel.SetLabelText(string.Empty);
	}
	public void CloseParam()
	{
		if(!IsIconSet) return;

		SetTrigger(ICON_DELETE_TRG);
		KotodamaSound.PlaySE(KotodamaSound.SeList.BtlStateClear);
		iconName = string.Empty;
		CloseTrg = true;
	}
	void SetIcon()
	{
		// The Start tag can also hold for several frames, so SetTrg limits the work to once per
		// SetParam.
		if(!SetTrg) return;
		SetTrg = false;
		if(iconName.CompareTo(string.Empty) == 0) return;

		textLabel.SetLabelText(turnParam.IconText);
		turnLabel.LabelReplaceP1ReWrite(turnParam.maxTurn);
		GameObjectExtensions.DestroyChildren(iconYard, true);
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync("Prefab/StateIcon/" + iconName, LoadIcon, CacheLevel.Normal);
	}
	public void SetParam(string icon_name, Btl2SystemLogFieldTurnParam turn_param)
	{
		turnParam = turn_param;
		if(CheckParamIconName(icon_name)){
			textLabel.SetLabelText(turnParam.IconText);
			turnLabel.LabelReplaceP1ReWrite(turnParam.maxTurn);
			return;
		}

		SetTrigger(ICON_CREATE_TRG);
		iconName = icon_name;
		SetTrg = true;
		KotodamaSound.PlaySE(KotodamaSound.SeList.BtlStateGood);
	}
	void LoadIcon(ResourceData resData)
	{
		// Skips when the load returned no object or when this component was destroyed before the
		// callback arrived.
		if(!resData.obj || !this) return;

		var icon_obj = Instantiate(resData.obj) as GameObject;
		NguiSupport.SetParent(icon_obj, iconYard.transform);
	}
	#endregion //command
}
