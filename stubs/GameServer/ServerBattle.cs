// Game server stand-in: auditions (guest list, start, end, cancel), the league battle's end and cancel,
// and recovering stamina/BP with an item.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		// guests shown when the server knows fewer other players (ids of the battle area's block)
		static readonly string[][] fixedGuests = { new[] { "130001", "ひかり", "スタジオ星空" }, new[] { "130002", "かなた", "オフィス虹橋" } };

		// a new producer starts with one BP recovery item
		void NewUser_Battle(UserDataSet user) {
			Item(user, 130001).num++;
		}

		List<ShowPrize> ShowPrizeSet(UserDataSet user, int prizeSetNo) {
			return prizeSetNo == 0 ? null : new List<ShowPrize> { GivePrizeSetNow(user, prizeSetNo) };
		}

		HttpRecvData_audition_AssistUserList audition_AssistUserList(HttpSendData_audition_AssistUserList request) {
			UserDataSet user = User(request);
			int charaId = user.u_user[0].charaId;
			HttpRecvData_audition_AssistUserList answer = new HttpRecvData_audition_AssistUserList();
			answer.u_assistUserDataSetArr = new List<u_AssistMinUserDataSet>();
			foreach (UserDataSet other in state.users.Values.Where(u => u != user).Take(10)) {
				u_Serif serif = other.u_favSerif ?? other.u_serifArr.FirstOrDefault();
				if (serif == null) continue;
				answer.u_assistUserDataSetArr.Add(new u_AssistMinUserDataSet { u_user = other.u_user[0], u_chara = NowChara(other), u_serif = serif });
			}
			// guests of the server: the strongest serif of the player's character
			m_Serif guestSerif = Mst<m_Serif>().Where(p => p.charaId == charaId).OrderByDescending(p => p.baseScore).FirstOrDefault();
			for (int i = 0; answer.u_assistUserDataSetArr.Count < 3 && i < fixedGuests.Length && guestSerif != null; i++) {
				answer.u_assistUserDataSetArr.Add(new u_AssistMinUserDataSet {
					u_user = new u_User { id = int.Parse(fixedGuests[i][0]), name = fixedGuests[i][1], productionName = fixedGuests[i][2], charaId = charaId },
					u_chara = new u_Chara { charaId = charaId, lv = 1 },
					u_serif = new u_Serif { serifId = guestSerif.id, lv = 1, num = 1 },
				});
			}
			return answer;
		}

		HttpRecvData_audition_Start audition_Start(HttpSendData_audition_Start request) {
			UserDataSet user = User(request);
			HttpRecvData_audition_Start answer = new HttpRecvData_audition_Start();
			m_Audition ma = Mst<m_Audition>().FirstOrDefault(p => p.id == request.auditionId);
			if (ma == null || ma.enable == 0 || !Spend(user, ma.pointKind, ma.pointVol)) {
				answer.r = Refused;
				return answer;
			}
			u_Audition ua = user.u_auditionArr.FirstOrDefault(p => p.auditionId == ma.id);
			if (ua == null) user.u_auditionArr.Add(ua = new u_Audition { auditionId = ma.id });
			ua.lastStartTime = Now;
			answer.pointKind = ma.pointKind;
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_pointArr = user.u_pointArr;
			return answer;
		}

		static int Rank(int value, int c, int b, int a, int s) {
			if (s > 0 && value >= s) return (int)u_Audition.MaxRankParam.S;
			if (a > 0 && value >= a) return (int)u_Audition.MaxRankParam.A;
			if (b > 0 && value >= b) return (int)u_Audition.MaxRankParam.B;
			if (c > 0 && value >= c) return (int)u_Audition.MaxRankParam.C;
			return (int)u_Audition.MaxRankParam.None;
		}

		// a challenge the server can judge from what the client sends (kinds 4: judges cleared, 5/6: best card score)
		static bool ChallengeCleared(int kind, int prm2, HttpSendData_audition_End request) {
			switch (kind) {
			case 4: return request.bombNum >= prm2;
			case 5: return request.maxSerifScore >= prm2;
			case 6: return request.maxSerifScore <= prm2;
			}
			return false;
		}

		// a challenge cleared for the first time: its time is kept
		bool FirstCleared(ref int clearedTime, int kind, int prm2, HttpSendData_audition_End request) {
			if (clearedTime != 0 || !ChallengeCleared(kind, prm2, request)) return false;
			clearedTime = Now;
			return true;
		}

		HttpRecvData_audition_End audition_End(HttpSendData_audition_End request) {
			UserDataSet user = User(request);
			HttpRecvData_audition_End answer = new HttpRecvData_audition_End();
			m_Audition ma = Mst<m_Audition>().FirstOrDefault(p => p.id == request.auditionId);
			u_Audition ua = user.u_auditionArr.FirstOrDefault(p => p.auditionId == request.auditionId);
			if (ma == null || ua == null || ua.lastStartTime == 0) {
				answer.r = Refused;
				return answer;
			}
			ua.lastStartTime = 0;
			answer.result = request.result;
			answer.totalScore = request.totalScore;
			answer.maxChain = request.maxChain;
			answer.newMaxScore = request.totalScore > ua.maxScore;
			answer.newMaxChain = request.maxChain > ua.maxChain;
			ua.maxScore = Math.Max(ua.maxScore, request.totalScore);
			ua.maxChain = Math.Max(ua.maxChain, request.maxChain);
			answer.scoreRank = Rank(request.totalScore, ma.scoreC, ma.scoreB, ma.scoreA, ma.scoreS);
			answer.chainRank = Rank(request.maxChain, ma.chainC, ma.chainB, ma.chainA, ma.chainS);
			if (request.result == KotodamaSetting.BattleResult.Win) {
				u_AuditionStat stat = user.u_auditionStatArr[0];
				if (ma.difficulty == 1) stat.clearedNumEasy++;
				else if (ma.difficulty == 2) stat.clearedNumNormal++;
				else if (ma.difficulty == 3) stat.clearedNumHard++;
				else stat.clearedNumExtra++;
				if (ua.clearedTime == 0) ua.clearedTime = Now;

				// the prizes of the ranks and challenges reached for the first time
				m_AuditionPrize map = Mst<m_AuditionPrize>().FirstOrDefault(p => p.auditionId == ma.id && (p.charaId == 0 || p.charaId == user.u_user[0].charaId)) ?? new m_AuditionPrize();
				List<string> cleared = new List<string>();
				int[] levels = { 10, 20, 30, 40 };
				string[] names = { "C", "B", "A", "S" };
				int[] scorePrize = { map.scorePrizeC, map.scorePrizeB, map.scorePrizeA, map.scorePrizeS };
				int[] chainPrize = { map.chainPrizeC, map.chainPrizeB, map.chainPrizeA, map.chainPrizeS };
				List<ShowPrize>[] showScore = new List<ShowPrize>[4], showChain = new List<ShowPrize>[4];
				for (int i = 0; i < 4; i++) {
					if (answer.scoreRank >= levels[i] && ua.scoreMaxRank < levels[i]) {
						showScore[i] = ShowPrizeSet(user, scorePrize[i]);
						cleared.Add("score" + names[i]);
					}
					if (answer.chainRank >= levels[i] && ua.chainMaxRank < levels[i]) {
						showChain[i] = ShowPrizeSet(user, chainPrize[i]);
						cleared.Add("chain" + names[i]);
					}
				}
				answer.showPrizeScoreC = showScore[0]; answer.showPrizeScoreB = showScore[1]; answer.showPrizeScoreA = showScore[2]; answer.showPrizeScoreS = showScore[3];
				answer.showPrizeChainC = showChain[0]; answer.showPrizeChainB = showChain[1]; answer.showPrizeChainA = showChain[2]; answer.showPrizeChainS = showChain[3];
				ua.scoreMaxRank = Math.Max(ua.scoreMaxRank, answer.scoreRank);
				ua.chainMaxRank = Math.Max(ua.chainMaxRank, answer.chainRank);
				answer.challCCleared = FirstCleared(ref ua.challCCleared, ma.challCKind, ma.challCPrm2, request);
				if (answer.challCCleared) answer.showPrizeChallC = ShowPrizeSet(user, map.challPrizeC);
				answer.challBCleared = FirstCleared(ref ua.challBCleared, ma.challBKind, ma.challBPrm2, request);
				if (answer.challBCleared) answer.showPrizeChallB = ShowPrizeSet(user, map.challPrizeB);
				answer.challACleared = FirstCleared(ref ua.challACleared, ma.challAKind, ma.challAPrm2, request);
				if (answer.challACleared) answer.showPrizeChallA = ShowPrizeSet(user, map.challPrizeA);
				answer.challSCleared = FirstCleared(ref ua.challSCleared, ma.challSKind, ma.challSPrm2, request);
				if (answer.challSCleared) answer.showPrizeChallS = ShowPrizeSet(user, map.challPrizeS);
				answer.clearedRank = cleared.ToArray();
			}
			answer.u_audition = ua;
			answer.u_auditionStat = user.u_auditionStatArr[0];
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			return answer;
		}

		HttpRecvData_audition_Cancel audition_Cancel(HttpSendData_audition_Cancel request) {
			UserDataSet user = User(request);
			HttpRecvData_audition_Cancel answer = new HttpRecvData_audition_Cancel();
			u_Audition ua = user.u_auditionArr.FirstOrDefault(p => p.auditionId == request.auditionId);
			if (ua == null || ua.lastStartTime == 0) {
				answer.r = Refused;
				return answer;
			}
			// given up: a loss, what was spent is not given back
			ua.lastStartTime = 0;
			answer.auditionId = request.auditionId;
			return answer;
		}

		HttpRecvData_chara_StaminaRecover chara_StaminaRecover(HttpSendData_chara_StaminaRecover request) {
			UserDataSet user = User(request);
			HttpRecvData_chara_StaminaRecover answer = new HttpRecvData_chara_StaminaRecover();
			m_Item mi = Mst<m_Item>().FirstOrDefault(p => p.id == request.itemId);
			if (mi == null || (mi.kind1 != PointStamina && mi.kind1 != PointBp && mi.kind1 != PointPvpBp) || !Spend(user, PointItem, 1, mi.id)) {
				answer.r = Refused;
				return answer;
			}
			PointSpend(user, mi.kind1, -mi.prm11);
			answer.itemId = mi.id;
			answer.u_chara = NowChara(user);
			answer.u_itemArr = new List<u_Item> { Item(user, mi.id) };
			return answer;
		}
	}
}
