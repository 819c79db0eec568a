/*
 * Runs a per-battle judge. InitJudge loads every judge master row with one id. UpdateJudgeRound,
 * called with the current rally number, moves a small state machine (None, Start, Active, End) and
 * picks at most one row as nowJudge by rally range and a random roll out of 1000. While a judge is
 * set, CheckJudge tests a played rally against its condition, SetJudgeEffectParam applies its
 * reward to a player status, and the text methods read its messages. Every query returns an empty
 * or zero value when nowJudge is null, as it is whenever End is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using Brinotor;

public class Btl2SystemJudge
{
	public enum JudgeState 
	{
		None,
		Start,
		Active,
		End
	}

	public enum JudgePlayLimit 
	{
		None = 0,
		NoLimit = None,
		HandIdx01 = 1,
		HandIdx02,
		HandIdx03,
		HandIdx04,
		HandIdx05,
		TurnChange = 9,//ターンチェンジ
	}

	/// <summary>
	/// Candidate rows for the judge id given to InitJudge, tried in list order by JudgeStartCheck.
	/// </summary>
	private List<m_Judge> 	mJudgeList;
	//--
	JudgeState judgeState;
	m_Judge nowJudge;
	/// <summary>
	/// Times this judge has been cleared since it started; it selects the ClearText line.
	/// </summary>
	int judgeClearNum;
	/// <summary>
	/// Rally number of the last evaluated UpdateJudgeRound call; -1 makes a first call with any
	/// other rally number run the full check.
	/// </summary>
	int judgeRallyNum = -1;
	public m_Judge DebugGetMJudge()
	{
		return mJudgeList[0];
	}

	public void DebugSetMJudge(m_Judge mj )
	{
		mJudgeList[0] = mj;
		judgeState = JudgeState.None;
		// Moving the stored rally number off lets the next UpdateJudgeRound with the same rally
		// number re-run the start check against the replaced row.
		judgeRallyNum--;
	}

	public m_Judge NowJudge
	{
		get { return nowJudge; }
	}

	public JudgeState NowJudgeState
	{
		get { return judgeState; }
	}

	public bool IsActive
	{
		get {
			return nowJudge != null;
		}
	}

	public void InitJudge( int judge_id )
	{
		mJudgeList = KotodamaDataManager.getMst<m_Judge>()
			.Where( p => p.id == judge_id )
			.ToList();
		
		nowJudge = null;
		judgeState = JudgeState.None;
		judgeRallyNum = -1;
		judgeClearNum = 0;
	}
	

	public JudgeState UpdateJudgeRound( int now_rally_num )
	{
		// A repeat call for the same rally does not roll again. It only turns Start into Active
		// and End into None, so those two states are returned once, by the call that set them.
		if (judgeRallyNum == now_rally_num) {//同じターンのとき
			if (judgeState == JudgeState.Start) {
				judgeState = JudgeState.Active;
			}
			if (judgeState == JudgeState.End) {
				judgeState = JudgeState.None;
			}
			return judgeState;
		}
		
		judgeRallyNum = now_rally_num;

		switch (judgeState) {
			case JudgeState.None://出ていないとき
				JudgeStartCheck(now_rally_num);
				break;
			case JudgeState.Start://出たとき
				JudgeActiveCheck(now_rally_num);//同ターンで終われないようにしているので念のため。
				break;
			case JudgeState.Active://出ているとき
				JudgeActiveCheck(now_rally_num);
				break;
			case JudgeState.End://終わったとき
				JudgeStartCheck(now_rally_num);
				break;
		}
		
		Debug.Log ("UpdateJudgeRound:"+judgeRallyNum+"/"+judgeState );
		
		return judgeState;
	}

	void JudgeStartCheck( int now_rally_num )
	{
		// The first row whose range holds the rally and whose roll passes wins; later rows are not
		// tried. fromNum is inclusive and toNum exclusive, so a row from 3 to 6 covers rallies 3,
		// 4 and 5.
		foreach (var mj in mJudgeList) {
			if (mj.fromNum <= now_rally_num && now_rally_num < mj.toNum) {//ターン範囲内なら
				// Random.Range with int bounds yields 0 to 999, so rate is out of 1000: a rate of
				// 300 passes for 301 of the 1000 values, and 999 or more always passes.
				int rand = UnityEngine.Random.Range(0,1000);
				Debug.Log("JudgeStartCheck:"+mj.fromNum+" <= "+now_rally_num+" < "+mj.toNum+" / "+mj.rate+" >= "+rand);
				if (mj.rate >= rand) {//出現チェック
					judgeState = JudgeState.Start;
					nowJudge = mj;
					judgeClearNum = 0;//開始したのでクリア数リセット
					return;
				}
			}
		}
		
		// No row started, so any previous judge is dropped.
		judgeState = JudgeState.None;
		nowJudge = null;
	}


	void JudgeActiveCheck( int now_rally_num )
	{
		if (nowJudge == null) {
			return;
		}
		
		// The judge stays active through rally toNum - 1. At toNum another row may start at once;
		// otherwise the state becomes End, with nowJudge already cleared by JudgeStartCheck.
		if (now_rally_num < nowJudge.toNum) {//終了ターンまでなら
			judgeState = JudgeState.Active;
		}
		else {
			JudgeStartCheck(now_rally_num);
			if (judgeState == JudgeState.None) {
				judgeState = JudgeState.End;
			}
		}
	}

	/// <summary>
	/// Returns true when the rally meets the active judge's condition, chosen by tgtExtra; any
	/// other tgtExtra value gives false.
	/// </summary>
	public bool CheckJudge( Btl2LogRally log_rally )
	{
		if (!IsActive) {
			return false;
		}

		var card = log_rally.card;
		var tgtExtra = (CardSkillBase.TgtExtra)NowJudge.tgtExtra;
		var trgExtraParam = NowJudge.trgExtraParam;
		
		switch ( tgtExtra ) {
			case CardSkillBase.TgtExtra.Attr://属性チェック
				if ( (int)card.Attr == trgExtraParam) {
					return true;
				}
				break;
			case CardSkillBase.TgtExtra.Type://タイプチェック
				if ( (int)card.Ctype == trgExtraParam) {
					return true;
				}
				break;
			case CardSkillBase.TgtExtra.Cost://コストチェック
				if (card.Cost == trgExtraParam) {
					return true;
				}
				break;
			case CardSkillBase.TgtExtra.Programs://ジャンルチェック
				if (card.PgTextId == trgExtraParam) {
					return true;
				}
				break;
			case CardSkillBase.TgtExtra.Chain://__tgtExtraに_trgExtraParam以上チェインを含む
				// Chain also needs the rally to have won its attribute match, not just reach the
				// count.
				if (log_rally.nowChain >= trgExtraParam
				    && log_rally.result == Brinotor.AttrResult.Win) {
					return true;
				}
				break;
			case CardSkillBase.TgtExtra.CardTotalScore://カード自体の__tgtExtraで素点_trgExtraParam以上
				if (log_rally.ResultScore() >= trgExtraParam) {
					return true;
				}
				break;
		}
		
		return false;
	}
	
	public int SetJudgeEffectParam( Btl2SystemStatus judgePlayer )
	{
		if (!IsActive) {
			return 0;
		}

		int resultAddScore = 0;
		var eftType = (CardSkillBase.EftType)NowJudge.eftType;
		var eftParam = NowJudge.eftParam;
		
		// Both the player's and this judge's clear counts rise before the effect is applied, so
		// ClearText afterwards reads the next line.
		judgePlayer.JudgeClearNum++;
		judgeClearNum++;//このジャッジで発生した回数
		
		switch ( eftType ) {
			case CardSkillBase.EftType.ScoreAdd://合計素点にEフェクト「値」
				judgePlayer.RoundScore += eftParam;
				resultAddScore = eftParam;
				break;
			case CardSkillBase.EftType.CostRecovery://コスト回復：eftParamのコスト分回復
				// Lowering RoundCost by eftParam is the recovery. Only ScoreAdd reports a value
				// back to the caller.
				judgePlayer.RoundCost -= eftParam;
				break;
			case CardSkillBase.EftType.BurstGaugeAdd://Eフェクト「値」％分のバーストゲージを上昇。
				judgePlayer.BurstGaugeAdd(eftParam);
				break;
		}
		
		return resultAddScore;
	}

	public string	StartText()
	{
		if (!IsActive) {
			return string.Empty;
		}


		var mustext = SingletonMonoBehaviour<AllCsvList>.instance.GetText( nowJudge.conditionTextId, 1 );
		return CardSkill.SkillTextReplace( mustext, NowJudge.eftParam, (CardSkillBase.TgtExtra)NowJudge.tgtExtra, NowJudge.trgExtraParam );
	}
	
	public string	ClearText()
	{
		if (!IsActive) {
			return string.Empty;
		}

		return SingletonMonoBehaviour<AllCsvList>.instance.GetText( nowJudge.conditionTextId, 1 + judgeClearNum );
	}
	
	public string	EffectText()
	{
		if (!IsActive) {
			return string.Empty;
		}

		return CardSkill.SkillEftTypeText(NowJudge.eftType, NowJudge.eftParam, (CardSkillBase.TgtExtra)NowJudge.tgtExtra, NowJudge.trgExtraParam);
	}

	public string	FaieldText()
	{
		if (!IsActive) {
			return string.Empty;
		}
		// A failedTextId of 0 means the judge has no failure message.
		if ( nowJudge.failedTextId == 0 ) {
			return string.Empty;
		}
		return SingletonMonoBehaviour<AllCsvList>.instance.GetText( nowJudge.failedTextId, 1 );
	}

	public int	InfoTextId()
	{
		if (!IsActive) {
			return 0;
		}
		
		return nowJudge.infoTextId;
	}

	
	public JudgePlayLimit cardLimitation()
	{
		if (!IsActive) {
			return JudgePlayLimit.None;
		}

		return (JudgePlayLimit)nowJudge.cardLimitation;
	}
}
