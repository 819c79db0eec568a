/*
 * Plays skill effects on the battle UI. Effect prefabs are placed under field card yards and
 * registered under one shared KotodamaEffect dictionary name, so they can be triggered or deleted
 * together. SkillTriggerEffect and SkillPlayEffect start their coroutines only when the rally's
 * skill has instantPlayFlag set. The trigger coroutine spawns one effect per effective log entry,
 * on the yard holding that play. The play coroutine flies one effect from the newest yard toward
 * the element the skill changes. Both coroutines hold IsActive while running and stop early once
 * EffectBreak sets IsBreak; EffectStandBy clears IsBreak before later effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Brinotor;

public class Btl2UiEffect : MonoBehaviour
{
	#region variable
	/// <summary>
	/// Every created effect is registered under this name, so the Wait_trg trigger and EffectBreak
	/// reach all of them at once.
	/// </summary>
	const string EFFECT_DICT_NAME = "Btl2UiEffectDICT";
	bool isInit = false;
	#endregion //variable
	
	#region helper
	Btl2Main btl2Main = null;
	Btl2GameObject btl2Gobj { get { return btl2Main.btl2Gobj; } }
	Btl2UiFieldCard btl2FieldCard { get { return btl2Main.btl2FieldCard; } }
	Btl2System btl2Sys { get { return btl2Main.btl2Sys; } }
	Btl2UiStatus uiStatusUser { get { return btl2Gobj.uiStatusUser; } }
	Btl2UiStatus uiStatusEnemy { get { return btl2Gobj.uiStatusEnemy; } }
	/// <summary>
	/// Returns the user's panel when the number matches the user's player, otherwise the enemy
	/// panel.
	/// </summary>
	Btl2UiStatus uiStatusPlayer(Btl2Player player_no) { return (player_no == uiStatusUser.PlayerNo) ? uiStatusUser : uiStatusEnemy; }
	/// <summary>
	/// Player1 maps to Player2 and any other value maps to Player1, giving the opposing player's
	/// panel.
	/// </summary>
	Btl2UiStatus uiStatusPlayerEnemy(Btl2Player player_no) { return uiStatusPlayer((player_no == Btl2Player.Player1) ? Btl2Player.Player2 : Btl2Player.Player1); }

	/// <summary>プレイヤーがサーブ側かどうか.</summary>
	bool IsMyServe { get { return btl2Sys.IsMyServe; } }
	#endregion //helper

	#region system
	/// <summary>
	/// The helper properties read through btl2Main, so this must run before any effect method;
	/// later calls are ignored and keep the first Btl2Main.
	/// </summary>
	public void Init(Btl2Main btl2_main)
	{
		if(isInit) return;

		btl2Main = btl2_main;

		isInit = true;
	}
	void Start()
	{
		//NOP
	}
	void Update()
	{
		//NOP
	}
	#endregion //system

	//======================================================================
	public bool IsActive { get; private set; }
	//======================================================================
	GameObject CreateEffect(GameObject prefab, GameObject parent)
	{
		var __effObj = Instantiate(prefab);
		NguiSupport.SetParent(__effObj, parent.transform);
		var __effect = __effObj.GetComponent<KotodamaEffect>();
		// Reuses a KotodamaEffect already on the prefab or adds one, so every spawned object
		// carries the dictionary name.
		if( ! __effect) __effect = __effObj.AddComponent<KotodamaEffect>();
		__effect.DictName = EFFECT_DICT_NAME;

		return __effObj;
	}

	//スキルトリガー
	bool IsBreak = false;
	public void SkillTriggerEffect(Btl2LogRally btl_log)
	{
		if(btl_log.skillParam.instantPlayFlag){
			StartCoroutine(SceneSkillTriggerEffect(btl_log));
		}
	}

	public GameObject sklEffPrefab01 = null;
	IEnumerator SceneSkillTriggerEffect(Btl2LogRally btl_log)
	{
		IsActive = true;
		var now_round = btl_log.totalPlayRallyNum;
		foreach(var eff_log in btl_log.skillParam.effectiveLog){
			if(IsBreak) break;
			// The index is how many rallies ago the entry's play happened: with now_round 7 and an
			// entry from rally 5, GetOldYard(2) returns the card put two plays before the newest.
			var cd_yard = btl2FieldCard.GetOldYard(now_round-eff_log.totalPlayRallyNum );
			CreateEffect(sklEffPrefab01, cd_yard.gameObject);
			yield return new WaitForSeconds(Btl2Main.Wait.SkillEffectTrg_wait);
		}

		IsActive = false;
		yield break;
	}

	public void SkillPlayEffect(Btl2LogRally btl_log)
	{
		if(btl_log.skillParam.instantPlayFlag){
			StartCoroutine(SceneSkillPlayEffect(btl_log));
		}


	}
	public GameObject sklEffPrefab02 = null;
	IEnumerator SceneSkillPlayEffect(Btl2LogRally btl_log)
	{
		IsActive = true;
		var skl_prm = btl_log.skillParam;
		// Player1 and Player2 use their own panel and Other falls back to Player1's panel.
		Btl2UiStatus tgtStatus1 = null;
		if(skl_prm.tgtPlayer == Btl2Player.Player1){
			tgtStatus1 = uiStatusPlayer(skl_prm.tgtPlayer);
		}
		else if(skl_prm.tgtPlayer == Btl2Player.Player2){			
			tgtStatus1 = uiStatusPlayer(skl_prm.tgtPlayer);
		}
		else if(skl_prm.tgtPlayer == Btl2Player.Other){
			tgtStatus1 = uiStatusPlayer(Btl2Player.Player1);
		}

		// The newest yard is both the spawn point and the default target; skill kinds with empty
		// branches keep this target.
		var cd_yard = btl2FieldCard.GetOldYard(0);
		var tgt_trf1 = cd_yard.transform;

		// Fields are checked in this order and the first set one wins, so a score change takes
		// precedence over a cost change.
		if(skl_prm.score != 0){
			tgt_trf1 = tgtStatus1.EffectTargetScore;
		}
		else if(skl_prm.cost != 0){
			tgt_trf1 = tgtStatus1.EffectTargetCost;
		}
		else if(skl_prm.scoreAbs != 0){
			// An absolute score change plays drain on the target panel and drain damage on its
			// opponent instead of a flying effect, then waits and ends.
			uiStatusPlayer(skl_prm.tgtPlayer).ScoreEffectDrain();
			uiStatusPlayerEnemy(skl_prm.tgtPlayer).ScoreEffectDrainDamage();
			yield return new WaitForSeconds(Btl2Main.Wait.SkillDrainScoreUp_wait);
			IsActive = false;
			yield break;
		}
		else if(skl_prm.fieldReset){
			// Field reset and state extension both aim at the first field state icon.
			tgt_trf1 = btl2Main.btl2FieldState.stateList.First().transform;
		}
		else if(skl_prm.stateExtensionOfTime != 0){
			tgt_trf1 = btl2Main.btl2FieldState.stateList.First().transform;
		}
		else if(skl_prm.handChange){
		}
		else if(skl_prm.drawControll){
		}
		else if(skl_prm.burstGauge > 0){
			tgt_trf1 = tgtStatus1.burstGauge1.transform;
		}
		else if(skl_prm.fieldCardChange){
		}
		else{
		}


		var obj = CreateEffect(sklEffPrefab02, cd_yard.gameObject);
		var prm = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.SkillEffectMoveTime_wait, Btl2Main.Wait.SkillEffectWaitTime_wait);
		var kef = obj.GetComponent<KotodamaEffect>();
		prm.ResetTarget(obj.transform.position);
		prm.UpdateParam(tgt_trf1.position);
		while(prm.IsActive && !IsBreak){
			// The target position is passed every frame, so the effect follows the target if it
			// moves during the flight.
			prm.UpdateParam(tgt_trf1.position);
			obj.transform.position = prm.NowParam;
			yield return 0;
		}
		// Wait_trg fires only when the flight finished without a break and the object still
		// exists.
		if(!IsBreak && obj){
			KotodamaEffect.TriggerEffectObject(EFFECT_DICT_NAME, "Wait_trg");
		}
		IsActive = false;
		yield break;
	}

	public void EffectStandBy()
	{
		IsBreak = false;
	}
	public void EffectBreak()
	{
		// Setting the flag before deleting makes running coroutines stop at their next check
		// instead of moving deleted objects.
		IsBreak = true;
		KotodamaEffect.DeleteEffectObject(EFFECT_DICT_NAME);
	}
}
