/*
 * Tracks one player's state in an audition battle: hand slots, the draw pile, per-round cost and
 * score, chains, the burst gauge and progress toward the finish card. The constructor builds the
 * pile from the chosen deck and fills the hand. The static battle system set by GameStart supplies
 * the last rally's field cards for rebuilding the pile, and the type parameters used in the burst
 * calculation. Each round, RoundStart resets counters and refills the hand, TurnStart adds cost,
 * PlayCardCheck and CardPlayHandCardUpdate gate and record plays, and RoundEnd banks the round
 * score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace Brinotor
{
	public class Btl2SystemStatus
	{
		static private Btl2System _battleSystem;
		public UserStatus playerStatus;	// ユーザーステータス
		public AbilityParam playerAbility;		// かかわり方に応じたステータスパラメータ
		
		private List<Card> gameDeck;	// 山札データ
		private Card[] handCard;		// 手札データ
		public bool HandCardDrop;		// 手札ドロップマップフラグ

		// 現在の属性シェア
		public CharaTypeParam finishTypesScore;
		public CharaTypeParam finishTargetScore;

		// 能力設定値による表示上書きを行う場合は_off_paramを利用する。
		CharaTypeParam _off_param = new CharaTypeParam();
		
		public Btl2SystemStatus(UserStatus set_status,Btl2Player player_no){
			PlayerNo = player_no;
			playerStatus = set_status;

			//プレイヤーステータスを取得
			if(AbilityAndTypeParamOff){
				playerAbility = new AbilityParam();
			}else{
				playerAbility = playerStatus.MyAbility.GetDressSetParam(playerStatus.GetSeiyu().MyDressSet);
			}
					
			//各初期化
			TotalCost = 0;			//トータルコスト
			TotalScore = 0;			//トータルスコア
			MaxCardScore = 0;		// カード1枚最大プレイ値
			JudgeClearNum = 0;		// 判定クリア数
			RoundCost = 0;			//ラウンド中のプレイしたコストの合計
			RoundScore = 0;			//ラウンド中のプレイしたスコアの合計
			
			// 残フレンド
			RoundLife = Btl2Main.mAuditionRoundLifeParam;		//スコア0の枚数
			TotalLifeDamage = 0;	// 休憩数
			
			NowChain = 0;		//現在のチェイン数
			MaxChain = 0;		//最大チェイン数
			WinRound = 0;		//ラウンド勝利数
			IsFinishDraw = false;
			IsFinishPlay = false;
			//一応毎回取得
			RoundPlayCardLimit = Btl2Main.mAudition.roundSerifNum != 0 ? Btl2Main.mAudition.roundSerifNum : 5;
			
			// フィニッシュカードの現在値(0-1)

			finishTypesScore = new CharaTypeParam();
			finishTargetScore = set_status.GetSeiyu().FinishTypesParam;
			// 山札データの作成(選択したキャラのカードリストから)
			gameDeck = AuditionPlayCardList();

			// 手札データの作成(最初は基本的に空)
			handCard = new Card[Btl2System.HAND_CARD_NUM];
			for(int i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++){
				handCard [i] = null;
			}
			
			// NPCs with AiPattern 0 and fixed tutorial decks draw in list order, and everyone else
			// shuffles first. When no battle system or last rally is set, the graveyard step
			// returns false and the pile stays as built.
			if(set_status.GetSeiyu().DataType == Classification.Npc && set_status.GetSeiyu().AiPattern == 0){
				// AIのみ山札はシャッフルしない。
				DrawCard();
			}else if(AuditionDeckTutorialMode){
				// チュートリアル時も山札を固定する。
				DrawCard();
			}else{
				// 山札科して手札を引く。
				ShuffleAndDrawCard();
			}
		}
		m_GeneralSetting general
		{
			get{
				return KotodamaDataManager.m_general;
			}
		}
		static public void GameStart(Btl2System _battle_system){
			_battleSystem = _battle_system;
		}
		public bool AbilityAndTypeParamOff{
			get{
				return Btl2Main.mAuditionTutorial;
			}
		}
		public bool AuditionDeckTutorialMode{
			get{
				if(Btl2Main.mAudition.deckId != 0 && playerStatus.DataType == Classification.Mine){
					Debug.Log("m_Audition!固定のデッキを利用します。ID=" + Btl2Main.mAudition.deckId);
					return true;
				}
				return false;
			}
		}
		public bool IsDeckReload{
			get{
				return Btl2Main.mAudition.deckId == 0;
			}
		}
		public Btl2Player PlayerNo{
			get;private set;
		}
		// チュートリアル時にタイプパラメーターを返す。
		public CharaTypeParam playerTypeParam{
			get{
				if(AbilityAndTypeParamOff){
					return _off_param;
				}
				return playerStatus.TypesParam;
			}
		}
		public int CardPlayCount{
			get;private set;
		}
		public int TotalCost{
			get;private set;
		}	//トータルコスト
		public int TotalScore{
			get;private set;
		}	//トータルスコア
		public int MaxCardScore{
			get;set;
		}	// カード1枚最大プレイ値
		public int JudgeClearNum{
			get;set;
		}	// 判定クリア数
		public int RoundCost{
			get;set;
		}	//ラウンド中のプレイしたコストの合計
		public int RoundScore{
			get;set;
		}	//ラウンド中のプレイしたスコアの合計
		public int RoundLife{
			get;set;
		}	//スコア0の枚数
		public int TotalLifeDamage{
			get;set;
		}	// 休憩数
		public int RoundPlayCardLimit{
			get;set;
		}	//ラウンド中にプレイできる枚数残存値


		public int NowCost{
			get{return TotalCost - RoundCost;}
		}	//残存コスト
		public int NowChain{
			get;private set;
		}	//現在のチェイン数
		public int MaxChain{
			get;private set;
		}	//最大チェイン数
		public int WinRound{
			get;private set;
		}	//ラウンド勝利数
		public int BurstGauge{
			get;private set;
		}	//現在のバーストゲージ値
		public bool BurstMaxFlag{
			get;private set;
		}	//フルバーストフラグ
		public bool BurstChangeFlag{
			get;private set;
		} //フルバーストに変わったらtrue(他の効果とかは乗らない)
		public bool BurstNow{
			get{
				// True once the gauge is full, except right after the play that filled it, because
				// BurstChangeFlag is then still set.
				if(BurstMaxFlag && !BurstChangeFlag){
					return true;
				}else{
					return false;
				}
			}
		}//フルバーストになってから手札を引くまではtrue
		public bool FinishFlag{
			get;private set;
		}//:フィニッシュフラグ(ついでのカード用)
		private bool IsFinishDraw{
			get;set;
		}
		public bool IsFinishPlay{
			get;set;
		}
		public bool debug_FinishFlag{
			set{
				FinishFlag = value;
			}
		}
		public int debug_BurstGauge{
			set{
				// Same threshold logic as BurstGaugeAdd, but without clamping to 0 and
				// burstGaugeMax.
				BurstGauge = value;
				BurstChangeFlag = false;
				if(!BurstMaxFlag){
					if(BurstGauge >= general.burstGaugeMax){
						BurstMaxFlag = true;
						BurstChangeFlag = true;
					}
				}else{
					if(BurstGauge <= 0){
						BurstMaxFlag = false;
						BurstChangeFlag = true;
					}
				}
			}
		}

		/// <summary>
		/// オーディションで使う山札のカードリストを返す
		/// </summary>
		private List<Card> AuditionPlayCardList(bool checkFin = true){
			// A fixed deck takes precedence. Single mode uses the work deck and never adds the
			// friend card; otherwise the current deck gets the friend card when checkFin is true
			// and one exists.
			if(AuditionDeckTutorialMode){
				return Deck.mDeckCardList(playerStatus.GetSeiyu(),Btl2Main.mAudition.deckId);
			}
			List<Card> ret;
			if(Btl2Main.mAuditionSingle){
				ret = playerStatus.MyCardDeckSet.WorkDeck.CardListClone();
				return ret;
			}
			ret = playerStatus.MyCardDeckSet.NowDeck.CardListClone();
			if(checkFin){
				Card friend_card = playerStatus.GetUserFriendCard();
				if(friend_card != null){
					ret.Add(friend_card);
				}
			}
			return ret;
		}
		public List<Card> AuditionPlayCardListNotFinish(){
			return AuditionPlayCardList(false);
		}

		/// <summary>
		/// スキル効果からタイプマナを増加させる場合
		/// </summary>
		/// <param name="cd">Cd.</param>
		public void CardPlayFinishTypeScoreUpdate(Card cd){
			// Type points accumulate only while a finish card exists, has not been drawn yet and
			// useFinish is 1. FinishFlag is raised once TypeParamCheck reports the target met, and
			// DrawCard then places the finish card.
			if(!IsFinishDraw && playerStatus.FinishCard != null ){
				if(playerStatus.GetSeiyu().useFinish == 1){
					finishTypesScore.TypeParamAdd(cd.FinishScoreAddParam);
					if(finishTypesScore.TypeParamCheck(finishTargetScore)){
						FinishFlag = true;
					}
				}
			}
		}

		#region 山札シミュレート

		/// <summary>
		/// デバッグ用。アクセスはBattleSystem経由
		/// </summary>
		public void debugCardReset(){

			ShuffleAndDrawCard();
		}
		
		private void DeckShuffle(){
			// 既にカードが詰められている場合は戻しつつ新造する。
			for(int i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++){
				if(handCard[i] != null){
					gameDeck.Add(handCard[i]);
					//山札を戻すと表情取れるので、明示っぽくする
					handCard[i] = null;
				}
			}
			// 山札もシャッフルしつつ戻しておく。
			List<Card> new_list = new List<Card>();
			foreach(Card cd in gameDeck){
				// Each card is rebuilt from its model character, id and level, so the pile holds
				// new Card instances.
				new_list.Add(new Card(cd.ModelCharaNo,cd.CardId,cd.Level));
			}
			gameDeck.Clear();
			gameDeck = new_list;
			// Each position swaps with an index chosen over the whole list; the integer form of
			// Random.Range excludes its upper bound, so r stays in range.
			for(int i = 0 ; i < gameDeck.Count ; i++ ){
				// 一時的に値を退避させる
				Card a = gameDeck[i];
				// 交換場所をランダムに指定する
				int r = UnityEngine.Random.Range(0,gameDeck.Count);
				// 交換する
				gameDeck[i] = gameDeck[r];
				gameDeck[r] = a;
			}
		}
		/// <summary>
		/// 山札をシャッフルしつつカードを引く
		/// </summary>
		public void ShuffleAndDrawCard(){
			//残りを墓地にやって、再度構築する
			Graveyard2Deck();
			// Graveyard2Deck rebuilds the pile from the full deck minus field and hand cards, and
			// DeckShuffle then moves the hand back in, so each hand card appears once.
			DeckShuffle();
			DrawCard();
		}
		
		/// <summary>
		/// スキルの条件に合致するカードがある場合に存在するカードを返します。
		/// </summary>
		/// <returns>The control check.</returns>
		/// <param name="cd_skl">Cd skl.</param>
		public Card DrawControllCheck(CardSkill cd_skl){
			// Returns the first match in pile order, or null for an empty pile or no match.
			foreach(Card cd in gameDeck){
				if(cd_skl.SkillPlayCardCheck(cd)){
					return cd;
				}
			}
			return null;
		}
		/// <summary>
		/// スキルに基づいたカードの操作
		/// </summary>
		/// <param name="cd_skl">Cd skl.</param>
		public Card DrawControll(CardSkill cd_skl){
			Debug.Log("DrawControll:" + cd_skl.trgExtra + "/" + cd_skl.trgExtraParam);
			Card ret = DrawControllCheck(cd_skl);
			if(ret != null){
				Debug.Log("対象チェックhit:" + ret.Attr + "/type=" + ret.Ctype);
				// Clearing FinishFlag makes DrawCard take from the pile instead of inserting the
				// finish card.
				FinishFlag = false;
				//トップに持ってくる
				List<Card> new_list = new List<Card>();
				new_list.Add(ret);
				foreach(Card hit in gameDeck){
					if(hit != ret){
						new_list.Add(hit);
					}
				}
				gameDeck = new_list;
			}
			// The draw happens whether or not a card matched. A moved card lands in the first
			// empty hand slot, or stays on top of the pile if the hand is full.
			DrawCard();
			return ret;
		}		
		/// <summary>
		/// デッキトップからカードを引いて、空欄に格納する
		/// </summary>
		public void DrawCard(){
			// Only empty slots are filled, in index order. A pending finish card takes the first
			// empty slot, later slots draw from the top of the pile, and slots stay empty once it
			// runs out.
			DeckReload();
			for(int i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++){
				if(handCard[i] == null){
					if (FinishFlag) {
						handCard [i] = playerStatus.FinishCard;
						FinishFlag = false;
						// Marks the finish card as drawn, which stops further type-score
						// accumulation and lets a FinishRare play set IsFinishPlay.
						IsFinishDraw = true;
					} else if (gameDeck.Count > 0) {
						handCard [i] = gameDeck [0];
						gameDeck.RemoveAt (0);
					}
					if(handCard[i] != null){
						SingletonMonoBehaviour<CardImageList>.instance.GetCardSprite(handCard[i]);
					}
				}
			}
		}
		/// <summary>
		/// デッキがからっぽ且つ手札に何も入っていない場合に、山札の入れ直し
		/// </summary>
		private void DeckReload(){
			//引いて来るカードがなくて、手札に何もない場合は再構築
			if(IsDeckReload){
				// Rebuilds only when no fixed deck is used, the pile is empty and every hand slot
				// is empty; any held card or a failed rebuild skips the shuffle.
				if (gameDeck.Count <= 0) {
					for (int i = 0; i < Btl2System.HAND_CARD_NUM; i++) {
						if (handCard [i] != null) {
							return;
						}
					}
					if(!Graveyard2Deck()){
						return;
					}
					DeckShuffle();
				}
			}
		}
		/// <summary>
		/// 前回のラリーで失われたカード、手札のカードがないかを判定して、簡易な墓地として利用する。
		/// </summary>
		private bool Graveyard2Deck(){
			//一応冗長な物
			if(_battleSystem == null || _battleSystem.LastRally == null){
				return false;
			}
			List<Card> field_card = _battleSystem.LastRally.FieldCardList(PlayerNo);
			gameDeck.Clear();
			List<Card> new_list = AuditionPlayCardList();
			Debug.Log("before new_list.count=" + new_list.Count + "/field_card.Count=" + field_card.Count);
			//もし場に残っている手札がある場合はカードをフィールドに入れる
			for(int i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++){
				// Hand cards are added to the field list so they are also left out of the rebuilt
				// pile.
				if(handCard[i] != null){
					field_card.Add(handCard[i]);
				}
			}
			foreach(Card cd in new_list){
				// Each field or hand card cancels one deck entry with the same id and level. For
				// example, two copies of a card with one on the field leave one copy in the pile.
				Card del_cd = field_card.Where(p=>p.CardId == cd.CardId && p.Level == cd.Level).FirstOrDefault();
				if(del_cd != null){
					Debug.Log("del_cd=" + del_cd.CardName + "/lv=" + del_cd.Level);
					field_card.Remove(del_cd);
					continue;
				}
				gameDeck.Add(cd);
			}
			Debug.Log("after this.gameDeck.count=" + gameDeck.Count + "/field_card.Count=" + field_card.Count);
			return true;
		}
		#endregion
		//ラウンド開始/終了の下処理の面倒な奴まとめたった
		
		
		public void RoundStart(int round_num){
			// TotalCost restarts at 0 every round and grows only through TurnStart.
			TotalCost  = 0;
			RoundCost  = 0;
			RoundScore = 0;
			RoundLife = Btl2Main.mAuditionRoundLifeParam;
			RoundPlayCardLimit = Btl2Main.mAudition.roundSerifNum != 0 ? Btl2Main.mAudition.roundSerifNum : 5;
			//要するにドロー数
			DrawCard();
		}
		public void RoundEnd(Btl2Player roundWinner){
			//ラウンド勝利数を与える
			if (this.PlayerNo == roundWinner) {WinRound++;}
			//スコアと最大値を交互に移す
			TotalCost  -= RoundCost;

			TotalScore += RoundScore;
			//カードの初期化
			
			RoundCost  = 0;
			
		}
		public void TurnStart(){
			// NowCost is TotalCost minus RoundCost, so each turn adds roundCost to what can be
			// spent.
			TotalCost += Btl2Main.mAudition.roundCost;
		}
		
		
		public int HandCardNum{
			get{
				int i,ret;
				ret = 0;
				for(i = 0 ; i < Btl2System.HAND_CARD_NUM ; i++){
					if(handCard[i] != null){ret++;}
				}
				
				return ret;
			}
		}
		public int DeckCardNum{
			get{
				return gameDeck.Count;
			}
		}
		public Card GetHandCard(int idx){
			return handCard[idx];
		}
		
		//フラグセット系
		public int PlayLimitNum{
			get{
				return RoundPlayCardLimit;
			}
		}
		public int DeckCardTotalCost(){
			int idx,ret;
			ret = 0;
			for(idx = 0 ; idx < Btl2System.HAND_CARD_NUM ; idx++){
				if(handCard[idx] != null){
					ret += handCard[idx].Cost;
				}
			}
			for(idx = 0 ; idx < gameDeck.Count ; idx++){
				ret += gameDeck[idx].Cost;
			}
			return ret;
		}
		public int DeckCardAverageCost(){
			int cost = DeckCardTotalCost();
			int div = HandCardNum + gameDeck.Count;
			// Integer division truncates: hand costs 3 and 4 with an empty pile give 7 / 2 = 3.
			// With no cards at all the result is 1.
			return div != 0 ? cost / div : 1;
		}
		public bool PlayCardCheck(int idx){
			//残り場所がないか、残りコストを超えてたらfalse
			
			if(RoundPlayCardLimit <= 0){return false;}
			Card card = GetHandCard(idx);
			
			// For example, TotalCost 10 and RoundCost 7 reject a card costing 4, since 11 exceeds
			// 10.
			if(card == null || RoundCost+card.Cost > TotalCost){
				return false;
			} else {
				return true;
			}
		}
		public void CardPlayHandCardUpdate(int idx){
			// 引数はカードのindex
			// プレイ数更新、プレイカードID追加
			handCard[idx] = null;
			CardPlayCount++;
			RoundPlayCardLimit--;
		}
		//然るべきタイミングでこれでプレイチェックしましょう。
		public void CardPlayBurstGaugeUpdate(Card cd,AttrResult result,int new_chain){
			NowChain = new_chain;
			if(MaxChain < NowChain)	{
				MaxChain = NowChain;
			}
			//アタック値計算
			BurstChangeFlag = false;
			int burst_bonus = 0;
			//属性一致ボーナス
			if(result == AttrResult.Match){
				burst_bonus += general.burstGaugeUp;
			}else if(result == AttrResult.Lost){
				burst_bonus -= general.burstGaugeDown;
			}
			if(cd.Rare == CardBase.Rarity.FinishRare){
				if(IsFinishDraw){
					IsFinishPlay = true;
				}
				// FinishRare cards use a fixed factor of 7 instead of their rarity's enum value,
				// and the division happens after the multiplication.
				burst_bonus += (general.rarityReviseCoef * 7) / KotodamaCommon.BaseCalcRate;
			}else{
				burst_bonus += (general.rarityReviseCoef * (int)cd.Rare) / KotodamaCommon.BaseCalcRate;
			}
			// _battleSystem is used without a null check, so GameStart must have run before the
			// first play.
			int tp = _battleSystem.mAuditionTypeParam.TypeParamGet(cd.Ctype);
			if(tp > 0){
				burst_bonus += general.burstGaugeUp;
			}else if(tp < 0){
				burst_bonus -= general.burstGaugeDown;
			}
			// キャラとモデルが一致してたら
			if(cd.ModelCharaNo == cd.CardCharaNo){
				burst_bonus += general.burstGaugeUp;
			}
			if(BurstMaxFlag){
				burst_bonus -= general.burstGaugeDownEx;
			}
			burst_bonus += playerAbility.BurstGaugeUp;
			BurstGaugeAdd(burst_bonus);
		}
		public void BurstGaugeAdd(int add_burst){
			BurstGauge += add_burst;
			//100%を超えてないかチェック
			if(!BurstMaxFlag){
				// The threshold checks run before clamping. With a max of 100, a gauge of 90 plus
				// 20 reaches 110, sets both flags and is clamped to 100. Full burst then lasts
				// until the gauge falls to 0 or below, where it is clamped to 0.
				if(BurstGauge >= general.burstGaugeMax){
					BurstMaxFlag = true;
					BurstChangeFlag = true;
				}
			}else{
				if(BurstGauge <= 0){
					BurstMaxFlag = false;
					BurstChangeFlag = true;
				}
			}
			if(BurstGauge > general.burstGaugeMax){
				BurstGauge = general.burstGaugeMax;
			}
			if(BurstGauge < 0){
				BurstGauge = 0;
			}
		}

		
		public void DebugHandCardChange(Card cd,int idx){
			handCard[idx] = cd;
		}
		
	}
}
