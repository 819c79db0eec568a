/*
 * Shows the field state icons. It reads the display list from the last rally's field state and
 * puts each entry into one of the fixed icon slots in stateList. Then it moves the icons into
 * positions sorted by priority. UpdateIconOld does this at once. UpdateIcon runs the same steps in
 * a coroutine that waits one second after any icon closes, so the close animation plays before the
 * rest changes. Both do nothing before Init or before any rally exists. Init also records the slot
 * positions and sets up the judge-clear label, which is used only in single audition mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Brinotor;

public class Btl2UiFieldState : MonoBehaviour
{
	#region variable
	Btl2Main btl2Main = null;
	Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
	private Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }

	public List<Btl2UiFieldStateIcon> stateList = new List<Btl2UiFieldStateIcon>();
	/// <summary>
	/// Holds the original parent position of each stateList entry, index for index; icons are
	/// rearranged among these positions.
	/// </summary>
	private List<Vector3> statePosList = new List<Vector3>();

	//シーン初期化用
	private bool isInit = false;
	
	enum IconState
	{
		None = 0,
		Create,
		Delete,
		DelCre,
	}

	public UiLabelTextId JudgeClearCountLabel;
	#endregion //variable
	
	/// <summary>プレイヤーがサーブ側かどうか.</summary>
	private bool IsMyServe { get { return btl2Sys.IsMyServe; } }
	#region system
	/// <summary>システム初期化処理.</summary>
	public void Init(Btl2Main btl2_main)
	{
		if(isInit) return;

		btl2Main = btl2_main;
		isInit = true;

		foreach(var icon in stateList){
			// Taken once at Init, before any icon has been moved, so these are the home positions.
			statePosList.Add(icon.transform.parent.localPosition);
		}
		// Outside single audition mode the judge-clear label is disabled; otherwise it starts at
		// 0.
		if(!Btl2Main.mAuditionSingle){
			JudgeClearCountLabel.enabled = false;
		}
		else{
			JudgeClearCountLabel.LabelReplaceP1ReWrite(0);
		}
	}
	#endregion //system
	//----------------------------------------------------------------------
	/// <summary>古いアイコン一括更新処理.</summary>
	public void UpdateIconOld()
	{
		if( ! isInit) return;
		if(btl2Sys.LastRally == null) return;

		#region ログから常時表示予定の場フィールドステートアイコン情報を取る
		var next_field_state = btl2Sys.LastRally.fieldState.StateCopy();//検索
		var icon_list = next_field_state.GetDispFieldParamList();
		#endregion //ログから常時表示予定の場フィールドステートアイコン情報を取る
		
		#region 表示が消えたもの消す
		// A slot whose icon name is no longer listed is closed and given priority 9999, so it
		// sorts after live icons with smaller priorities.
		foreach(var b_icon in stateList){
			var name_check = false;
			foreach(var icon_info in icon_list){//全表示行に対して検索
				if(b_icon.CheckParamIconName(icon_info.IconName)) name_check = true;
			}
			if(! name_check){
				b_icon.CloseParam();
				b_icon.prio = 9999;
			}
		}
		#endregion //表示が消えたもの消す
				
		#region 表示検索して上から更新とか新規設定とか
		// An entry first refreshes the slot already showing that name; only if none matches does
		// it take the first empty slot, and entries beyond the free slots are not shown.
		foreach(var icon_info in icon_list){//全表示行に対して検索
			var set_check = false;
			foreach(var b_icon in stateList){//canvas上の表示行に対して検索
				if(b_icon.CheckParamIconName(icon_info.IconName)){//変化項目あり
					b_icon.SetParam(icon_info.IconName, icon_info);
					set_check = true;
					b_icon.prio = icon_info.priority;
					break;
				}
			}
			if(set_check) continue;

			foreach(var b_icon in stateList){//canvas上の表示行に対して検索
				if(! b_icon.IsIconSet){//まだ何もセットしてない項目
					b_icon.SetParam(icon_info.IconName, icon_info);
					b_icon.prio = icon_info.priority;
					break;
				}
			}
		}
		#endregion //表示検索して上から更新とか新規設定とか
		
		#region 最後に座標移動で並び替え
		//まずアイコンの優先度情報を汲みたて
		var prio_list = new List<int>();
		// Sorted priorities decide placement: with priorities 5, 9999, 2 the sorted list is 2, 5,
		// 9999, so the third icon moves to the first position, the first icon to the second and
		// the closed one to the last.
		foreach(var b_icon in stateList){
			prio_list.Add(b_icon.prio);
		}
		prio_list.Sort();
		for(var idx = 0 ; idx < statePosList.Count ; ++idx){
			foreach(var b_icon in stateList){
				if(prio_list[idx] == b_icon.prio){
					b_icon.SetMove(statePosList[idx]);
				}
			}
		}
		#endregion //最後に座標移動で並び替え
	}
	/// <summary>
	/// Only single audition mode shows the count, taken from the user's judge clear number.
	/// </summary>
	public void UpdateWorkJudgeClearCount()
	{
		if(Btl2Main.mAuditionSingle){
			JudgeClearCountLabel.LabelReplaceP1ReWrite(btl2Sys.UserStatus.JudgeClearNum);
		}
	}
	//----------------------------------------------------------------------
	/// <summary>アイコン一括更新処理.</summary>
	public void UpdateIcon()
	{
		if( ! isInit) return;
		if(btl2Sys.LastRally == null) return;

		var next_field_state = btl2Sys.LastRally.fieldState.StateCopy();//検索

		var icon_list = next_field_state.GetDispFieldParamList();
		StartCoroutine(UpdateIenumrator(next_field_state, icon_list));
	}
	IEnumerator UpdateIenumrator(Btl2LogRallyFieldState next_field_state, List<Btl2SystemLogFieldTurnParam> icon_list)
	{
		#region 表示が消えたもの消す
		var isClose = false;
		foreach(var b_icon in stateList){
			var name_check = false;
			foreach(var icon_info in icon_list){//全表示行に対して検索
				if(b_icon.CheckParamIconName(icon_info.IconName)) name_check = true;
			}
			if( ! name_check){
				b_icon.CloseParam();
				b_icon.prio = 9999;
				isClose = true;
			}
		}
		// Waits only when something closed, using the same one second the icon itself waits before
		// clearing.
		if(isClose) yield return new WaitForSeconds(1f);
		#endregion //表示が消えたもの消す
				
		#region 表示検索して上から更新とか新規設定とか
		foreach(var icon_info in icon_list){//全表示行に対して検索
			var set_check = false;
			foreach(var b_icon in stateList){//canvas上の表示行に対して検索
				if(b_icon.CheckParamIconName(icon_info.IconName)){//変化項目あり
					b_icon.SetParam(icon_info.IconName, icon_info);
					set_check = true;
					b_icon.prio = icon_info.priority;
					break;//1つしか出来ないようにしたいから
				}
			}
			if(set_check) continue;

			foreach(var b_icon in stateList){//canvas上の表示行に対して検索
				if(! b_icon.IsIconSet){//まだ何もセットしてない項目
					b_icon.SetParam(icon_info.IconName, icon_info);
					b_icon.prio = icon_info.priority;
					break;//1つしか出来ないようにしたいから
				}
			}
		}
		#endregion //表示検索して上から更新とか新規設定とか
		
		#region 最後に座標移動で並び替え
		//まずアイコンの優先度情報を汲みたて
		var prio_list = new List<int>();
		foreach(var b_icon in stateList){
			prio_list.Add(b_icon.prio);
		}
		prio_list.Sort();
		for(var idx = 0 ; idx < statePosList.Count ; ++idx){
			foreach(var b_icon in stateList){
				if(prio_list[idx] == b_icon.prio){
					b_icon.SetMove(statePosList[idx]);
				}
			}
		}
		#endregion //最後に座標移動で並び替え
		
		yield break;
	}
}
