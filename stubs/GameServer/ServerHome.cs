// Game server stand-in: home's regular call (login bonuses, report and friend counts) and changing character.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		/// <summary>The user's reports and presents.</summary>
		protected List<u_Prize> Prizes(UserDataSet user) {
			int id = user.u_user[0].id;
			if (!state.prizes.ContainsKey(id)) state.prizes[id] = new List<u_Prize>();
			return state.prizes[id];
		}

		/// <summary>Puts the prizes of a prize set into the user's present box.</summary>
		protected void GivePrizeSet(UserDataSet user, int prizeSetNo, int prizeCauseId, int textId) {
			foreach (m_Prize mp in PrizeSet(prizeSetNo)) AddToBox(user, u_Prize.Cate.Present, mp.kind, mp.prm1, mp.prm2, prizeCauseId, textId);
		}

		/// <summary>Puts a report or present (kind, prm1, prm2) into the user's box.</summary>
		protected void AddToBox(UserDataSet user, u_Prize.Cate cate, int kind, int prm1, int prm2, int prizeCauseId, int textId) {
			Prizes(user).Add(new u_Prize {
				prizeExist = true, id = state.nextPrizeId++, cate = (int)cate, kind = kind, prm1 = prm1, prm2 = prm2,
				prizeCauseId = prizeCauseId, textId = textId, state = (int)u_Prize.State.Registerd, regTime = Now,
			});
		}

		/// <summary>A new user's box: the welcome presents and reports (prize sets of data/home).</summary>
		void NewUser_Home(UserDataSet user) {
			GivePrizeSet(user, WelcomePrizeSetNo, 0, WelcomeTextId);
			AddToBox(user, u_Prize.Cate.Report, 0, 0, 0, 0, WelcomeReportTextId);
			AddToBox(user, u_Prize.Cate.Report, PointMoney, 0, 300, 0, WelcomeReportPrizeTextId);
		}

		const int WelcomePrizeSetNo = 170001, WelcomeTextId = 170001, WelcomeReportTextId = 170002, WelcomeReportPrizeTextId = 170003, LoginBonusTextId = 170004;

		int Today(int time) {
			DateTime t = DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.Date;
			return (int)new DateTimeOffset(t).ToUnixTimeSeconds();
		}

		HttpRecvData_home_Regular home_Regular(HttpSendData_home_Regular request) {
			UserDataSet user = User(request);
			HttpRecvData_home_Regular answer = new HttpRecvData_home_Regular();
			answer.u_loginBonusArr = new List<u_LoginBonus>();
			int regTime = user.u_user[0].regTime;
			foreach (m_LoginBonus mb in Mst<m_LoginBonus>().Where(p => (p.fromTime <= Now && Now < p.toTime) && (p.regFromTime == p.regToTime || (p.regFromTime <= regTime && regTime < p.regToTime)))) {
				u_LoginBonus ub = user.u_loginBonusArr.FirstOrDefault(p => p.loginBonusId == mb.id);
				if (ub != null && ub.time >= Today(Now)) continue;
				if (ub == null) user.u_loginBonusArr.Add(ub = new u_LoginBonus { loginBonusId = mb.id });
				ub.time = Now;
				int days = Mst<m_LoginBonusPrize>().Count(p => p.loginBonusId == mb.id);
				// the client shows the row of totalDay: after the last row the bonus starts over
				ub.totalDay = ub.totalDay < days ? ub.totalDay + 1 : 1;
				m_LoginBonusPrize prize = Mst<m_LoginBonusPrize>().FirstOrDefault(p => p.loginBonusId == mb.id && p.day == ub.totalDay);
				if (prize != null) GivePrizeSet(user, prize.prizeSetNo, 0, LoginBonusTextId);
				answer.u_loginBonusArr.Add(ub);
			}
			// the client takes any list, even empty, as a bonus to show
			if (answer.u_loginBonusArr.Count == 0) answer.u_loginBonusArr = null;
			u_HomeParameter home = new u_HomeParameter { friendOfferNum = user.u_friendArr[0].offeredNum };
			CountBox(user, out home.reportNum, out home.presentNum, out home.reportNew);
			home.friendOfferNew = home.friendOfferNum > 0;
			answer.reportNew = home.reportNew;
			answer.reportNum = home.reportNum;
			answer.presentNum = home.presentNum;
			answer.friendOfferNew = home.friendOfferNew;
			answer.friendOfferNum = home.friendOfferNum;
			answer.u_homeParameterArr = new List<u_HomeParameter> { home };
			answer.u_friend = user.u_friendArr[0];
			return answer;
		}

		HttpRecvData_start_ChangeChara start_ChangeChara(HttpSendData_start_ChangeChara request) {
			UserDataSet user = User(request);
			HttpRecvData_start_ChangeChara answer = new HttpRecvData_start_ChangeChara();
			if (!user.u_charaArr.Any(p => p.charaId == request.charaId)) {
				answer.r = Refused;
				return answer;
			}
			user.u_user[0].charaId = request.charaId;
			answer.charaId = request.charaId;
			answer.userDataSet = user;
			return answer;
		}
	}
}
