/*
 * Records each played card as a rally and each round as a list of rallies, and works out what a
 * play does to the score. A Btl2LogRound creates a Btl2LogRally per play. At construction, the
 * rally links back to the previous one, takes its field state, decides the attribute result and
 * chain, and evaluates the card's skill into a SkillEffectParam. Later, UpdateStatusScore and
 * UpdateStatusSkill write scores, costs, burst gauge and draws into the player statuses reached
 * through the static battle system, which GameStart must set before any rally is built. Chain and
 * field-range lookups walk the beforeRally links.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace Brinotor {
    
/// <summary>
/// Outcome of one instant skill evaluation, with amounts already multiplied by the trigger count.
/// instantPlayFlag stays false on every failed path, and SkillScoreAdd checks it before applying
/// anything.
/// </summary>
public class SkillEffectParam
{
	public 	bool	instantPlayFlag { get; set;} //即時発動成功フラグ
	public 	Btl2Player				skillPlayer;
	public 	Btl2Player				tgtPlayer;
	public 	int		score;
	public 	int		scoreAbs;
	public 	int		cost;
	public 	bool	fieldReset;
	public 	bool	handChange;
	public 	bool	drawControll;
	public 	int		effectiveNum;
	public 	int		burstGauge;
	public 	int		drawExtraScore;
	public 	int		stateExtensionOfTime;
	public 	bool	fieldCardChange;
	public 	CardSkillBase.TgtExtra	fieldCardChangeTrgExtra;
	public 	int		fieldCardChangeTrgExtraParam;
	/// <summary>
	/// Rallies that met the trigger, newest first; for field card changes these are the cards
	/// UpdateStatusScore rewrites.
	/// </summary>
	public List<Btl2LogRally> effectiveLog = new List<Btl2LogRally>();
}


/// <summary>
/// ロググループ
/// </summary>
public class Btl2LogRound
{
	public Btl2LogRound( Btl2Player first_player )
	{
		roundCount = 1;
		firstPlayer = first_player;
	}
	
	/// <summary>
	/// Builds the next round from the last one: a round whose winner is Other keeps the same first
	/// player, otherwise the winner goes first.
	/// </summary>
	public Btl2LogRound( Btl2LogRound old_round )
	{
		roundCount = old_round.roundCount + 1;
		if (old_round.roundWinner == Btl2Player.Other) {
			firstPlayer = old_round.firstPlayer;
		}
		else {
			firstPlayer = old_round.roundWinner;
		}
		
		// The previous round's last rally is carried over as this round's first entry, so the next
		// play compares against it and links to it.
		if (old_round.lastRallyLog != null) {
			firstCard = old_round.lastRallyLog.card;
			rallyLog.Add( old_round.lastRallyLog );
		}
		else {
			firstCard = null;
		}

	}

	public 	int			roundCount;
	public 	Btl2Player	firstPlayer;
	public 	Btl2Player	roundWinner;
	public 	Card		firstCard;
	public List<Btl2LogRally> rallyLog = new List<Btl2LogRally>();

	public Btl2LogRally lastRallyLog {
		get {
			if (rallyLog.Count == 0) {
				return null;
			}
			return rallyLog.Last();
		}
	}

	/// <summary>
	/// Appends the rally; because test_flag is false, the previous rally's afterRally points at it.
	/// </summary>
	public Btl2LogRally PlayCard(Btl2Player card_player, Card play_card)
	{
		var rally_log = new Btl2LogRally(roundCount, card_player, play_card, lastRallyLog, false );
		rallyLog.Add( rally_log );
		return rally_log;
	}
	
	/// <summary>
	/// Builds the same rally record, including its result and skill evaluation, without adding it
	/// to rallyLog or setting the previous rally's afterRally.
	/// </summary>
	public Btl2LogRally TestPlayCard(Btl2Player card_player, Card play_card)
	{
		var rally_log = new Btl2LogRally(roundCount, card_player, play_card, lastRallyLog, true);
		return rally_log;
	}
}



/// <summary>
/// ログラリー
/// </summary>
public class Btl2LogRally
{
	/// <summary>
	/// Set by GameStart; the status properties read through it, so the constructor needs it set
	/// first.
	/// </summary>
	private static Btl2System _battleSystem;

	public 	Btl2Player				CardPlayerNo			{ get; private set;}
	public 	int						playRoundNum			{ get; private set;}
	public 	int						playRallyNum			{ get; private set;}
	public 	int						totalPlayRallyNum		{ get; private set;}
	public 	int						nowChain;
	public 	bool					ownerBurst;
	public 	bool					skillActive;			//スキル発動成功
	/// <summary>
	/// Guards UpdateStatusSkill so skill effects are applied once per rally.
	/// </summary>
	public 	bool					isSkillParamUpdate;		//スキルパラメータ反映したかどうか
	public 	bool					IsJudgeClear;
	public 	int						JudgeScore;
	public 	bool					IsLifeDamage;

	public 	Card					card;
	public 	AttrResult				result;
	public 	SkillEffectParam		skillParam = new SkillEffectParam();
	public 	FieldEffectParam		fieldParam;
	public 	Btl2LogRallyFieldState	fieldState;
	public 	Btl2LogRally			beforeRally;
	public 	Btl2LogRally			afterRally;

	//イベントセット
	public static void GameStart( Btl2System _battle_system)
	{
		_battleSystem = _battle_system;
	}

	public Btl2LogRally(int play_round, Btl2Player card_player, Card play_card, Btl2LogRally before_log, bool test_flag )
	{
		beforeRally = before_log;
		if (!test_flag && beforeRally != null) {
			beforeRally.afterRally = this;
		}
		
		// A new round restarts playRallyNum at 1 while totalPlayRallyNum keeps counting. After a
		// carried rally with total 12, the next play in the new round has playRallyNum 1 and total
		// 13.
		if (beforeRally != null) {
			if (play_round == beforeRally.playRoundNum) {
				playRallyNum = beforeRally.playRallyNum + 1;
			}
			else {
				playRallyNum = 1;
			}
			totalPlayRallyNum = beforeRally.totalPlayRallyNum + 1;
			fieldState = beforeRally.fieldState.StateCopy();
		}
		else {
			playRallyNum = 1;
			totalPlayRallyNum = 1;
			fieldState = new Btl2LogRallyFieldState();
		}
		
		playRoundNum = play_round;
		CardPlayerNo = card_player;
		card = play_card;

		// Burst state is taken at play time and kept for all later scoring of this rally.
		ownerBurst = ownerStatus.BurstMaxFlag;
		fieldParam = fieldState.GetFieldParam( card );

		if ( beforeRally == null ) {
			result = AttrResult.First;
		}
		else {
			// The result against the previous card uses the field's attrReverse, which depends on
			// the field state and this card.
			result = play_card.CheckAttrResult( beforeRally.card, fieldParam.attrReverse );
		}
		// Chain must be set before SkillPlay, since Chain-rate skills read nowChain.
		SetChainCount( result );
		SkillPlay( card );
	}

	m_GeneralSetting	general	{
		get {
			return KotodamaDataManager.m_general;
		}
	}

	//対象者判定に利用
	Btl2SystemStatus	ownerStatus{
		get { 
			return _battleSystem.GetStatus( CardPlayerNo ); 
		}
	}

	Btl2SystemStatus rivalStatus{
		get { 
			return _battleSystem.GetEnemyStatus( CardPlayerNo ); 
		}
	}

	public bool ownerCosChange{
		get { 
			// An owner who cannot burst never gets the change; otherwise burst at play time or a
			// FinishRare card gives it.
			if(ownerStatus.playerStatus.GetSeiyu().unableBurst){
				return false;
			}
			if ( ownerBurst ) {
				return true;
			}
			if ( card.Rare == CardBase.Rarity.FinishRare ) {
				return true;
			}
			return false;
		}
	}

	public bool ownerFinishNotBurst {
		get { 
			if ( ownerBurst ) {
				return false;
			}
			if ( card.Rare == CardBase.Rarity.FinishRare ) {
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// チェイン数を取得するため、毎回前のログを検索していく
	/// </summary>
	void SetChainCount( AttrResult result )
	{
		switch (result) {
			case AttrResult.Win:
				// Chain looks at the same player's previous rally, not the one just before. If A
				// had chain 2 and B then played, an A win makes 3, a draw keeps 2, and a loss
				// drops to 0.
				nowChain = BeforeChainCount() + 1;
				break;
			case AttrResult.Draw:
				nowChain = BeforeChainCount();
				break;
			case AttrResult.Lost:
				nowChain = 0;
				break;
			case AttrResult.First:
				nowChain = 0;
				break;
		}
	}

	private int BeforeChainCount()
	{
		for( Btl2LogRally log = beforeRally; log != null; log = log.beforeRally ) {
			if (log.CardPlayerNo == this.CardPlayerNo) {
				return log.nowChain;
			}
		}
		return 0;
	}


	void SkillPlay( Card play_card )
	{
		CardSkill skill = play_card.CardSkillInfo;
		if (skill == null) {
			return;
		}

		switch ( skill.trgTiming ) {
			case CardSkillBase.TrgTiming.Instant://即時発動処理
				skillParam = SkillPlayInstant( CardPlayerNo, play_card );
				if( skillParam.instantPlayFlag ){
					skillActive = true;
				}
				//フィールド処理
				if( skillParam.fieldReset ){
					// A field reset replaces the success flag with StateClearAll's result.
					skillActive = fieldState.StateClearAll();
				}
				//時間延長
				if( skillParam.stateExtensionOfTime > 0 ){
					fieldState.StateExtensionOfTime( skillParam.stateExtensionOfTime );
				}
				break;
			case CardSkillBase.TrgTiming.Field:
				// Field-timing skills only update fieldState; skillActive comes from StateUpdate's
				// result.
				skillActive = fieldState.StateUpdate( play_card );//フィールド処理
				break;
		}
	}

	SkillEffectParam SkillPlayInstant( Btl2Player card_player, Card play_card )
	{
		var param = new SkillEffectParam();
		CardSkill skill = play_card.CardSkillInfo;

		int maxLogNum = skill.trgTimingParam;
		var skillEftType = skill.eftType;
		var eftRate = skill.eftRate;
		int eftParam = skill.eftParam;
		int effectiveLogNum = 0;
		
		// Only one trigger check runs, in this order. A failed condition returns param with
		// instantPlayFlag false and no effect.
		if (skill.IsExtraRoundSub) {//点数差_eftParam以上で有効
			if (!skill.SkillPlayCardChecRoundSub(ownerStatus.RoundScore, rivalStatus.RoundScore)) {
				return param;//条件を満たしていないので、発動失敗
			}
		}
		else if (skill.IsExtraBurstCheck) {//バースト中
			if (!skill.SkillPlayCardCheckBurstMode(ownerStatus.BurstNow, rivalStatus.BurstNow)) {
				return param;//条件を満たしていないので、発動失敗
			}
		}
		else if (skill.IsFieldCardChange) {//場のカードを属性有利で最大eftParam枚変更
			param.effectiveLog = TrigLogListFieldAll();
			
			if (param.effectiveLog.Count == 0) {//場にカードが無いので失敗
				return param;
			}
			//effectiveLog [0(最似1)...4(最古)] から必要枚数分だけ取り残す
			if (param.effectiveLog.Count > eftParam) {
				param.effectiveLog.RemoveRange(eftParam, param.effectiveLog.Count - eftParam);
			}
			effectiveLogNum = 1;
		}
		else if (skill.SkillTrgCheckNone()) {//無条件で有効
			effectiveLogNum = 1;
		}
		else {
			param.effectiveLog = TrigLogListPlayerAndRangeTable(card_player, play_card);
			
			//効果発動条件
			if (param.effectiveLog.Count < maxLogNum) {
				param.effectiveNum = param.effectiveLog.Count;
				return param;//条件を満たしていないので、発動失敗
			}
			
			effectiveLogNum = param.effectiveLog.Count;
		}
		
		//発動倍率
		param.effectiveNum = effectiveLogNum;
		// The rate sets the multiplier: None and Single use 1, Multi keeps the trigger count, and
		// Chain uses nowChain and fails at 0. For example, Multi with 3 matches and ScoreAdd with
		// eftParam 50 gives a score of 150.
		switch (eftRate) {
			case CardSkillBase.EftRate.None:
			case CardSkillBase.EftRate.Single:
				effectiveLogNum = 1;
				break;
			case CardSkillBase.EftRate.Multi:
				break;
			case CardSkillBase.EftRate.Chain:
				effectiveLogNum = nowChain;
				param.effectiveNum = effectiveLogNum;
				if (effectiveLogNum == 0) {//チェインされていないので、発動失敗
					return param;
				}
				break;
		}
		
		param.skillPlayer = card_player;
		param.tgtPlayer = skill.CheckTarget( card_player );
		switch (skillEftType) {
			case CardSkillBase.EftType.BurstGaugeAdd:
		   		param.burstGauge = eftParam * effectiveLogNum;
				break;
			case CardSkillBase.EftType.BurstGaugeSub:
				param.burstGauge = -1 * eftParam * effectiveLogNum;
				break;
			case CardSkillBase.EftType.StateReset:
			case CardSkillBase.EftType.StateResetScoreAdd:
			case CardSkillBase.EftType.StateResetScoreSub:
			case CardSkillBase.EftType.StateResetCostRecovery:
			case CardSkillBase.EftType.StateResetCostDamage:
				// Reset effects ignore the rate and scale by the number of field states: 2 states
				// and eftParam 100 give 200.
				effectiveLogNum = fieldState.fieldStateList.Count;
				param.effectiveNum = effectiveLogNum;
				if (effectiveLogNum == 0) {//リセットするフィールドがなかったので失敗
					param.instantPlayFlag = false;
					return param;
				}
				if( skillEftType == CardSkillBase.EftType.StateResetScoreAdd ){
					param.score = eftParam * effectiveLogNum;
				}
				if( skillEftType == CardSkillBase.EftType.StateResetCostRecovery ){
					param.cost = eftParam * effectiveLogNum;
				}
				if( skillEftType == CardSkillBase.EftType.StateResetScoreSub ){
					param.score = -1 * eftParam * effectiveLogNum;
				}
				if( skillEftType == CardSkillBase.EftType.StateResetCostDamage ){
					param.cost = -1 * eftParam * effectiveLogNum;
				}
				param.fieldReset = true;
				break;
			case CardSkillBase.EftType.FieldCardChange://有利な属性に最大eftParam枚変更
				if (param.effectiveLog.Count > eftParam) {
					param.effectiveLog.RemoveRange( eftParam, param.effectiveLog.Count - eftParam);
				}
				param.fieldCardChange = true;
				param.fieldCardChangeTrgExtra = skill.trgExtra;
				param.fieldCardChangeTrgExtraParam = skill.trgExtraParam;
				break;
			case CardSkillBase.EftType.StateExtensionOfTime://発動条件を満たさないと延長しない
				param.stateExtensionOfTime =  eftParam * effectiveLogNum;
				break;
			case CardSkillBase.EftType.HandChange:
				// Hand change and draw control fail when there is nothing to act on, leaving the
				// flag false.
				if( ownerStatus.HandCardNum == 0 ){
					param.instantPlayFlag = false;
					return param;
				}
				param.handChange = true;
				break;
			case CardSkillBase.EftType.DrawControll:
				var drawCard = ownerStatus.DrawControllCheck(card.CardSkillInfo);
				if( drawCard==null ){
					param.instantPlayFlag = false;
					return param;
				}
				param.drawExtraScore = eftParam * effectiveLogNum;
				param.drawControll = true;
				break;
			default:
				
				if (skillEftType == CardSkillBase.EftType.ScoreAdd) {//合計素点にE_eftParam分追加。
					param.score = eftParam * effectiveLogNum;
				}
				else if (skillEftType == CardSkillBase.EftType.ScoreSub) {//合計素点からE_eftParam分減らす。
					param.score = -1 * eftParam * effectiveLogNum;
				}
				else if (skillEftType == CardSkillBase.EftType.ScoreAbsorb) {//相手の合計素点分をE_eftParam分吸収する。
					param.scoreAbs = eftParam * effectiveLogNum;
				}
				else if (skillEftType == CardSkillBase.EftType.CostRecovery) {//kotodamaCountEffective発生毎にpc_effectParamコスト回復
					param.cost = eftParam * effectiveLogNum;
				}
				else if (skillEftType == CardSkillBase.EftType.CostDamage) {//kotodamaCountEffective発生毎にpc_effectParamコスト上昇
					param.cost = -1 * eftParam * effectiveLogNum;
				}
				break;
		}
		
		// Reached only when no branch returned early. Effect types not listed leave every amount
		// at 0 but still set the flag, so skillActive becomes true.
		param.instantPlayFlag = true;
		return param;
	}
	
	/// <summary>
	/// 有効範囲リストを返す（自分のみ・相手のみ・自分相手）
	/// </summary>
	List<Btl2LogRally> TrigLogListPlayerAndRangeTable( Btl2Player card_player, Card play_card )
	{
		CardSkill skill = play_card.CardSkillInfo;
		var skillTrgRange = skill.trgRange;
		var skillTrgExtra = skill.trgExtra;

		List<Btl2LogRally> logList = new List<Btl2LogRally>();

		// Only Table and All ranges walk back through rallies. Other ranges leave the list empty,
		// so the trigger check in SkillPlayInstant fails unless its minimum is 0.
		if (skillTrgRange == CardSkillBase.TgtRange.Table || skillTrgRange == CardSkillBase.TgtRange.All) {
			Btl2LogRally beforeRally = this.beforeRally;
			var tgtTotalPlayRallyNum = this.totalPlayRallyNum;
			while (beforeRally != null) {

				//フィールド保持数以前ならチェック終了
				if ( tgtTotalPlayRallyNum - Btl2System.FIELD_CARD_NUM > beforeRally.totalPlayRallyNum) {
					Debug.Log( "5ラリー以上前なのでチェック終了"+tgtTotalPlayRallyNum +"/" +beforeRally.totalPlayRallyNum);
					break;
				}

				if (skill.SkillPlayUserCheckTrg(card_player, beforeRally.CardPlayerNo)) {//ラリーした人と同じ
					logList.Add(beforeRally);
				}

				beforeRally = beforeRally.beforeRally;
			}
		}
		// A nonzero trgExtra narrows the list to cards matching the skill's extra condition,
		// keeping newest-first order.
		if (skillTrgExtra != 0) {//__tgtExtra検索
			var ExtraCheckLogList = new List<Btl2LogRally>();
			foreach(Btl2LogRally rallyLog in logList ){
				if( skill.SkillPlayCardCheck(rallyLog.card) ){//カードがスキルの_trgExtraに合致
					ExtraCheckLogList.Add(rallyLog);
				}
			}
			
			return ExtraCheckLogList;
		}
		else {
			return logList;
		}
	}
	
	/// <summary>
	/// 有効範囲リストを返す（場のカードすべて）
	/// </summary>
	List<Btl2LogRally> TrigLogListFieldAll()
	{
		List<Btl2LogRally> logList = new List<Btl2LogRally>();
		Btl2LogRally beforeRally = this.beforeRally;
		// Collects up to FIELD_CARD_NUM earlier rallies by either player, newest first.
		while (beforeRally != null) {
			logList.Add(beforeRally);
			if ( logList.Count >= Btl2System.FIELD_CARD_NUM ) {
				return logList;
			}
			beforeRally = beforeRally.beforeRally;
		}
		
		return logList;
	}



	public	List<Card>	FieldCardList( Btl2Player card_player )
	{
		var fieldCardList = new List<Card>();
		var tempRallyLog = this;
		var tgtTotalPlayRallyNum = this.totalPlayRallyNum;
		do {
			//フィールド保持数以前ならチェック終了
			if( tgtTotalPlayRallyNum - Btl2System.FIELD_CARD_NUM >= tempRallyLog.totalPlayRallyNum ){
				Debug.Log( "5ラリー以上前なのでチェック終了" );
				break;
			}
			if( tempRallyLog.CardPlayerNo == card_player ){//ランイした人と一緒
				fieldCardList.Add( tempRallyLog.card );
			}
			tempRallyLog = tempRallyLog.beforeRally;
		} while(tempRallyLog != null);
		return fieldCardList;
	}

	public int GetCardCost()
	{
		return card.Cost;
	}

	/// <summary>
	/// Card score is the base plus compatibility and audition type values, scaled by the chain rate
	/// on a win or loss, plus the finish bonus. Attribute and type boosts are then each taken from
	/// that same score and added, with integer division truncating at each step.
	/// </summary>
	public	int		GetCardScore()
	{
		int	score = card.Score;
		score += card.GetCompatibilityScore( ownerStatus.playerTypeParam );
		var auditionTypeParamValue = _battleSystem.mAuditionTypeParam.TypeParamGet(card.Ctype);
		score += auditionTypeParamValue;
		
		if (result == AttrResult.Win) {
			score = (score * general.chainPlusRate) / KotodamaCommon.BaseCalcRate;
		}
		else if (result == AttrResult.Lost) {
			score = (score * general.chainMinusRate) / KotodamaCommon.BaseCalcRate;
		}
		//フィニッシュカードを取得したらフィニッシュ加算
		if (card.IsFinishCard) {
			score += ownerStatus.playerAbility.FinishUp;
		}
		
		int attrBonus = score * fieldParam.attrBoost / KotodamaCommon.BaseCalcRateSkillBuf;
		int typeBonus = score * fieldParam.typeBoost / KotodamaCommon.BaseCalcRateSkillBuf;
		score	+= attrBonus + typeBonus;
		
		return score;
	}

	public	int		GetCardChainScore()
	{
		int nowChain = this.nowChain;
		if (nowChain > 0) {
			if (nowChain > general.chainBonusCountLimit) {
				nowChain = general.chainBonusCountLimit;
			}
			
			// Chain bonus is capped: with chain 4, a limit of 3 and chainBonus 10, the base is 30
			// before chainBoost.
			int	score = general.chainBonus * nowChain;
			int	chainBonus = score * fieldParam.chainBoost / KotodamaCommon.BaseCalcRateSkillBuf;
			score +=  chainBonus;
			return score;
		}
		
		return 0;
	}

	public	int		GetCardCompatibilityScore()
	{
		return 0;
	}

	/// <summary>
	/// Burst scales by burstScoreRate, raised when the card's model and card characters match and
	/// by the owner's ability. Without burst at play time, the score is unchanged.
	/// </summary>
	int BurstScoreAdd( int base_score )
	{
		if( ownerBurst ){
			int burstScoreRate = general.burstScoreRate;
			if (card.ModelCharaNo == card.CardCharaNo) {
				burstScoreRate += general.burstSameCharaRevise;
			}
			burstScoreRate += ownerStatus.playerAbility.BurstScoreUp;
			base_score = (base_score * burstScoreRate) / KotodamaCommon.BaseCalcRate;
		}
		return base_score;
	}
	
	public	int		GetCardSkillScore()
	{
		if( card.CardSkillInfo == null ){
			return 0;
		}
		//ここは場のバースト状態で計算しない
		if (skillParam.tgtPlayer == CardPlayerNo || skillParam.tgtPlayer == Btl2Player.Other) {
			return skillParam.score + skillParam.scoreAbs;
		}
		
		return 0;
	}

	public	int ResultScore()
	{
		// Each part is burst-scaled on its own, so truncation applies per part.
		int result = BurstScoreAdd(GetCardScore());
		int chain = BurstScoreAdd(GetCardChainScore());
		int compati = BurstScoreAdd(GetCardCompatibilityScore());
		int skill = BurstScoreAdd(GetCardSkillScore());
		return result+chain+compati+skill;
	}

	public	int ResultAddScore()
	{
		// Difference from the printed card score; ResultAddScoreStr shows it as (+n) or (-n) and
		// returns empty when it is 0.
		return ResultScore()-card.Score;
	}

	public	int ResultBaseAddScore()
	{
		int cardValue = card.GetCompatibilityScore(ownerStatus.playerTypeParam);
		
		var auditionTypeParamValue = _battleSystem.mAuditionTypeParam.TypeParamGet(card.Ctype);
		cardValue += auditionTypeParamValue;

		return cardValue;
	}

	public	string	ResultAddScoreStr()
	{
		var addValue = ResultAddScore();
		if (addValue > 0) {
			return "(+"+addValue+")";
		}
		
		if (addValue < 0) {
			return "(" + addValue + ")";
		}
		
		return string.Empty;
	}

	public	void	UpdateStatusScore()
	{
		//最大素点更新
		if (ownerStatus.MaxCardScore < ResultScore()) {
			ownerStatus.MaxCardScore = ResultScore();
		}

		ownerStatus.CardPlayBurstGaugeUpdate(card, result, nowChain);//先にバースト追加を行っている関係上このような処理を置いている。
		ownerStatus.CardPlayFinishTypeScoreUpdate(card);//終わり方カード別で保持します
		
		ownerStatus.RoundCost += GetCardCost();
		
		// Only the base, chain and compatibility parts go in here; the skill part is added by
		// UpdateStatusSkill through SkillScoreAdd.
		ownerStatus.RoundScore += BurstScoreAdd(GetCardScore());
		ownerStatus.RoundScore += BurstScoreAdd(GetCardChainScore());
		ownerStatus.RoundScore += BurstScoreAdd(GetCardCompatibilityScore());
		
		
		// Cards of the rallies in effectiveLog are changed in place to the skill's target
		// attribute, type or cost.
		if (skillParam.fieldCardChange) {//場のカードを属性有利で最大eftParam枚変更
			foreach (var log in skillParam.effectiveLog) {
				var tgtCard = log.card;
				switch (skillParam.fieldCardChangeTrgExtra) {
					case CardSkillBase.TgtExtra.Attr:
						tgtCard.ChangeAttribute((CardBase.Attribute)skillParam.fieldCardChangeTrgExtraParam);
						break;
					case CardSkillBase.TgtExtra.Type:
						tgtCard.ChangeCharaType((CharaType)skillParam.fieldCardChangeTrgExtraParam);
						break;
					case CardSkillBase.TgtExtra.Cost:
						tgtCard.ChangeCostParam(skillParam.fieldCardChangeTrgExtraParam);
						break;
				}
			}
		}
		
		//場のフラグではなくスキルを直接参照する
		if( skillParam.handChange ){//シャッフル手札変更
			ownerStatus.ShuffleAndDrawCard();
			ownerStatus.HandCardDrop = true;
		}
		else if(skillParam.drawControll)
		{//ドローコントロール
			Card controllCard = ownerStatus.DrawControll(card.CardSkillInfo);
			if( controllCard != null ){
				controllCard.SetExtraScore(skillParam.drawExtraScore);
			}
		}
		else{
			ownerStatus.DrawCard();
		}
	
	}

	public	void	UpdateStatusSkill()
	{
		if (isSkillParamUpdate) {
			return;
		}
		
		isSkillParamUpdate = true;
		if (skillActive) {
			SkillScoreAdd( skillParam, ownerBurst );
		}
	}
	
	void	SkillScoreAdd( SkillEffectParam skl_param, bool burst_flag )
	{
		Debug.Log("SkillScoreAdd+"+skl_param.instantPlayFlag);
		//即時発動成功なら
		if( skl_param.instantPlayFlag ){
			//コストはバースト補正を受けない

			int cost		= skl_param.cost;
			int score 		= skl_param.score;
			int scoreAbs 	= skl_param.scoreAbs;
			int burstGauge	= skl_param.burstGauge;

			if(burst_flag){
				score 	= BurstScoreAdd( score );
				scoreAbs= BurstScoreAdd( scoreAbs );
			}
			string log = "!!!!!is_player="+skl_param.skillPlayer;
			log += "/before score="+ownerStatus.RoundScore;
			log += "/before cost="+ownerStatus.RoundCost;
			log += "/before burst="+ownerStatus.BurstGauge;

			log += "/rival_status score="+rivalStatus.RoundScore;
			log += "/rival_status cost="+rivalStatus.RoundCost;
			log += "/rival_status burst="+rivalStatus.BurstGauge;
			
			// For the owner target, RoundCost drops by cost, so a positive recovery lowers it, and
			// scoreAbs moves from rival to owner. With Other, both blocks run: each side gets
			// score and cost, and the two scoreAbs transfers cancel.
			if (skl_param.tgtPlayer == ownerStatus.PlayerNo || skl_param.tgtPlayer == Btl2Player.Other) {
				ownerStatus.RoundScore += score;
				ownerStatus.RoundCost -= cost;
				ownerStatus.RoundScore += scoreAbs;
				rivalStatus.RoundScore -= scoreAbs;
				ownerStatus.BurstGaugeAdd( burstGauge );
			}
			
			if (skl_param.tgtPlayer == rivalStatus.PlayerNo || skl_param.tgtPlayer == Btl2Player.Other) {
				rivalStatus.RoundScore += score;
				rivalStatus.RoundCost -= cost;
				rivalStatus.RoundScore += scoreAbs;
				ownerStatus.RoundScore -= scoreAbs;
				rivalStatus.BurstGaugeAdd( burstGauge );
			}

			
			log += "/after score="+ownerStatus.RoundScore;
			log += "/after cost="+ownerStatus.RoundCost;
			log += "/after burst="+ownerStatus.BurstGauge;
			
			log += "/rival_status score="+rivalStatus.RoundScore;
			log += "/rival_status cost="+rivalStatus.RoundCost;
			log += "/rival_status burst="+rivalStatus.BurstGauge;
			
			log += "/skillPlayer="+skl_param.skillPlayer;
			log += "/tgtPlayer="+skl_param.tgtPlayer;
			log += "/score="+skl_param.score;
			log += "/scoreAbs="+skl_param.scoreAbs;
			log += "/cost="+skl_param.cost;
			log += "/fieldReset="+skl_param.fieldReset;

			Debug.Log( log );
		}
	}

}





}
