/*
 * Merges field-state entries that share one icon name for display: each added skill contributes
 * its eftParam times its display rate to totalParam, while minTurn and maxTurn track the range of
 * remaining turns. The seeds of 999 and 0 let the first AddParam set both bounds.
 */
using System;
using UnityEngine;
using UniLinq;

namespace Brinotor
{
	public class Btl2SystemLogFieldTurnParam
	{
		private bool checkTotalParam;
		public CardSkill cardSkill;
		public int totalParam;
		public int minTurn;
		public int maxTurn;

		private string iconName;
		public int priority;
		public Btl2SystemLogFieldTurnParam(string icon_name,CardSkill card_skill,int turn)
		{
			iconName = icon_name;
			cardSkill = card_skill;
			minTurn = 999;
			maxTurn = 0;
			AddParam(card_skill,turn);
		}
		public string IconName{
			get{
				// The icon switches to a parameter-dependent name only after some added skill had
				// a nonzero rate.
				if(checkTotalParam){
					return cardSkill.StateIcon2NameParam(iconName,totalParam);
				}
				return iconName;
			}
		}
		public string IconText{
			get{
				string s = IconName.Replace("StateIcon","5110");
				s = SingletonMonoBehaviour<AllCsvList>.instance.GetText(int.Parse(s),1);
				s = s.Replace("@eftParam@",totalParam.ToString());
				return s;
			}
		}
		public void AddParam(CardSkill card_skill,int turn){
			int rate = card_skill.EftDispStateInfoParamRate();
			if(rate != 0){
				totalParam += (card_skill.eftParam * rate);
				checkTotalParam = true;
			}
			if(minTurn > turn){
				minTurn = turn;
			}
			if(maxTurn < turn){
				maxTurn = turn;
			}
		}
	}
}
