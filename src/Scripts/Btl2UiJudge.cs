/*
 * Controls the judge order button and its animation. Init hides the order animation in single
 * audition mode and hooks the button to the main object's judge info callback. StartJudge and
 * EndJudge set and clear the On_bool animator flag.
 */
using UnityEngine;

using Brinotor;

public class Btl2UiJudge : MonoBehaviour
{
	Btl2Main btl2Main = null;
	Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
	Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }

	public AnimatorPlayController orderAnimCtrl;
	public UIButton orderButton;
	bool isInit = false;
	/// <summary>プレイヤーがサーブ側かどうか.</summary>
	bool IsMyServe { get { return btl2Sys.IsMyServe; } }
	#region Animator
	const string ON_BOOL = "On_bool";
	#endregion //Animator
	#region command
	#region system
	/// <summary>システム初期化処理.</summary>
	public void Init(Btl2Main btl2_main)
	{
		// Later calls are ignored, so the callback is added to the button only once.
		if(isInit) return;

		if(Btl2Main.mAuditionSingle){
			orderAnimCtrl.gameObject.SetActive(false);
		}

		btl2Main = btl2_main;
		EventDelegate.Add(orderButton.onClick, btl2Main.JudgeInfoDelegate);
		isInit = true;
	}
	#endregion //system

	#region Judge
	//判定完了トリガー
	public void StartJudge()
	{
		orderAnimCtrl.SetBoolNoCheck(ON_BOOL, true);
	}
	public void EndJudge()
	{
		orderAnimCtrl.SetBoolNoCheck(ON_BOOL, false);
	}
	#endregion //Judge
	#endregion //command
}
