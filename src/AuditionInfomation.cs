/*
 * Fills the audition detail panel: titles, difficulty, rules and type icons from an m_Audition,
 * and, where an opponent exists, a rough matchup verdict per colour. Every public entry point
 * calls SetAuditionData. The enemy and league variants also call SetSeiyuData, which builds
 * DeckParam for the player and for the opponent. It scores each colour both ways with CalcScore
 * and turns each pair of scores into a text id in SetStatusText. Most labels are optional and
 * skipped when unassigned. The enemy name and profile labels are not checked.
 */
using UnityEngine;
using System.Collections.Generic;

using Brinotor;

public class AuditionInfomation : MonoBehaviour {

	public UiLabelTextId	titleLabel;
	public UiLabelTextId	infomationLabel, difficultLabel, ruleLabel;
	public UiLabelTextId	conditionLabel, actLabel, lifeLabel;
	public UiLabelTextId	enemyNameLabel, enemyProfLabel, voiceLabel, experessLabel, SenseLabel;
	
	public GameObject	titleLogoYard;

	public List<GameObject>	typeIconList = new List<GameObject>();

	/// <summary>
	/// Shows child 01 when param is zero, 02 when positive and 03 when negative. A larger magnitude
	/// makes the arrow tween faster, and its duration is clamped to between 0.5 and 1 second.
	/// </summary>
	void SetTypeIcon( GameObject obj, int param)
	{
		obj.transform.FindChild("01").gameObject.SetActive( (param == 0)? true: false);
		obj.transform.FindChild("02").gameObject.SetActive( (param >  0)? true: false);
		obj.transform.FindChild("03").gameObject.SetActive( (param <  0)? true: false);
		
		if(param > 0){
			Transform arow_tr = obj.transform.FindChild("02/Arow");
			if( arow_tr){
				TweenPosition tw = arow_tr.GetComponent<TweenPosition>();
				if( tw){
					// For example, param 300 gives 1 - 0.5*250/500 = 0.75. Param 550 or more gives
					// 0.5. Params from 1 to 50 give 1 or more, which is clamped to 1.
					float dur = 1f - 0.5f * (float)(param - 50) / 500f;
					dur = (dur > 1f)? 1f: dur;
					dur = (dur < 0.5f)? 0.5f: dur;
					tw.duration = dur;
				}
			}
		}
		
		if(param < 0){
			Transform arow_tr = obj.transform.FindChild("03/Arow");
			if( arow_tr){
				TweenPosition tw = arow_tr.GetComponent<TweenPosition>();
				if( tw){
					// This mirrors the positive case, so -300 also gives 0.75.
					float dur = 1f + 0.5f * (float)(param + 50) / 500f;
					dur = (dur > 1f)? 1f: dur;
					dur = (dur < 0.5f)? 0.5f: dur;
					tw.duration = dur;
				}
			}
		}
	}
	
	void SetAuditionData( m_Audition ma)
	{
		if(titleLogoYard){
			AuditionLogo.LogoSetting( titleLogoYard, ma);
		}
		
		if( titleLabel != null){
			// Only showCate 7 shows a title, using variant 4 of the text id. Other categories
			// clear the label.
			if(ma.showCate == 7){
				titleLabel.SetText( ma.textId, 4);
			}else{
				titleLabel.SetLabelText( string.Empty);
			}
		}
		
		if(infomationLabel){
			infomationLabel.SetText( ma.textId, 2);
		}
		
		if(difficultLabel){
			// Categories 2 and 4 show "-". Otherwise the text id is 50000040 plus the difficulty,
			// e.g. difficulty 3 gives 50000043.
			if(ma.showCate == 2 || ma.showCate == 4){
				difficultLabel.SetLabelText("-");
			} else {
				difficultLabel.SetText( 50000040 + ma.difficulty, 1);
			}
		}
		
		if(conditionLabel){
			conditionLabel.SetLabelText( AuditionCalc.JudgeKindText(ma));
		}
		
		if(ruleLabel){
			ruleLabel.LabelReplaceP1ReWrite(ma.roundCost);
		}
		
		if(actLabel){
			actLabel.LabelReplaceP1ReWrite(ma.roundSerifNum);
		}
		
		if(lifeLabel){
			lifeLabel.LabelReplaceP1ReWrite(ma.life);
		}

		CharaTypeParam cp = AuditionCalc.AuditionTypeParam( ma);
		// Icon i shows type parameter i+1, so the parameter indices start at 1.
		for(int i = 0 ; i < typeIconList.Count; i++){
			SetTypeIcon( typeIconList[i], cp.TypeParamGet(i+1));
		}
		
	}
	
