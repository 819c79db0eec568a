/*
 * Holds the field skills in play, each pairing its played card with a remaining-turn countdown.
 * Entries with a positive countdown feed GetFieldParam, clearing and time extension. StateCopy
 * carries surviving entries into a new instance with their countdowns lowered by one, and
 * GetDispFieldParam merges entries by icon for display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

namespace Brinotor
{
	public class Btl2LogRallyFieldState
	{
		public List<FieldStateInfo>  fieldStateList = new List<FieldStateInfo>();
		// fieldStateInfoに入ってるからそれらをプレイヤーごとにまとめて返す、フィールドカードがなくても、全部返す
		public FieldEffectParam GetFieldParam(Card play_card){
			FieldEffectParam total = new FieldEffectParam();
			foreach(FieldStateInfo check in fieldStateList){
				//その時点でカウント中の場合有効
				if(check.countDown > 0){
					// 対象判定
					if(check.playSkill.SkillPlayCardCheck(play_card)){
						total.UpdateParam(check.playSkill,play_card);
					}
				}
			}
			return total;
		}
		public class FieldStateInfo{
			public const int CLEAR_SKILL_PLAY = -1; 
			public Card playCard;
			public int countDown;
			public FieldStateInfo(Card cd){
				playCard = cd;
				//初回の場合、現時点では未だプレイ中
				countDown = playSkill.trgTimingParam + 1;
			}
			public CardSkill playSkill{
				get{
					return playCard.CardSkillInfo;
				}
			}
			public FieldStateInfo RoundUpdate(){
				FieldStateInfo check = new FieldStateInfo(playCard);
				check.countDown = countDown;
				// Never goes below 0: 1 becomes 0 and 0 stays 0. The source entry is left
				// unchanged.
				if(check.countDown > 0){
					check.countDown--;
				}
				return check;
			}
		}
		public bool IsAttrReverse{
			get{
				foreach(FieldStateInfo check in fieldStateList){
					// This needs more than 1 rather than more than 0, so an entry with a single
					// count left is not counted.
					if(check.countDown > 1 && 
						check.playSkill.eftType == CardSkillBase.EftType.StateAttrReverse){
						return true;
					}
				}
				return false;
			}
		}
		public bool StateUpdate(Card play_card){
			fieldStateList.Add(new FieldStateInfo(play_card));
			List<Btl2SystemLogFieldTurnParam> field_state = GetDispFieldParamList();
			//空きがない場合は、一度全部消しちゃう。
			if(field_state.Count > 3){
				string icon_name = field_state[0].cardSkill.StateIcon2Name();
				foreach(FieldStateInfo check in fieldStateList){
					string icon_name2 = check.playSkill.StateIcon2Name();
					if(icon_name.CompareTo(icon_name2) == 0){
						check.countDown = FieldStateInfo.CLEAR_SKILL_PLAY;
					}
			    }
			}
			return true;
		}
		public bool StateClearAll(){
			// もともとあったフィールドスキルを削除
			bool flag = false;
			foreach(FieldStateInfo check in fieldStateList){
				if(check.countDown > 0){
					check.countDown = FieldStateInfo.CLEAR_SKILL_PLAY;
					flag = true;
				}
			}
			return flag;
		}
		public bool StateExtensionOfTime(int add_time){
			bool flag = false;
			foreach(FieldStateInfo check in fieldStateList){
				if(check.countDown > 0){
					check.countDown += add_time;
					flag = true;
				}
			}
			return flag;
		}
		public Btl2LogRallyFieldState StateCopy(){
			Btl2LogRallyFieldState new_list = new Btl2LogRallyFieldState();
			foreach(FieldStateInfo check in fieldStateList){
				FieldStateInfo roundup_check = check.RoundUpdate();
				//カウントが0になったスキルは引き継がない
				if(roundup_check.countDown > 0){
					new_list.fieldStateList.Add(check.RoundUpdate());
				}
			}
			return new_list;
		}
		// フィールドスキルを順不同で返す。
		public Dictionary<string,Btl2SystemLogFieldTurnParam> GetDispFieldParam(){
			Dictionary<string,Btl2SystemLogFieldTurnParam> ret = new Dictionary<string, Btl2SystemLogFieldTurnParam>();
			int priority = 0;
			foreach(FieldStateInfo state in fieldStateList){
				string icon_name = state.playSkill.StateIcon2Name();
				if(!ret.ContainsKey(icon_name)){
					Btl2SystemLogFieldTurnParam state2 = new Btl2SystemLogFieldTurnParam(icon_name,state.playSkill,state.countDown);
					ret.Add(icon_name,state2);
					state2.priority = priority;
				}else{
					Btl2SystemLogFieldTurnParam state2 = ret[icon_name];
					state2.AddParam(state.playSkill,state.countDown);
					// Later entries overwrite the priority, so each group ends with the index of
					// its last entry: icons A, B, A give B priority 1 and A priority 2.
					state2.priority = priority;
				}
				priority++;
			}
			return ret;
		}
		public List<Btl2SystemLogFieldTurnParam> GetDispFieldParamList(){
			return GetDispFieldParam().Values.OrderBy<Btl2SystemLogFieldTurnParam,int>((p)=>p.priority).ToList();
		}
		public void DebugDump(){
			foreach(FieldStateInfo state in fieldStateList){
				Debug.Log("Card:" + state.playCard.CardName + "/Skill:" + state.playCard.SkillName  + "/countdown = " + state.countDown.ToString());
			}
			foreach(Btl2SystemLogFieldTurnParam p in GetDispFieldParamList()){
				Debug.Log("IconName:" + p.IconName + "/param:" + p.totalParam + "/prio = " + p.priority);
			}
		}
	}
}
