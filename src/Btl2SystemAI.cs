/*
 * Chooses which hand card a computer-controlled side plays in a 2D battle, or returns -1 for
 * silence or resignation. An integer AI level packs decimal digits: the ones digit marks an active
 * enemy AI (1) or player-style control (9), the tens digit holds a continue rate, and the next
 * four digits hold card-selection orders; the static helpers pack and unpack these digits. InitAI
 * must run before any per-player work is created, because each BaseAiCalcWork reads statuses from
 * the stored battle system in its constructor and is then cached per player. Both ComPlay and
 * PlayerPlay first refresh the simulated result of every hand card. They then narrow those
 * candidates order by order until a single card remains.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;
using UniLinq;

/// <summary>
/// 2D用バトルシステム　AI版
/// 
/// 
/// </summary>
public class Btl2SystemAI
{
	private const int NOT_CARD = -1;

	private Btl2System btlSys;
	/// <summary>
	/// One work object per player, created lazily by GetAiwork and kept for this object's lifetime,
	/// so a level set through SetAiLevel persists between calls.
	/// </summary>
	private Dictionary<Btl2Player, BaseAiCalcWork> AiWork = new Dictionary<Btl2Player, BaseAiCalcWork>();

	public Btl2SystemAI()
	{
	}

	/// <summary>
	/// Reads the ones digit, e.g. level 5321 gives 1, so it is active; a negative level gives a
	/// negative remainder and is never active.
	/// </summary>
	public static bool IsAiActive(int ai_lv)
	{
		return (ai_lv % 10 == 1) ? true : false;
	}

	/// <summary>
	/// A ones digit of 9 sends ComPlay to PlayerPlay even for the enemy side.
	/// </summary>
	public static bool IsAiPlayer(int ai_lv)
	{
		return (ai_lv % 10 == 9) ? true : false;
	}

	/// <summary>
	/// Tens digit, e.g. 5321 gives 2, which is Rate20.
	/// </summary>
	public static AiContinueRate GetContinueRate(int ai_lv)
	{
		return (AiContinueRate)((ai_lv / 10)% 10);
	}

	/// <summary>
	/// Hundreds digit, e.g. 5321 gives 3, which is Skill; digits 6 to 9 cast to values outside the
	/// enum.
	/// </summary>
	public static AiOrder GetOrder01(int ai_lv)
	{
		return (AiOrder)((ai_lv / 100) % 10);
	}

	public static AiOrder GetOrder02(int ai_lv)
	{
		// Thousands digit, e.g. 5321 gives 5, which is HiScore.
		return (AiOrder)((ai_lv / 1000) % 10);
	}

	public static AiOrder GetOrder03(int ai_lv)
	{
		return (AiOrder)((ai_lv / 10000) % 10);
	}

	public static AiOrder GetOrder04(int ai_lv)
	{
		return (AiOrder)((ai_lv / 100000) % 10);
	}


	/// <summary>
	/// Inverse of the getters; an inactive AI is always 0 whatever the other arguments. Example:
	/// active, not player, Rate20, Skill, HiScore, Rand, Rand gives 1 + 20 + 300 + 5000 = 5321.
	/// Each value must stay below 10 to keep its own digit.
	/// </summary>
	public static int MakeAiLevel(bool is_active, bool is_player_ai, AiContinueRate rate, AiOrder o1,
		AiOrder o2, AiOrder o3, AiOrder o4)
	{
		if (!is_active) {
			return 0;
		}
		int level = (is_player_ai) ? 9 : 1;
		level += (int)rate * 10;
		level += (int)o1 * 100;
		level += (int)o2 * 1000;
		level += (int)o3 * 10000;
		level += (int)o4 * 100000;
		return level;
	}

	/// <summary>
	/// RateN gives an N*10 percent chance of continuing while ahead; None never continues and
	/// RateMax always does.
	/// </summary>
	public enum AiContinueRate
	{
		None,
		Rate10,
		Rate20,
		Rate30,
		Rate40,
		Rate50,
		Rate60,
		Rate70,
		Rate80,
		RateMax,
	}

	public enum AiOrder
	{
		Rand,		// 0 ランダムに選択
		Chain,	// 1 連鎖できるカードを選択
		Judge, 	// 2 審査員補正のあるカードを選択
		Skill, 	// 3 スキル補正のあるカードを選択
		LowCost, 	// 4 低コスト
		HiScore, 	// 5 高スコア
	}

	public void InitAI(Btl2System btl_sys)
	{
		btlSys = btl_sys;
	}

	public int GetAiLevel(Btl2Player player_no)
	{
		BaseAiCalcWork ai_work = GetAiwork(player_no);
		return ai_work.AiLevel;
	}

	public void SetAiLevel(Btl2Player player_no, int level)
	{
		BaseAiCalcWork ai_work = GetAiwork(player_no);
		ai_work.AiLevel = level;

	}

	private bool ContinueCheck(AiContinueRate c_rate)
	{
		if (c_rate == AiContinueRate.None) {
			return false;
		}
		if (c_rate == AiContinueRate.RateMax) {
			return true;
		}

		// Range is 0 to 9999, so Rate30 succeeds on 3000 of 10000 draws, which is 30 percent.
		int rand = Random.Range(0, 10000);
		switch (c_rate) {
		case AiContinueRate.Rate10:
			return (rand < 1000) ? true : false;
		case AiContinueRate.Rate20:
			return (rand < 2000) ? true : false;
		case AiContinueRate.Rate30:
			return (rand < 3000) ? true : false;
		case AiContinueRate.Rate40:
			return (rand < 4000) ? true : false;
		case AiContinueRate.Rate50:
			return (rand < 5000) ? true : false;
		case AiContinueRate.Rate60:
			return (rand < 6000) ? true : false;
		case AiContinueRate.Rate70:
			return (rand < 7000) ? true : false;
		case AiContinueRate.Rate80:
			return (rand < 8000) ? true : false;
		default:
			return false;
		}
	}

	private BaseAiCalcWork GetAiwork(Btl2Player player_no)
	{
		// A new work takes its initial level from the seiyu AI pattern, not from anything set here
		// before.
		if (!AiWork.ContainsKey(player_no)) {
			AiWork.Add(player_no, new BaseAiCalcWork(btlSys, player_no));
		}
		return AiWork[player_no];
	}

	/// <summary>
	///  試験オーディション用　思考ルーチン
	/// </summary>
	/// <param name="player_no">Player no.</param>
	public int ComPlay(Btl2Player player_no)
	{
		BaseAiCalcWork ai_work = GetAiwork(player_no);

		// The Player side always takes the player-style path.
		if (player_no == Btl2Player.Player || IsAiPlayer(ai_work.AiLevel)) {
			return PlayerPlay(ai_work, player_no);
		}

		// データの再計算
		ai_work.LogTestUpdate();

		// AI非アクティブ
		if (!IsAiActive(ai_work.AiLevel)) {
			return AiLevel000(ai_work);
		}
		// バトル打ち切り判定
		if (ai_work.IsScoreOver) {
			// The Player side has already returned above, so the opponent here is always Player.
			Btl2Player o_player = (player_no == Btl2Player.Player) ? Btl2Player.Enemy : Btl2Player.Player;
			// While ahead, a failed continue roll resigns only if the opponent still has plays
			// left; otherwise selection proceeds as normal.
			if (ContinueCheck(GetContinueRate(ai_work.AiLevel))) {
				// 継続
			} else {
				BaseAiCalcWork o_work = GetAiwork(o_player);
				if (o_work.GetAct > 0) {
					// 投了
					return -1;
				}
			}
		}

		// 思考ルーチン
		List<AiOrder> order_list = new List<AiOrder>();

		order_list.Add(GetOrder01(ai_work.AiLevel));
		order_list.Add(GetOrder02(ai_work.AiLevel));
		order_list.Add(GetOrder03(ai_work.AiLevel));
		order_list.Add(GetOrder04(ai_work.AiLevel));
		// Rand is appended last, so a card is always returned when any candidate exists.
		order_list.Add(AiOrder.Rand);

		List<LogAndIdx> log_list = ai_work.TurnLogIdxList;
		// Rand and HiScore end the search immediately. A filter that leaves one card returns it,
		// and several cards become the new pool. An empty result or an out-of-range order keeps
		// the pool unchanged. Example: from three candidates, Chain keeps two and Skill keeps one,
		// so that card is played.
		foreach (AiOrder now_order in order_list) {
			List<LogAndIdx> tgt_list = new List<LogAndIdx>();

			switch (now_order) {
			case AiOrder.Rand:
				return ai_work.GetRandomIdx(log_list);
			case AiOrder.HiScore:
				return ai_work.GetHiScoreIndex(log_list);
			case AiOrder.Chain:
				tgt_list = ai_work.GetWinList(log_list);
				break;
			case AiOrder.Judge:
				tgt_list = ai_work.GetJudgeList(log_list);
				break;
			case AiOrder.Skill:
				tgt_list = ai_work.GetSkillList(log_list);
				break;
			case AiOrder.LowCost:
				tgt_list = ai_work.GetLowCostList(log_list);
				break;
			}
			if (tgt_list.Count == 1) {
				return tgt_list[0].handIdx;
			} else if (tgt_list.Count > 1) {
				log_list = tgt_list;
			}
		}
		// 判定終了 沈黙
		return -1;
	}

	/// <summary>
	/// AI非アクティブ時　場に出せるカードを前から出す
	/// </summary>
	/// <param name="ai_work">Ai work.</param>
	private int AiLevel000(BaseAiCalcWork ai_work)
	{
		// Steps through hand slots by play count, wrapping at the hand size; the slot is used only
		// if the last refresh found it playable.
		int tgt_idx = (ai_work.ownerStatus.CardPlayCount) % Btl2System.HAND_CARD_NUM;
		if (ai_work.CheckPlayHandIdx(tgt_idx)) {
			return tgt_idx;
		}
		return -1;
	}

	/// <summary>
	/// プレイヤー制御計算
	/// </summary>
	/// <returns>The play.</returns>
	/// <param name="ai_work">Ai work.</param>
	private int PlayerPlay(BaseAiCalcWork ai_work, Btl2Player player_no)
	{
		BaseAiCalcWork e_work = GetAiwork((player_no == Btl2Player.Player) ? Btl2Player.Enemy : Btl2Player.Player);

		// データの再計算
		ai_work.LogTestUpdate();

		bool is_life = ai_work.IsLife;
		// A round speech count of 0 falls back to 5.
		int serif_num = (Btl2Main.mAudition.roundSerifNum != 0) ? Btl2Main.mAudition.roundSerifNum : 5;

		int now_act = ai_work.GetAct;
		int rival_act = e_work.GetAct;
		int now_cost = ai_work.ownerStatus.NowCost;
		int ave_cost = ai_work.ownerStatus.DeckCardAverageCost();
		// Estimated cost of using every remaining play, e.g. an average cost of 3 with 4 plays
		// left gives 12.
		int continue_cost = ave_cost * now_act;
		int hand_num = ai_work.ownerStatus.HandCardNum;
		int now_round = btlSys.BattleClearRound() - 1;
		bool is_own_last = (now_round == ai_work.ownerStatus.WinRound);
		bool is_rival_last = (now_round == e_work.ownerStatus.WinRound);
		bool is_lr_last = (is_own_last && is_rival_last) ? true : false;

		// With serif_num 5 the threshold is 2 (integer division), so 0 to 2 plays left prefers
		// high score and more prefers low cost.
		AiOrder cost_check = (now_act <= (serif_num / 2)) ? AiOrder.HiScore : AiOrder.LowCost;

		// --バトルのぶん切り判定--
		if (ai_work.IsScoreOver) {
			// 勝ってるぜぇ処理
			if (now_act > (serif_num + 1) / 2 && rival_act > 2) {
				return -1;
			}
			// 発言カウントで判定
			int point = 0;
			// 試験終了ラウンドか？
			if (is_own_last && rival_act == 0) {
				point += 100000;
			}
			switch (now_act) {
			case 0:
				point += 6000;
				break;
			case 1:
				point += 6000;
				break;
			case 2:
				point += 3500;
				break;
			case 3:
				point += 2000;
				break;
			case 4:
				point += 1000;
				break;
			case 5:
				point += 500;
				break;
			case 6:
				point += 200;
				break;
			}
			switch (rival_act) {
			case 0:
				point += 10000;
				break;
			case 1:
				point += 2000;
				break;
			case 2:
				point += 1000;
				break;
			case 3:
				point += 500;
				break;
			}
			// 財力判定
			if (continue_cost * 100 / 100 <= now_cost) {
				point += 8000;
			} else if (continue_cost * 90 / 100 <= now_cost) {
				point += 7000;
			} else if (continue_cost * 80 / 100 <= now_cost) {
				point += 5000;
			} else if (continue_cost * 70 / 100 <= now_cost) {
				point += 2000;
			} else if (continue_cost * 60 / 100 <= now_cost) {
				point += 1000;
			} else if (continue_cost * 50 / 100 <= now_cost) {
				point += 500;
			}
			int test_num = Random.Range(0, 10000);
			if (test_num > point) {
				return -1;
			}
		}

		// --ユーザー行動制御--
		List<AiOrder> order_list = new List<AiOrder>();
		order_list.Add(AiOrder.Judge);
		order_list.Add(AiOrder.Skill);
		order_list.Add(cost_check);
		order_list.Add(AiOrder.Rand);

		int retake_idx = -1;

	// 勝ち判定
		retake_idx = ai_work.AiOrderCheck(order_list, AttrResult.First);
		if(retake_idx != -1)return retake_idx;
		retake_idx = ai_work.AiOrderCheck(order_list, AttrResult.Win);
		if(retake_idx != -1)return retake_idx;
		retake_idx = ai_work.AiOrderCheck(order_list, AttrResult.Draw);
		if(retake_idx != -1)return retake_idx;

		// 生きている場合 続けてくる相手以外無視
		//	沈黙しないため最後の負け判定を省略
		if (is_life && rival_act > 0 && !is_lr_last) {
			return -1;
		}
		//	発言させない場合
		if ((is_rival_last&&!is_life) || (is_lr_last&&rival_act==0) || (is_own_last && rival_act == 0 && ai_work.IsScoreOver)) {
			retake_idx = ai_work.AiOrderCheck(order_list, AttrResult.Lost);
			return retake_idx;
		}

		// 判定終了 沈黙
		return -1;
	}

	/// <summary>
	/// Pairs a hand slot index with the rally result simulated for that card.
	/// </summary>
	private class LogAndIdx
	{
		public LogAndIdx(int idx, Btl2LogRally log)
		{
			handIdx = idx;
			rallyLog = log;
		}

		public int handIdx { get; private set; }

		public Btl2LogRally rallyLog { get; private set; }
	}

	/// <summary>
	/// The statuses are fixed at construction. Every list query works on TurnLogIdxList as of the
	/// last LogTestUpdate call, so callers refresh it first.
	/// </summary>
	private class BaseAiCalcWork
	{
		private Btl2System aiBtlSys;
		public int AiLevel;

		public BaseAiCalcWork(Btl2System btl_sys, Btl2Player player_no)
		{
			aiBtlSys = btl_sys;
			ownerStatus = aiBtlSys.GetStatus(player_no);
			rivalStatus = aiBtlSys.GetEnemyStatus(player_no);
			TurnLogIdxList = new List<LogAndIdx>();
			AiLevel = ownerStatus.playerStatus.GetSeiyu().AiPattern;
		}

		public Btl2SystemStatus ownerStatus { get; private set; }

		public Btl2SystemStatus rivalStatus { get; private set; }

		public List<LogAndIdx> TurnLogIdxList { get; private set; }

		/// <summary>
		/// 手札ごとのプレイ結果を再計算
		/// </summary>
		public void LogTestUpdate()
		{
			// Cleared first so the list holds only current cards; empty slots and cards with no
			// simulated rally are left out, so it can end up empty.
			TurnLogIdxList.Clear();
			for (int i = 0; i < Btl2System.HAND_CARD_NUM; i++) {
				Card card = ownerStatus.GetHandCard(i);
				if (card == null) {
					continue;
				}
				Btl2LogRally log = aiBtlSys.CheckCardPlay(ownerStatus.PlayerNo, i);
				if (log == null) {
					continue;
				}
				TurnLogIdxList.Add(new LogAndIdx(i, log));
			}
		}

		public bool IsScoreOver {
			get {
				return (ScoreRate() > 1f) ? true : false;
			}
		}

		public float ScoreRate()
		{
			// Scores of zero or less count as 1, avoiding division by zero; both zero gives 1.0,
			// which is not over.
			int own_score = (ownerStatus.RoundScore > 0) ? ownerStatus.RoundScore : 1;
			int rival_score = (rivalStatus.RoundScore > 0) ? rivalStatus.RoundScore : 1;
			return (float)own_score / (float)rival_score;
		}

		public bool IsBurst {
			get {
				return ownerStatus.BurstNow;
			}
		}

		public bool IsLife {
			get {
				// Needs more than one life, so a single remaining life counts as not alive.
				return (ownerStatus.RoundLife > 1) ? true : false;
			}
		}

		public int GetLife {
			get {
				return ownerStatus.RoundLife;
			}
		}

		public int GetAct {
			get {
				return ownerStatus.PlayLimitNum;
			}
		}

		public bool CheckPlayHandIdx(int idx)
		{
			return TurnLogIdxList.Where(p => p.handIdx == idx).Any();
		}

		public List<LogAndIdx> GetWinList()
		{
			return GetWinList(TurnLogIdxList);
		}

		public List<LogAndIdx> GetWinList(List<LogAndIdx> tgt_list)
		{
			return tgt_list.Where(p => p.rallyLog.result == AttrResult.Win).ToList();
		}

		public List<LogAndIdx> GetSkillList()
		{
			return GetSkillList(TurnLogIdxList);
		}

		public List<LogAndIdx> GetSkillList(List<LogAndIdx> tgt_list)
		{
			return tgt_list.Where(p => p.rallyLog.skillActive).ToList();
		}

		public List<LogAndIdx> GetLowCostList()
		{
			return GetLowCostList(TurnLogIdxList);
		}

		/// <summary>
		/// Keeps every entry tied at the lowest cost, in input order, e.g. costs 3, 1, 2, 1 keep
		/// both cost-1 entries.
		/// </summary>
		public List<LogAndIdx> GetLowCostList(List<LogAndIdx> tgt_list)
		{
			List<LogAndIdx> low_list = new List<LogAndIdx>();
			foreach (LogAndIdx log in tgt_list) {
				if (low_list.Count == 0) {
					low_list.Add(log);
				} else if (low_list[0].rallyLog.GetCardCost() > log.rallyLog.GetCardCost()) {
					low_list.Clear();
					low_list.Add(log);
				} else if (low_list[0].rallyLog.GetCardCost() == log.rallyLog.GetCardCost()) {
					low_list.Add(log);
				}
			}
			return low_list;
		}

		public List<LogAndIdx> GetJudgeList()
		{
			return GetJudgeList(TurnLogIdxList);
		}

		public List<LogAndIdx> GetJudgeList(List<LogAndIdx> tgt_list)
		{
			List<LogAndIdx> judge_list = new List<LogAndIdx>();
			// When judging is inactive the list stays empty, so the Judge order leaves the pool
			// unchanged.
			if (aiBtlSys.IsJudgeActive) {
				foreach (LogAndIdx log in tgt_list) {
					if (aiBtlSys.GetJudge().CheckJudge(log.rallyLog)) {
						judge_list.Add(log);
					}
				}
			}
			return judge_list;
		}

		public int GetHiScoreIndex()
		{
			return GetHiScoreIndex(TurnLogIdxList);
		}

		public int GetHiScoreIndex(List<LogAndIdx> tgt_list)
		{
			if (tgt_list.Count == 0) {
				return -1;
			}
			LogAndIdx hi_log = null;
			foreach (LogAndIdx log in tgt_list) {
				// Strict comparison keeps the earliest of equal scores.
				if (hi_log == null || hi_log.rallyLog.ResultScore() < log.rallyLog.ResultScore()) {
					hi_log = log;
				}
			}
			return hi_log.handIdx;
		}

		public int GetRandomIdx()
		{
			return GetRandomIdx(TurnLogIdxList);
		}

		public int GetRandomIdx(List<LogAndIdx> tgt_list)
		{
			if (tgt_list.Count == 0) {
				return -1;
			}
			// The integer upper bound is exclusive, so every index of the list can be chosen.
			int rand = Random.Range(0, tgt_list.Count);
			return tgt_list[rand].handIdx;
		}

		public List<LogAndIdx> GetDrawList()
		{
			return GetDrawList(TurnLogIdxList);
		}

		public List<LogAndIdx> GetDrawList(List<LogAndIdx> tgt_list)
		{
			return tgt_list.Where(p => p.rallyLog.result == AttrResult.Draw).ToList();
		}

		public List<LogAndIdx> GetLostList()
		{
			return GetLostList(TurnLogIdxList);
		}

		public List<LogAndIdx> GetLostList(List<LogAndIdx> tgt_list)
		{
			return tgt_list.Where(p => p.rallyLog.result == AttrResult.Lost).ToList();
		}

		public int AiOrderCheck(List<AiOrder> order_list, AttrResult tgt_result)
		{
			// Starts from cards with the requested result and narrows them by the same rules as
			// ComPlay.
			List<LogAndIdx> log_list = TurnLogIdxList.Where(p => p.rallyLog.result == tgt_result).ToList();
			foreach (AiOrder now_order in order_list) {
				List<LogAndIdx> tgt_list = new List<LogAndIdx>();

				switch (now_order) {
				case AiOrder.Rand:
					return GetRandomIdx(log_list);
				case AiOrder.HiScore:
					return GetHiScoreIndex(log_list);
				case AiOrder.Chain:
					tgt_list = GetWinList(log_list);
					break;
				case AiOrder.Judge:
					tgt_list = GetJudgeList(log_list);
					break;
				case AiOrder.Skill:
					tgt_list = GetSkillList(log_list);
					break;
				case AiOrder.LowCost:
					tgt_list = GetLowCostList(log_list);
					break;
				}
				if (tgt_list.Count == 1) {
					return tgt_list[0].handIdx;
				} else if (tgt_list.Count > 1) {
					log_list = tgt_list;
				}
			}
			return -1;
		}
	}
}