	/// <summary>
	/// Picks a verdict from the ratio of the two scores. When neither side exceeds the other by
	/// more than 1.2 times, it stays at 54003214. For example, 1 against 2 is over 1.8 times, so it
	/// gives 54003211. 1 against 1.3 gives 54003213. Equal scores fall into the else branch and
	/// keep the default.
	/// </summary>
	void SetStatusText( UiLabelTextId label, float param1, float param2)
	{
		if( !label){
			return;	
		}
		int textId = 54003214;
		
		if(param1 < param2){
			if(param1 * 1.8f < param2){
				textId = 54003211;	// 圧倒的に負け
			}else if(param1 * 1.5f < param2){
				textId = 54003212;	// まあまあ負け
			}else if(param1 * 1.2f < param2){
				textId = 54003213;	// うーん、負け
			}
		} else {
			if(param2 * 1.8f < param1){
				textId = 54003217;	// 圧倒的に勝ち
			}else if(param2 * 1.5f < param1){
				textId = 54003216;	// まあまあ勝ち
			}else if(param2 * 1.2f < param1){
				textId = 54003215;	// うーん、勝ち
			}
		}
		label.SetTextId(textId);
	}

	/// <summary>
	/// Weights the first value three times and the second once, as points = score1*3 + score2. It
	/// returns (points / cost) multiplied by this side's share of both sides' points. A cost of
	/// zero or less becomes 1. For example, scores 2 and 1 give 7 points, and costs 1 and 2 give 5.
	/// With 7 enemy points the result is 7/5 * 7/14 = 0.7.
	/// </summary>
	float CalcScore( int u_cost1, int u_cost2, int u_score1, int u_score2, int e_cost1, int e_cost2, int e_score1, int e_score2)
	{
		//コストの計算
		int u_cost = u_cost1 * 3 + u_cost2;
		u_cost = (u_cost <= 0)? 1: u_cost;
		
		int e_cost = e_cost1 * 3 + e_cost2;
		e_cost = (e_cost <= 0)? 1: e_cost;
		
		//ポイントの計算
		int u_point = u_score1 * 3 + u_score2;
		int e_point = e_score1 * 3 + e_score2;
		
		//双方のポイントの合計
		int all_point = u_point + e_point;

		return ((float)u_point / (float)u_cost * ((float)u_point / (float)all_point));
	}
	void SetSeiyuData( UserStatus enemy_status)
	{
		enemyNameLabel.SetText(enemy_status.GetSeiyu().TextId, 1);
		enemyProfLabel.SetText(enemy_status.GetSeiyu().TextId, 3);
		
		// ユーザーカードパラメータ、
		DeckParam u_deck = new DeckParam( KotodamaCommon.myCardDeck.NowDeck, KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam, null);
		DeckParam e_deck = new DeckParam( enemy_status.MyCardDeckSet.NowDeck, enemy_status.GetSeiyu().TotalTypesParam, null);
		
		float u_score_red, u_score_green, u_score_blue, 
			e_score_red, e_score_green, e_score_blue;
		
		//ユーザー
		//赤の計算
		u_score_red = CalcScore(u_deck.Cost_R, u_deck.Cost_A,
		                        u_deck.Card_R, u_deck.Card_A,
		                        e_deck.Cost_R, e_deck.Cost_A,
		                        e_deck.Card_R, e_deck.Card_A);
		//緑の計算
		u_score_green = CalcScore(u_deck.Cost_G, u_deck.Cost_A,
		                          u_deck.Card_G, u_deck.Card_A,
		                          e_deck.Cost_G, e_deck.Cost_A,
		                          e_deck.Card_G, e_deck.Card_A);
		//青の計算
		u_score_blue = CalcScore(u_deck.Cost_B, u_deck.Cost_A,
		                         u_deck.Card_B, u_deck.Card_A,
		                         e_deck.Cost_B, e_deck.Cost_A,
		                         e_deck.Card_B, e_deck.Card_A);

		// エネミー
		//赤の計算
		e_score_red = CalcScore(e_deck.Cost_R, e_deck.Cost_A,
		                        e_deck.Card_R, e_deck.Card_A,
		                        u_deck.Cost_R, u_deck.Cost_A,
		                        u_deck.Card_R, u_deck.Card_A);
		//緑の計算
		e_score_green = CalcScore(e_deck.Cost_G, e_deck.Cost_A,
		                          e_deck.Card_G, e_deck.Card_A,
		                          u_deck.Cost_G, u_deck.Cost_A,
		                          u_deck.Card_G, u_deck.Card_A);
		//青の計算
		e_score_blue = CalcScore(e_deck.Cost_B, e_deck.Cost_A,
		                         e_deck.Card_B, e_deck.Card_A,
		                         u_deck.Cost_B, u_deck.Cost_A,
		                         u_deck.Card_B, u_deck.Card_A);

		SetStatusText( voiceLabel,		u_score_red, e_score_red); 
		SetStatusText( experessLabel,	u_score_green, e_score_green);
		SetStatusText( SenseLabel,		u_score_blue,	e_score_blue);

		Debug.Log("ユーザー赤 =" + u_score_red );
		Debug.Log("ユーザー緑 =" + u_score_green );
		Debug.Log("ユーザー青 =" + u_score_blue );
		Debug.Log("エネミー赤 =" + e_score_red );
		Debug.Log("エネミー緑 =" + e_score_green );
		Debug.Log("エネミー青 =" + e_score_blue );
	}
	
