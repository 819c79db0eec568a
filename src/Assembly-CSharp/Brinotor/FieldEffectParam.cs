/*
 * Sums the field skills that apply to one played card: by effect type, each skill adds its
 * eftParam to the attribute, type or chain boost, or sets the reverse flag. Other effect types are
 * ignored.
 */
using UnityEngine;
using UniLinq;

namespace Brinotor
{
	public class FieldEffectParam
	{
		public int attrBoost;
		public int typeBoost;
		public int chainBoost;
		public bool attrReverse;

		public FieldEffectParam ()
		{
		}

		public void UpdateParam(CardSkill skill,Card play_check_card){
			switch(skill.eftType){
			case CardSkillBase.EftType.StateAttrReverse: // 効果属性反転予告
				attrReverse = true;
				break;
			case CardSkillBase.EftType.StateAttrBoost:	// 効果属性Up予告
			// Up and Down share one sum, so the direction comes only from the sign of eftParam.
			case CardSkillBase.EftType.StateAttrDown: 	// 効果属性Down予告
				attrBoost += skill.eftParam;
				break;
			case CardSkillBase.EftType.StateTypeBoost: // 効果表示 効果種類アップ予告
			case CardSkillBase.EftType.StateTypeDown: // 効果表示 効果種類ダウン予告
				typeBoost += skill.eftParam;
				break;
			case CardSkillBase.EftType.StateChainBoost: // 効果表示 効果表示 好感度めっちゃ上がる フィールド
			case CardSkillBase.EftType.StateChainDown: // 効果表示 効果表示 好感度めっちゃ下がる フィールド
				chainBoost += skill.eftParam;
				break;
			}
		}

	}
}
