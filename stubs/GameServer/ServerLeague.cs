// Game server stand-in: the league (top, rankings, deck setting, battles) and the other players the server keeps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		const int LeagueAuditionId = 140001;
		// texts of the league's labels (data/league/m_Text.json): class ranking, production ranking, class prizes, ranking prizes
		const int LabelClassText = 140001, LabelProductionText = 140002, LabelClassPrizeText = 140004, LabelRankingPrizeText = 140005;
		// leagueLabelComponent.kind: a ranking label showing the ranking, with the class and wins/losses, or with the score
		const int KindRankingClass = 101100, KindRankingScore = 101001;

		/// <summary>The other players the server keeps (user ids from 9000): name, production name, character, wins, losses, league points.</summary>
		static readonly (string name, string production, int chara, int win, int lose, int point)[] others = {
			("Hanako", "SakuraPro", 2, 12, 3, 1200),
			("Jiro", "KazeOffice", 3, 8, 5, 800),
			("Yumi", "HoshiMusic", 4, 5, 5, 500),
			("Ken", "UmiAgency", 1, 2, 6, 200),
		};
		const int OtherFirstId = 9000;

		void NewUser_League(UserDataSet user) {
			for (int i = 0; i < others.Length; i++) {
				if (!state.users.ContainsKey(OtherFirstId + i)) NewOther(OtherFirstId + i, others[i]);
			}
			u_League ul = user.u_leagueArr[0];
			ul.auditionId = LeagueAuditionId;
			ul.rank = Mst<m_LeagueRank>().First(p => p.leagueClass == ul.leagueClass).id;
			// the first of the others has offered friendship to every new user
			state.friendOffers.Add(new s_FriendOffer { fromUserId = OtherFirstId, toUserId = user.u_user[0].id, state = (int)s_FriendOffer.State.None, regTime = Now });
			FriendCounts(state.users[OtherFirstId]);
			FriendCounts(user);
			user.u_leagueEnemyMinUserDataSetArr = Enemies(user);
		}

		void NewOther(int id, (string name, string production, int chara, int win, int lose, int point) o) {
			UserDataSet other = AddUser(new u_User { id = id, name = o.name, productionName = o.production, introduction = "よろしくお願いします", charaId = o.chara, userCode = id.ToString("00000000"), regTime = Now },
				new u_League { leagueClass = 1, rank = Mst<m_LeagueRank>().First().id, winNumTotal = o.win, loseNumTotal = o.lose, pointTotal = o.point, auditionId = LeagueAuditionId });
			other.u_user[0].favSerifId = other.u_deckArr[0].serifId;
		}

		u_Serif FavSerif(UserDataSet user) {
			return user.u_serifArr.FirstOrDefault(p => p.serifId == user.u_user[0].favSerifId)
				?? user.u_serifArr.FirstOrDefault(p => p.serifId == user.u_deckArr.First().serifId);
		}

		string Text(int textId) {
			string line = Mst<m_Text>().SelectMany(p => p.text).FirstOrDefault(p => p.StartsWith(textId + ","));
			return line == null ? "" : line.Split(',')[1];
		}

		// ---- rankings ----

		/// <summary>The users of the league ordered by points (the premium ranking: only the premium class).</summary>
		List<UserDataSet> Ranking(bool forPremium) {
			return state.users.Values.Where(u => u.u_leagueArr.Count > 0 && (!forPremium || u.u_leagueArr[0].leagueClass == (int)leagueLabelComponent.LeagueClass.Premium))
				.OrderByDescending(u => u.u_leagueArr[0].pointTotal).ThenBy(u => u.u_user[0].id).ToList();
		}

		int RankingOf(UserDataSet user, bool forPremium) {
			return Ranking(forPremium).IndexOf(user) + 1;
		}

		leagueRankingLabel ClassLabel(UserDataSet user) {
			u_League ul = user.u_leagueArr[0];
			int rank = RankingOf(user, false);
			return new leagueRankingLabel {
				kind = KindRankingClass, textId = LabelClassText, param1 = rank.ToString(), param2 = "",
				leagueClass = ul.leagueClass, leagueRank = Text(Mst<m_LeagueRank>().Where(p => p.id == ul.rank).Select(p => p.textId).FirstOrDefault()),
				value = ul.winNumTotal, value2 = ul.loseNumTotal,
			};
		}

		leagueRankingLabel ProductionLabel(UserDataSet user) {
			return new leagueRankingLabel {
				kind = KindRankingScore, textId = LabelProductionText, param1 = RankingOf(user, false).ToString(), param2 = "",
				leagueClass = user.u_leagueArr[0].leagueClass, leagueRank = "", value = user.u_leagueArr[0].pointTotal,
			};
		}

		u_LeagueMyRanking MyRanking(UserDataSet user) {
			return new u_LeagueMyRanking {
				showRankingNormal = RankingOf(user, false), showNormal = ClassLabel(user), showProduction = ProductionLabel(user),
			};
		}

		/// <summary>What a user sees of another: friendship, and an offer between them still waiting.</summary>
		void FriendView(UserDataSet viewer, UserDataSet other, MinUserDataSet row) {
			int me = viewer.u_user[0].id, him = other.u_user[0].id;
			row.isFriend = IsFriend(me, him);
			row.s_friendOffer = state.friendOffers.FirstOrDefault(p => IsOpen(p) && ((p.fromUserId == me && p.toUserId == him) || (p.fromUserId == him && p.toUserId == me)));
		}

		/// <summary>The others to fight in the league: everyone but the user, nearest in points first, at most 5.</summary>
		List<u_LeagueEnemyMinUserDataSet> Enemies(UserDataSet user) {
			int point = user.u_leagueArr[0].pointTotal;
			List<u_LeagueEnemyMinUserDataSet> list = new List<u_LeagueEnemyMinUserDataSet>();
			foreach (UserDataSet other in state.users.Values.Where(u => u != user && u.u_leagueArr.Count > 0 && u.u_deckArr.Count > 0)
				.OrderBy(u => Math.Abs(u.u_leagueArr[0].pointTotal - point)).ThenBy(u => u.u_user[0].id).Take(5)) {
				UserDataSet set = Copy(other);
				set.u_leagueEnemyMinUserDataSetArr = new List<u_LeagueEnemyMinUserDataSet>();
				u_LeagueEnemyMinUserDataSet row = new u_LeagueEnemyMinUserDataSet {
					u_user = set.u_user[0], u_chara = NowChara(set), u_serif = FavSerif(set), u_league = set.u_leagueArr[0],
					userDataSet = set, rankingLabel = ClassLabel(other),
				};
				FriendView(user, other, row);
				list.Add(row);
			}
			return list;
		}

		List<s_LeaguePrize> LeaguePrizes(UserDataSet user, bool forRanking) {
			u_League ul = user.u_leagueArr[0];
			m_League ml = Mst<m_League>().First();
			int no = ul.leagueClass == 3 ? (forRanking ? ml.leaguePrizeNoPremier2 : ml.leaguePrizeNoPremier1)
				: ul.leagueClass == 2 ? (forRanking ? ml.leaguePrizeNoMajor2 : ml.leaguePrizeNoMajor1)
				: (forRanking ? ml.leaguePrizeNoSatellite2 : ml.leaguePrizeNoSatellite1);
			int rank = RankingOf(user, false);
			List<s_LeaguePrize> list = new List<s_LeaguePrize>();
			bool interim = false;
			foreach (m_LeaguePrize mp in Mst<m_LeaguePrize>().Where(p => p.no == no)) {
				bool got = forRanking ? rank <= mp.valueFrom : ul.winNumTotal >= mp.valueFrom;
				leaguePrizeLabel label = new leaguePrizeLabel {
					kind = (int)(forRanking ? leagueLabelComponent.labelKind.PrizeFixRanking
						: ul.leagueClass == 3 ? leagueLabelComponent.labelKind.PrizeClassPremier : leagueLabelComponent.labelKind.PrizeClassSatellite),
					textId = forRanking ? LabelRankingPrizeText : LabelClassPrizeText, param1 = mp.valueFrom.ToString(), param2 = "",
					leagueClass = ul.leagueClass, leagueRank = ClassLabel(user).leagueRank, border = mp.valueFrom, getFlag = got,
				};
				// the next prize to reach
				if (!got && !forRanking && !interim) label.interimFlag = interim = true;
				list.Add(new s_LeaguePrize { prizeLabel = label, prizeSetNo = mp.prizeSetNo });
			}
			return list;
		}

		// ---- the APIs ----

		HttpRecvData_league_Top league_Top(HttpSendData_league_Top request) {
			UserDataSet user = User(request);
			HttpRecvData_league_Top answer = new HttpRecvData_league_Top();
			answer.u_leagueMyRanking = MyRanking(user);
			answer.rankingTime = Now;
			answer.s_LeaguePrizeArr = LeaguePrizes(user, false);
			answer.s_LeagueRankingPrizeArr = LeaguePrizes(user, true);
			answer.s_LeaguePrizeEventArr = new List<s_LeaguePrize>();
			answer.s_LeagueRankingPrizeEventArr = new List<s_LeaguePrize>();
			u_Chara uc = NowChara(user);
			answer.deckNo = uc.defDeckNo;
			answer.coordiNo = uc.defCoordiNo;
			return answer;
		}

		u_LeagueRankingMinUserDataSet RankingRow(UserDataSet viewer, UserDataSet other, bool forPremium) {
			u_LeagueRankingMinUserDataSet row = new u_LeagueRankingMinUserDataSet {
				u_user = other.u_user[0], u_chara = NowChara(other), u_serif = FavSerif(other), u_league = other.u_leagueArr[0],
				u_leagueRanking = new u_LeagueRanking { ranking = RankingOf(other, forPremium), showRanking = RankingOf(other, forPremium) },
				rankingLabel = forPremium ? ClassLabel(other) : ProductionLabel(other),
			};
			FriendView(viewer, other, row);
			return row;
		}

		HttpRecvData_league_Ranking league_Ranking(HttpSendData_league_Ranking request) {
			UserDataSet user = User(request);
			HttpRecvData_league_Ranking answer = new HttpRecvData_league_Ranking();
			answer.forEvent = request.forEvent;
			answer.forPremium = request.forPremium;
			if (request.forEvent) {
				// no league event is held
				answer.r = HttpRecvDataBase.RCode.OutOfPeriod;
				return answer;
			}
			List<UserDataSet> ranking = Ranking(request.forPremium);
			int me = ranking.IndexOf(user);
			answer.u_leagueRankingTopMinUserDataSetArr = ranking.Take(10).Select(u => RankingRow(user, u, request.forPremium)).ToList();
			// up to 5 above and below the user
			answer.u_leagueRankingMeMinUserDataSetArr = me < 0 ? new List<u_LeagueRankingMinUserDataSet>()
				: ranking.Skip(Math.Max(0, me - 5)).Take(me - Math.Max(0, me - 5) + 6).Select(u => RankingRow(user, u, request.forPremium)).ToList();
			answer.rankingTime = Now;
			answer.u_leagueMyRanking = MyRanking(user);
			return answer;
		}

		HttpRecvData_league_Setting league_Setting(HttpSendData_league_Setting request) {
			UserDataSet user = User(request);
			HttpRecvData_league_Setting answer = new HttpRecvData_league_Setting();
			u_Chara uc = NowChara(user);
			if (request.deckNo < 1 || request.deckNo > CardDeckSet.USER_DECK_MAX || request.coordiNo < 1 || request.coordiNo > user.u_user[0].coordiLimit) {
				answer.r = Refused;
				return answer;
			}
			uc.defDeckNo = request.deckNo;
			uc.defCoordiNo = request.coordiNo;
			answer.deckNo = uc.defDeckNo;
			answer.coordiNo = uc.defCoordiNo;
			return answer;
		}

		HttpRecvData_league_BattleStart league_BattleStart(HttpSendData_league_BattleStart request) {
			UserDataSet user = User(request);
			HttpRecvData_league_BattleStart answer = new HttpRecvData_league_BattleStart();
			u_Chara uc = NowChara(user);
			m_Audition ma = Mst<m_Audition>().First(p => p.id == user.u_leagueArr[0].auditionId);
			answer.u_league = user.u_leagueArr[0];
			if (!state.users.ContainsKey(request.enemyUserId) || request.enemyUserId == user.u_user[0].id || !Spend(user, PointPvpBp, ma.pointVol)) {
				answer.r = Refused;
				return answer;
			}
			user.u_leagueArr[0].lastBattleTime = Now;
			answer.u_chara = uc;
			return answer;
		}

		HttpRecvData_league_BattleEnd league_BattleEnd(HttpSendData_league_BattleEnd request) {
			UserDataSet user = User(request);
			HttpRecvData_league_BattleEnd answer = new HttpRecvData_league_BattleEnd();
			u_League ul = user.u_leagueArr[0];
			if (!state.users.ContainsKey(request.enemyUserId)) {
				answer.r = Refused;
				return answer;
			}
			m_League ml = Mst<m_League>().First();
			answer.u_leagueBefore = Copy(ul);
			answer.showPrize = new List<ShowPrize>();
			if (request.result == KotodamaSetting.BattleResult.Win) {
				ul.winNumTotal++;
				ul.pointTotal += ml.prizeRankPoint;
				ul.pointEvent += ml.prizeRankPoint;
				NowChara(user).fan += ml.prizeFan;
				Point(user, PointMoney).vol += ml.prizeMoney;
				// a prize of the class whose border the wins have just reached
				foreach (s_LeaguePrize sp in LeaguePrizes(user, false).Where(p => p.prizeLabel.border == ul.winNumTotal)) {
					GivePrizeSet(user, sp.prizeSetNo, 0, LabelClassPrizeText);
				}
			} else {
				ul.loseNumTotal++;
			}
			// class up at the rank's points
			m_LeagueRank next = Mst<m_LeagueRank>().FirstOrDefault(p => p.leagueClass == ul.leagueClass + 1);
			m_LeagueRank now = Mst<m_LeagueRank>().FirstOrDefault(p => p.id == ul.rank);
			if (next != null && now != null && now.rankUpValue > 0 && ul.pointTotal >= now.rankUpValue) {
				ul.leagueClass = next.leagueClass;
				ul.rank = next.id;
				GivePrizeSet(user, now.rankUpPrizeSetNo, 0, next.textId);
			}
			now = Mst<m_LeagueRank>().FirstOrDefault(p => p.id == ul.rank);
			answer.result = request.result;
			answer.u_league = ul;
			answer.nextRankPoint = now != null && now.rankUpValue > 0 ? now.rankUpValue - ul.pointTotal : 0;
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_friend = user.u_friendArr[0];
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			answer.u_serifArr = user.u_serifArr;
			answer.u_dressArr = user.u_dressArr;
			answer.u_prizeArr = Prizes(user).Where(p => p.getTime == 0).ToList();
			answer.u_leagueEnemyMinUserDataSetArr = user.u_leagueEnemyMinUserDataSetArr = Enemies(user);
			return answer;
		}

		HttpRecvData_league_BattleCancel league_BattleCancel(HttpSendData_league_BattleCancel request) {
			UserDataSet user = User(request);
			HttpRecvData_league_BattleCancel answer = new HttpRecvData_league_BattleCancel();
			answer.enemyUserId = request.enemyUserId;
			answer.enemyCharaId = request.enemyCharaId;
			answer.auditionId = request.auditionId;
			answer.u_leagueEnemyMinUserDataSetArr = user.u_leagueEnemyMinUserDataSetArr = Enemies(user);
			return answer;
		}

		HttpRecvData_league_EnemyList league_EnemyList(HttpSendData_league_EnemyList request) {
			UserDataSet user = User(request);
			HttpRecvData_league_EnemyList answer = new HttpRecvData_league_EnemyList();
			answer.u_leagueEnemyMinUserDataSetArr = user.u_leagueEnemyMinUserDataSetArr = Enemies(user);
			return answer;
		}
	}
}