	public void SetInfomationBattleOption()
	{
		SetAuditionData( Btl2Main.mAudition);
	}
	public void SetInfomationLeagueTop( m_Audition ma)
	{
		SetAuditionData( ma);
	}

	public void SetInfomationEnemy()
	{
		SetAuditionData( Btl2Main.mAudition);

		SetSeiyuData( KotodamaCommon.enemyStatus);
	}
	public void SetInfomationLeague()
	{
		SetAuditionData( Btl2Main.mAudition);
		
		SetSeiyuData( KotodamaCommon.enemyStatus);

		// These run after SetSeiyuData so the office name and introduction replace the seiyu name
		// and profile that it writes.
		enemyNameLabel.SetLabelText(KotodamaCommon.enemyStatus.OfficeName);
		enemyProfLabel.SetLabelText(KotodamaCommon.enemyStatus.Introduction);
	}
	public void SetInfomationLeague( m_Audition ma, string u_name, string office_name)
	{
		SetAuditionData( ma);
		
		SetSeiyuData( KotodamaCommon.enemyStatus);

		enemyNameLabel.SetLabelText(u_name);
		enemyProfLabel.SetLabelText(office_name);
	}
	
	public void SetInfomation( m_Audition ma)
	{
		// Builds a status for the audition's NPC and initialises its cards and deck before
		// SetSeiyuData reads that deck and its seiyu.
		int npc_id = AuditionCalc.mAuditionNpcId( ma);
		
		Debug.Log("SetInfomation:npc_id="+npc_id);
		UserStatus us = new UserStatus( npc_id);
		us.InitCardAndDeck();
		
		SetAuditionData( ma);
		
		SetSeiyuData( us);
	}
}
