/*
 * Runs the rules of a two-player card battle split into rounds of rallies. The constructor picks
 * the mode, fills both player slots and opens round one. GameStart must then run before any judge,
 * limitation or AI call, since only it creates judgeWork and AiWork. A play goes through CardPlay
 * or NoPlayCard, which log the rally and raise rallyPlayFlag; CheckRallyState then consumes that
 * flag, applies the life penalty and passes the serve. NextRoundCheck ends the match or opens the
 * next round, and CheckAuditionClear reports the user's result, with User/Enemy mapped onto the
 * fixed Player1/Player2 slots by mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Brinotor;

namespace Brinotor
{
	public class Btl2System
	{
		public static int HAND_CARD_NUM = 5;
		/// <summary>
		/// NextRoundCheck stops once the current round count reaches this, so at most three rounds
		/// are played.
		/// </summary>
		public static int MAX_ROUND = 3;
		public static int FIELD_CARD_NUM = 5;

		//判定値算出のオーディション種別用データ
		public CharaTypeParam mAuditionTypeParam;
	
		//オーディション
		public m_Audition mAudition {get; private set;}
	
		//モード
		public Btl2Mode	btl2Mode;
	
		//サーブ情報
		private Btl2Player servePlayer;
	
		/// <summary>
		/// False only in VsClient mode, where the constructor puts the local user's data into the
		/// Player2 slot.
		/// </summary>
		private bool IsP1EqualMy
		{
			get{return btl2Mode == Btl2Mode.VsClient ? false : true; }
		}
	
		//個々の情報
		private Btl2SystemStatus Player1Status;
		private Btl2SystemStatus Player2Status;
	
		//ユーザー側とラウンド毎に判別する処理
		public  Btl2SystemStatus UserStatus
		{
			get{ return IsP1EqualMy == true ? Player1Status : Player2Status; }
		}

		public Btl2SystemStatus EnemyStatus
		{
			get{ return IsP1EqualMy == false ? Player1Status : Player2Status; }
		}

		public Btl2SystemStatus OnselfStatus(OnselfCheck is_user)
		{
			return is_user == OnselfCheck.My ? UserStatus:EnemyStatus;
		}

		public Btl2SystemStatus PlayerStatus(Btl2Player player_no)
		{
			return (player_no == Btl2Player.Player1) ? Player1Status:Player2Status;
		}

		public Btl2Player	Onself2Player(OnselfCheck is_user)
		{
			return OnselfStatus(is_user).PlayerNo;
		}


		/// <summary>
		/// Inverse of Onself2Player: in VsClient mode Player2 is My, otherwise Player1 is; any
		/// other value, including Other, maps to Enemy.
		/// </summary>
		public OnselfCheck Player2Onself(Btl2Player player_no)
		{
			if (IsP1EqualMy)
			{
				return (player_no == Btl2Player.Player1)?OnselfCheck.My:OnselfCheck.Enemy;
			}
			return (player_no == Btl2Player.Player2) ? OnselfCheck.My:OnselfCheck.Enemy;
		}
	
		//トータルログ（全ラウンドログ）
		private List<Btl2LogRound>	battleLog;
	
		//作業用ラウンドログ
		private Btl2LogRound		roundLogWork;
	
		//トータルログ
		public List<Btl2LogRound>	AuditionLog
		{get{ return battleLog; }}
	
		public  Btl2SystemAI AiWork
		{get; private set;}
	
		//審査処理用の判定補助
		private Btl2SystemJudge	judgeWork;

		//ラリータイミング処理フラグ
		private bool rallyPlayFlag;
	
		//時間経過用のカウンター仮設定
		private int localRoundCount;

		
		//最終状態
		public enum RallyState
		{
			None,
			Play,
			Change,
			End,
		}
		
		private RallyState rally_state;
		
		public RallyState LastRallyState
		{
			get{return rally_state; }
		}

		public enum TurnChangeReactionState
		{
			None,
			Win,		//ターン終了勝ち
			Lost		//ターン終了負け
		}

		public string DebugRoundState()
		{
			string w = "round=" + GetRound();
			w += " / Rally=" + GetRallyCount();
			w += " / rally_step=" + rally_state;
			return w;
		}
	
		//================================================================================
		//アクセス処理
	
		//player_noからの情報取得
	
		public Btl2SystemStatus GetStatus(Btl2Player player_no)
		{
			return (player_no == Btl2Player.Player1) ? Player1Status:Player2Status;
		}
	
		//サーバープレーヤーから取得したてきぷれーやー
		public Btl2SystemStatus GetEnemyStatus(Btl2Player player_no)
		{
			// Returns the opposite slot: Player1 gives Player2Status and Player2 gives
			// Player1Status; any other value also gives Player2Status, just as GetStatus does.
			return (player_no == Btl2Player.Player2) ? Player1Status:Player2Status;
		}
	
		//ServePlayerが該当するかどうか
		public bool IsMyServe
		{
			get
			{
				// Same slot mapping as IsP1EqualMy: the user serves when ServePlayer is Player2 in
				// VsClient mode and Player1 in the other modes.
				if (btl2Mode == Btl2Mode.VsClient)
				{
					return (ServePlayer == Btl2Player.Player2) ? true:false; 
				}
				
				return (ServePlayer == Btl2Player.Player1) ? true:false; }
		}
	
		public Btl2Player ServePlayer
		{
			get	{ return servePlayer; }
			private set{ servePlayer = value; }
		}
	
		public Btl2Player ReceivePlayer
		{
			// Anything other than Player1 as server, including Other, makes Player1 the receiver.
			get	{ return ServePlayer == Btl2Player.Player1 ? Btl2Player.Player2:Btl2Player.Player1; }
		}
	
		private void ServerChange()
		{
			ServePlayer = ReceivePlayer;
		}
	
		//================================================================================
		//外部イベント処理
	
		//コンストラクタ
		public Btl2System(bool net_flag,bool is_host,m_Audition ma)
		{
			//通信状況を判別する
			if (net_flag == true)
			{
				// A host keeps the user in Player1, a client runs as VsClient with the user in
				// Player2, and no network means a local game against the computer.
				if (is_host == true)
				{
					btl2Mode = Btl2Mode.VsHost;
				}
				else
				{
					btl2Mode = Btl2Mode.VsClient;			
				}
			}
			else
			{
				btl2Mode = Btl2Mode.VsCom;
			}
			
			// Static setup on the status and rally log types runs before any status is built,
			// passing this system.
			Btl2SystemStatus.GameStart(this);
			Btl2LogRally.GameStart(this);
			
			if (btl2Mode != Btl2Mode.VsClient)
			{
				Player1Status = new Btl2SystemStatus(KotodamaCommon.myStatus,Btl2Player.Player1);
				Player2Status = new Btl2SystemStatus(KotodamaCommon.enemyStatus,Btl2Player.Player2);
			}
			else
			{
				// Swapped slots for VsClient mode, which UserStatus, EnemyStatus and IsMyServe
				// depend on.
				Player1Status = new Btl2SystemStatus(KotodamaCommon.enemyStatus,Btl2Player.Player1);
				Player2Status = new Btl2SystemStatus(KotodamaCommon.myStatus,Btl2Player.Player2);
			}
			
			battleLog = new List<Btl2LogRound>();
			// Left null so that RoundStart below takes its first-round branch.
			roundLogWork = null;
			
			mAudition = ma;
			
			//0なら先攻、1なら後攻、それ以外はランダム
			if (mAudition.attackSecond == 0)
			{
				servePlayer = Btl2Player.Player1;
			}
			else
			if (mAudition.attackSecond == 1)
			{
				servePlayer = Btl2Player.Player2;
			}
			else
			{
				// Any attackSecond other than 0 or 1 picks the first server by coin flip:
				// Range(0,100) yields 0 to 99, and values below 50 give Player1.
				if ((UnityEngine.Random.Range(0,100)) < 50)
				{
					servePlayer = Btl2Player.Player1;
				}
				else
				{
					servePlayer = Btl2Player.Player2;
				}
			}
			
			// Round one is opened here, so GetRound and the rally log work right after
			// construction.
			RoundStart();
		}
	
		//----------------------------------------------------------------
		//ゲーム制御
	
		//ゲーム開始
		public void GameStart(m_Audition ma)
		{
			// Must run after construction and before judge, limitation or AI calls, since
			// judgeWork and AiWork are only created here.
			mAudition = ma;
			
			//判定値の算出に使用する属性のパラメーターを取得しておく
			mAuditionTypeParam = AuditionCalc.AuditionTypeParam(mAudition);

			judgeWork = new Btl2SystemJudge();
			judgeWork.InitJudge(ma.judgeId);
			

			AiWork = new Btl2SystemAI();
			AiWork.InitAI(this);
		}
	
		//ゲーム終了
		public void GameEnd()
		{
		}
	
		private void RoundStart()
		{
			//ゲーム開始直後は初回ラウンドを作成（開始ラウンドWins値が０の為）
			if (roundLogWork == null)
			{
				//１ラウンド目
				roundLogWork = new Btl2LogRound(ServePlayer);
			}
			else
			{
				// Kept from the finished round before roundLogWork is replaced by the next round's
				// log.
				Btl2Player old_winner = roundLogWork.roundWinner;
				
				roundLogWork = new Btl2LogRound(roundLogWork);
				
				//ラウンド開始処理
				UserStatus.RoundStart(GetRound());
				// Both statuses are reset with the new round's count, which GetRound now reads
				// from the new log.
				EnemyStatus.RoundStart(GetRound());
				
				// Serve goes to the previous round's loser by setting the winner and then
				// swapping. Example: Player1 wins round 1, so Player2 serves round 2; if the
				// winner is Other, the swap yields Player1.
				ServePlayer = old_winner;
				ServerChange();
			}
			
			// Every round, the first included, is appended, so battleLog[n-1] holds round n as
			// GetRoundWinner(int) expects.
			battleLog.Add(roundLogWork);
			
			// Clearing the state and counter stops an End from the previous round from carrying
			// into the new one.
			rally_state = RallyState.None;
			localRoundCount=0;
		}
	
		//ラウンド終了
		public void RoundEnd()
		{
			// Both slots receive the same winner, so call this only once the current round's
			// winner is known.
			Player1Status.RoundEnd(GetRoundWinner());
			Player2Status.RoundEnd(GetRoundWinner());
		}
	
		//ラウンド情報
		public int GetRound()
		{
			return roundLogWork.roundCount;
		}
		
		//ローカルシミュの為、対象はPlayerNo
		public Btl2Player GetRoundWinner()
		{
			return roundLogWork.roundWinner;
		}
		
		public bool CheckRoundWinnerIsMy
		{
			get
			{
				if (btl2Mode == Btl2Mode.VsClient)
				{
					return (GetRoundWinner() == Btl2Player.Player2) ? true:false;
				}
				
				return (GetRoundWinner() == Btl2Player.Player1) ? true:false;
			}
		}
	
		public Btl2Player GetRoundWinner(int round)
		{
			// Converts the 1-based round to a list index: round 1 reads battleLog[0], while 0,
			// negatives or rounds not yet started give Other.
			round--;
			
			if (battleLog.Count <= round || round < 0)
			{
				return Btl2Player.Other;
			}
			
			return battleLog[round].roundWinner;
		}
	
		//次ラウンドに進行できるか判定する
		public bool NextRoundCheck()
		{
			// Returns false to end the match and true only after starting the next round, so
			// calling it has a side effect. Example with WinSetNum and judgePrm 2: a player
			// reaching 2 round wins stops the match; at 1-1 after round 2 a third round starts.
			switch ((m_Audition.JudgeKind)mAudition.judgeKind)
			{
			//先にセット獲得
			case m_Audition.JudgeKind.WinSetNum:
				if (UserStatus.WinRound >= mAudition.judgePrm) {return false;}
				if (EnemyStatus.WinRound >= mAudition.judgePrm) {return false;}
				break;
			//トータル勝利
			case m_Audition.JudgeKind.WinTotalScore:
				// No early stop for total-score victory; only the MAX_ROUND cap below ends the
				// match.
				break;
			//到達勝利
			case m_Audition.JudgeKind.ReacheTotalScore:
				if (UserStatus.TotalScore >= mAudition.judgePrm) {return false;}
				if (EnemyStatus.TotalScore >= mAudition.judgePrm) {return false;}
				break;
			//判定達成数
			case m_Audition.JudgeKind.JudgeClearNum:
				// This kind always ends the match after its first round.
				return false;
			}

			//打ち切り条件
			if (roundLogWork.roundCount >= MAX_ROUND) {return false;}
			
			RoundStart();
			
			return true;
		}
	
		//バトル勝利条件（セット獲得入れるならルール変更）
		public int BattleClearRound()
		{
			// Only a raw judgeKind of 1 uses judgePrm as the round target; every other kind needs
			// one round.
			if (mAudition.judgeKind == 1)
			{
				return mAudition.judgePrm;
			}	
			return 1;
		}
	
		//オーディションクリア状況
		public bool CheckAuditionClear
		{
			get
			{
				switch ((m_Audition.JudgeKind)mAudition.judgeKind)
				{
				//先にセット獲得
				case m_Audition.JudgeKind.WinSetNum:
					if (UserStatus.WinRound >= mAudition.judgePrm)
					{return true;}
					break;
				//トータル勝利
				case m_Audition.JudgeKind.WinTotalScore:
					// The user must be strictly ahead and at least at judgePrm. Example: judgePrm
					// 100, user 120 against enemy 120 fails on the tie, while 120 against 90
					// clears.
					if (UserStatus.TotalScore > EnemyStatus.TotalScore &&
					    UserStatus.TotalScore >= mAudition.judgePrm)
					{return true;}
					break;
				//到達勝利
				case m_Audition.JudgeKind.ReacheTotalScore:
					if (UserStatus.TotalScore >= mAudition.judgePrm)
					{return true;}
					break;
				//判定達成数
				case m_Audition.JudgeKind.JudgeClearNum:
					if (UserStatus.JudgeClearNum >= mAudition.judgePrm)
					{return true;}
					break;
				}
					
				return false;
			}
		}
	
		public HttpSendData_work_EndMiniGame.Result MiniGameResult()
		{
			// IsFinishPlay is passed as 1 or 0; the other figures are the user's running totals.
			return AuditionCalc.QuestClearCheck
			(mAudition,
			 UserStatus.AuditionPlayCardListNotFinish(),UserStatus.IsFinishPlay ? 1:0,
			 UserStatus.JudgeClearNum,UserStatus.MaxCardScore,UserStatus.TotalLifeDamage);
		}

		//----------------------------------------------------------------
		//ログ取得
	
		//ターンindex内のラリー数取得
		public Btl2LogRally GetRoundLogIdx(int rally_idx)
		{
			if (rally_idx >= roundLogWork.rallyLog.Count)
			{
				return null;
			}
			
			return roundLogWork.rallyLog[rally_idx];
		}
	
		//ターン内試行回数
		public int GetRallyCount()
		{
			return roundLogWork.rallyLog.Count;
		}
		
		//----------------------------------------------------------------
		//進行制御

		public bool IsRallPlayNow
		{
			get{return rallyPlayFlag; }
		}
	
		//ラリーの状況を確認し、進行情報をセット
		public RallyState CheckRallyState()
		{
			// Reacts once per play: CardPlay or NoPlayCard raise rallyPlayFlag and this clears it,
			// so a second call returns None until the next play.
			if (rallyPlayFlag == false) return RallyState.None;
			
			rallyPlayFlag = false;

			// Play leaves the serve with the same player; Change and End close the turn.
			if (rally_state != RallyState.Play)
			{
				localRoundCount++;
				
				//このタイミングでロサール判定を行う
				if (GetStatus(ServePlayer).RoundScore <= GetEnemyStatus(ServePlayer).RoundScore)
				{
					GetStatus(ServePlayer).RoundLife -= 1;
					GetStatus(ServePlayer).TotalLifeDamage += 1;
	
					if(LastRally != null)
					{
						LastRally.IsLifeDamage = true;
					}
	
				}

				//ターンを押しての交代の場合も、手札の交代を行う
				ServerChange();
			}

			return rally_state;
		}

		//ノープレイ時の回復処理
		public void TurnChangeRecovery()
		{

			// Acts on the current ServePlayer, so whether it runs before or after CheckRallyState
			// swaps the serve decides which player gets it.
			PlayerStatus(ServePlayer).TurnStart();
		}

		//ノープレイでターンを終了する場合(trueならターン終了）
		public bool NoPlayCard()
		{
			// Refused while an earlier play is still waiting for CheckRallyState.
			if (rallyPlayFlag == true)
			{
				return false;
			}

			rallyPlayFlag = true;
			
			// Three outcomes: the server loses the round, wins it because the opponent has no
			// plays left, or just hands over the turn.
			if (CheckNoPlayIsLost())
			{
				roundLogWork.roundWinner = ReceivePlayer;
				rally_state = RallyState.End;
			}
			else
			if (GetStatus(ServePlayer).RoundScore > GetEnemyStatus(ServePlayer).RoundScore &&
			    GetEnemyStatus(ServePlayer).RoundPlayCardLimit == 0)
			{
				// The server leads and the opponent's RoundPlayCardLimit is 0, so the round goes
				// to the server.
				roundLogWork.roundWinner = servePlayer;
				rally_state = RallyState.End;
			}
			else
			{
				rally_state = RallyState.Change;
			}
			
			return true;
		}

		//ノープレイでターンを交代すべきかどうか
		public bool CheckNoPlayIsLost()
		{
			// True when closing the turn would lose the round: the server isn't ahead and has one
			// life or less or no plays left. Example: 20 against 30 with RoundLife 1 is lost; with
			// RoundLife 2 and plays left it is not.
			if (GetStatus(ServePlayer).RoundScore <= GetEnemyStatus(ServePlayer).RoundScore)
			{
				if (GetStatus(ServePlayer).RoundLife <= 1 ||
				    GetStatus(ServePlayer).RoundPlayCardLimit == 0) {return true;}
			}
			
			return false;
		}

		//ターンを押した際の演出状態確認
		public TurnChangeReactionState CheckTurnChangeReactionState()
		{
			// Mirrors the NoPlayCard outcomes for display: None if the opponent hasn't scored, Win
			// if the server leads, None when closing would lose the round, Lost when it only costs
			// a life.
			if (GetEnemyStatus(ServePlayer).RoundScore == 0)
			{
				return TurnChangeReactionState.None;
			}
			
			if (GetStatus(ServePlayer).RoundScore > GetEnemyStatus(ServePlayer).RoundScore)
			{
				return TurnChangeReactionState.Win;
			}
			
			if (GetStatus(ServePlayer).RoundLife <= 1 ||
			    GetStatus(ServePlayer).RoundPlayCardLimit == 0)
			{
				return TurnChangeReactionState.None;
			}
			
			return TurnChangeReactionState.Lost;
		}
	
		//ターン進行（外部から呼び出す）
		public bool CardPlay(Btl2Player player_no,int idx)
		{
			//ラリーのカーソル送りは、結果の送信と共に行う
			//スコア合算はここで行う

			//受け口がすでに発生している場合は、受けれない
			if (rallyPlayFlag == true)
			{
				Debug.Log("rallyPlayFlag=false");
				return false;
			}

			//サーブ種別が異なれば受々
			if (player_no != servePlayer)
			{
				Debug.Log("player_no!=servePlayer");
				return false;
			}
			
			// Unlike CheckCardPlay, this path does not consult CheckJudgeCardLimitation.
			Btl2SystemStatus server_status = GetStatus(player_no);
			
			//ここでチェックをかける	カードのプレイがなにかしとめられて禁じ手になっているかどうかとかその辺
			if (server_status.PlayCardCheck(idx) == false)
			{
				Debug.Log("server_status.PlayCardCheck");
				return false;
			}
			
			
			//カード取得
			Card put_card = server_status.GetHandCard(idx);
			
			//ログの作成と比較
			Btl2LogRally res = roundLogWork.PlayCard(player_no,put_card);
			
			// The card is read and logged by index before CardPlayHandCardUpdate runs on that same
			// index, so these steps must keep their order.
			server_status.CardPlayHandCardUpdate(idx);
			res.UpdateStatusScore();

			string w = "";
			w += "CardPlayLog:"+server_status.FinishFlag+"/";
			// Debug output of eight type slots from the server's finish scores.
			for (int i=0;i<8;i++)
			{
				w += "[";
			    w += server_status.finishTypesScore.TypeParamGet(i);
				w += "/";
			    w += server_status.finishTargetScore.TypeParamGet(i);
				w += "],";
			}
			Debug.Log(w);
			
			
			
			//----------------------------------------------------------------
			//演出進行処理を有効にする

			rallyPlayFlag = true;
			// Play keeps the serve with this player when CheckRallyState consumes the flag.
			rally_state = RallyState.Play;

			return true;
		}

		/// <summary>
		/// Dry run of a play: it adds the judge limitation check to CardPlay's card check, but
		/// skips the serve and rallyPlayFlag checks and uses TestPlayCard with no hand or state
		/// update; returns null when the card may not be played.
		/// </summary>
		public Btl2LogRally CheckCardPlay(Btl2Player player_no,int idx)
		{
			Btl2SystemStatus server_status = GetStatus(player_no);

			if (CheckJudgeCardLimitation(idx) == false) return null;
			
			//ここでチェックをかける	カードのプレイがなにかしとめられて禁じ手になっているかどうかとかその辺
			if (server_status.PlayCardCheck(idx) == false){return null;}
			
			//カード取得
			Card put_card = server_status.GetHandCard(idx);
			
			//カードプレイ
			Btl2LogRally test_rally = roundLogWork.TestPlayCard(player_no,put_card);

			return test_rally;
		}

		//----------------------------------------------------------------
		//カードプレイアクセス

		//最後のラリーログ
		public Btl2LogRally LastRally
		{
			// Null before any rally exists; LastPlayCard, LastPlayResult and TotalPlayLogCount
			// then fall back to null, First and 0.
			get{return roundLogWork == null ? null : roundLogWork.lastRallyLog;}
		}

		public Card LastPlayCard
		{
			get
			{
				return LastRally == null ? null : LastRally.card;
			}
		}

		public AttrResult LastPlayResult
		{
			get
			{
				return LastRally == null ? AttrResult.First : LastRally.result;
			}
		}

		public Btl2SystemStatus LastRallyPlayerStatus
		{
			// Dereferences LastRally, so it needs at least one rally in the current round.
			get	{ return GetStatus(LastRally.CardPlayerNo); } 
		}

		
		//ゲームとしてのリード状況
		public int TotalPlayLogCount
		{
			get	{ return LastRally == null ? 0:LastRally.totalPlayRallyNum; } 
		}

		//------------------------------------------
		//審査	

		public Btl2SystemJudge.JudgeState UpdateJudgeState()
		{
			// Judge progress is driven by the game-wide rally count taken from the last rally.
			return judgeWork.UpdateJudgeRound(TotalPlayLogCount);
		}

		public bool CheckJudge()
		{
			if (judgeWork.CheckJudge(LastRally) == true)
			{
				//判定を受けたカードに、審判効果が二重に掛からないように、判定処理フラグを確認するようにした
				if (LastRally.IsJudgeClear == false)
				{
						LastRally.IsJudgeClear = true;
						LastRally.JudgeScore = judgeWork.SetJudgeEffectParam(GetStatus(LastRally.CardPlayerNo));
				}
				return true;
			}
			return false;
		}

		public bool IsJudgeActive
		{
			get{return judgeWork.IsActive;}
		}

		public Btl2SystemJudge GetJudge()
		{
			return judgeWork;
		}


		//継続的なロック処理として、審査結果項目に一致しているかを確認するようにした
		private bool CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit check_limit)
		{
			//ユーザーの行動以外ならば制御を受けない
			if (IsMyServe == false) return true;
			
			Btl2SystemJudge.JudgePlayLimit w_limit = judgeWork.cardLimitation();
			
			//制御中でなければ通行可能
			if (w_limit == Btl2SystemJudge.JudgePlayLimit.NoLimit) return true;
			
			//審査制御の一致を確認
			if (w_limit == check_limit) return true;

			return false;
		}

		public bool CheckJudgeCardLimitation(int idx)
		{
			//指定されたカードインデックスが制御対象か判別する

			switch (idx)
			{
			case 0: return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.HandIdx01);
			case 1: return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.HandIdx02);
			case 2: return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.HandIdx03);
			case 3: return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.HandIdx04);
			case 4: return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.HandIdx05);
			}

			//上記以外でターンボタンに制御が掛かっていなければ()
			Btl2SystemJudge.JudgePlayLimit w_limit = judgeWork.cardLimitation();
			
			//制御中でなければ通行可能
			if (w_limit == Btl2SystemJudge.JudgePlayLimit.NoLimit) return true;

			return false;
		}

		public bool CheckJudgeTurnChangeLimitation()
		{
			// Passes when the user isn't serving, no limit is active, or the active limit is
			// TurnChange.
			return CheckJudgeLimitation(Btl2SystemJudge.JudgePlayLimit.TurnChange);
		}


		public bool CheckJudgeLimitationControll()
		{
			// True whenever any judge limit is active, whoever serves.
			return (judgeWork.cardLimitation() == Btl2SystemJudge.JudgePlayLimit.NoLimit) ? false : true;
		}


		//----------------------------------------------------------------
		//AI制御

		public int ComPlay(Btl2Player player_no)
		{
			// Needs GameStart to have created AiWork.
			return AiWork.ComPlay(player_no);
		}
	}
}
