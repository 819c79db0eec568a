// Game server stand-in: work (oshigoto): taking, cancelling and reporting jobs, time items, schedule slots and
// the work's mini game; and unlocking a character with the release items (create_character).
// A user's jobs run one after another: each starts when the one before it ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		/// <summary>A new user's release item, to start with (create_character).</summary>
		void NewUser_Work(UserDataSet user) {
			Item(user, General.releaseKeyItemId).num++;
		}

		// the jobs of the character played now
		List<u_Work> Works(UserDataSet user) {
			return user.u_workArr.Where(p => p.charaId == user.u_user[0].charaId).ToList();
		}

		// moves the jobs after this end time earlier by sec
		void ShiftWorks(UserDataSet user, int after, int sec) {
			foreach (u_Work w in Works(user).Where(p => p.endTime > after)) w.endTime -= sec;
		}

		HttpRecvData_work_Start work_Start(HttpSendData_work_Start request) {
			UserDataSet user = User(request);
			HttpRecvData_work_Start answer = new HttpRecvData_work_Start();
			m_Work mw = Mst<m_Work>().FirstOrDefault(p => p.id == request.workId);
			u_Chara c = NowChara(user);
			List<u_Work> works = Works(user);
			if (mw == null || works.Count >= user.u_user[0].scheduleLimit || PointNow(user, PointStamina) < mw.stamina) {
				answer.r = Refused;
				return answer;
			}
			c.staminaMaxTime = Math.Max(c.staminaMaxTime, Now) + mw.stamina * General.staminaRecoverTime;
			int start = works.Select(p => p.endTime).DefaultIfEmpty(Now).Max();
			u_Work uw = new u_Work {
				id = user.u_workArr.Select(p => p.id).DefaultIfEmpty(0).Max() + 1,
				charaId = c.charaId, workId = mw.id, endTime = Math.Max(start, Now) + mw.term,
			};
			user.u_workArr.Add(uw);
			u_WorkState ws = user.u_workStateArr.FirstOrDefault(p => p.charaId == c.charaId && p.workId == mw.id);
			if (ws == null) user.u_workStateArr.Add(ws = new u_WorkState { charaId = c.charaId, workId = mw.id });
			ws.startCount++;
			answer.u_user = user.u_user[0];
			answer.u_chara = c;
			answer.u_pointArr = user.u_pointArr;
			answer.u_work = uw;
			answer.u_workState = ws;
			return answer;
		}

		// the code the client checks when a job is not as it thinks: its jobs and resources as they are
		T WorkUpdated<T>(UserDataSet user, T answer) where T : HttpRecvDataBase {
			dynamic a = answer;
			a.r = HttpRecvDataBase.RCode.WorkUpdated;
			a.u_workArr = user.u_workArr;
			a.u_user = user.u_user[0];
			a.u_chara = NowChara(user);
			a.u_pointArr = user.u_pointArr;
			a.u_itemArr = user.u_itemArr;
			return answer;
		}

		HttpRecvData_work_End work_End(HttpSendData_work_End request) {
			UserDataSet user = User(request);
			HttpRecvData_work_End answer = new HttpRecvData_work_End();
			u_Work uw = user.u_workArr.FirstOrDefault(p => p.id == request.u_workId);
			if (uw == null || uw.state != u_Work.State.Working || uw.endTime > Now) return WorkUpdated(user, answer);
			m_Work mw = Mst<m_Work>().First(p => p.id == uw.workId);
			if (uw.endState == 0) uw.endState = 1;
			List<ShowPrize> shown = new List<ShowPrize> { GivePrizeSetNow(user, uw.endState == 3 ? mw.prizeSetId3 : uw.endState == 2 ? mw.prizeSetId2 : mw.prizeSetId1) };
			if (uw.endState == 3) answer.showPrizeEndState3 = shown;
			else if (uw.endState == 2) answer.showPrizeEndState2 = shown;
			else answer.showPrizeEndState1 = shown;
			// a job of an event group ends with one of its stories (story_Clear ends it), else it is over
			m_WorkEvent ev = Mst<m_WorkEvent>().FirstOrDefault(p => mw.eventGroupNo != 0 && p.eventGroupNo == mw.eventGroupNo && p.charaId == uw.charaId);
			if (ev != null) {
				uw.storyId = ev.storyId;
				uw.state = u_Work.State.DuringEvent;
			} else {
				uw.state = u_Work.State.AllEnd;
				user.u_workArr.Remove(uw);
			}
			answer.u_work = uw;
			answer.u_workArr = user.u_workArr;
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			return answer;
		}

		HttpRecvData_work_Cancel work_Cancel(HttpSendData_work_Cancel request) {
			UserDataSet user = User(request);
			HttpRecvData_work_Cancel answer = new HttpRecvData_work_Cancel();
			u_Work uw = user.u_workArr.FirstOrDefault(p => p.id == request.u_workId);
			if (uw == null || uw.state != u_Work.State.Working || uw.endTime <= Now) return WorkUpdated(user, answer);
			m_Work mw = Mst<m_Work>().First(p => p.id == uw.workId);
			user.u_workArr.Remove(uw);
			// the jobs after it move up by the time it would still have taken
			ShiftWorks(user, uw.endTime, Math.Min(mw.term, uw.endTime - Now));
			answer.u_workId = uw.id;
			answer.u_workArr = user.u_workArr;
			return answer;
		}

		HttpRecvData_work_TimeShortening work_TimeShortening(HttpSendData_work_TimeShortening request) {
			UserDataSet user = User(request);
			HttpRecvData_work_TimeShortening answer = new HttpRecvData_work_TimeShortening();
			u_Work uw = Works(user).FirstOrDefault(p => p.state == u_Work.State.Working && p.endTime > Now
				&& p.endTime - Mst<m_Work>().First(m => m.id == p.workId).term <= Now);
			if (uw == null) return WorkUpdated(user, answer);
			// as the client counts them: one item for each prm12 seconds left (none set: one item ends the job)
			m_Item mi = Mst<m_Item>().First(p => p.id == request.itemId);
			int rest = uw.endTime - Now;
			int need = mi.prm12 > 0 ? (rest + mi.prm12 - 1) / mi.prm12 : 1;
			if (!Spend(user, PointItem, need, mi.id)) {
				answer.r = Refused;
				return answer;
			}
			ShiftWorks(user, uw.endTime - 1, rest + 1);
			answer.u_workArr = user.u_workArr;
			answer.u_itemArr = new List<u_Item> { Item(user, mi.id) };
			return answer;
		}

		HttpRecvData_work_UpScheduleLimit work_UpScheduleLimit(HttpSendData_work_UpScheduleLimit request) {
			UserDataSet user = User(request);
			return BuyLimit(user, new HttpRecvData_work_UpScheduleLimit(), ref user.u_user[0].scheduleLimit, General.freeScheduleLimit + General.PayScheduleLimit, General.scheduleLimitUpPrice);
		}

		HttpRecvData_work_StartMiniGame work_StartMiniGame(HttpSendData_work_StartMiniGame request) {
			UserDataSet user = User(request);
			HttpRecvData_work_StartMiniGame answer = new HttpRecvData_work_StartMiniGame();
			u_Work uw = user.u_workArr.FirstOrDefault(p => p.id == request.u_workId);
			if (uw == null || uw.state != u_Work.State.Working || uw.instructed) return WorkUpdated(user, answer);
			if (uw.endTime <= Now) {
				answer.r = HttpRecvDataBase.RCode.WorkAlreadyEnd;
				return answer;
			}
			uw.instructed = true;
			answer.u_workId = uw.id;
			answer.gameId = request.gameId;
			return answer;
		}

		// the result of the work's mini game (Btl2Main) sets the job's result and shortens it
		HttpRecvData_work_EndMiniGame work_EndMiniGame(HttpSendData_work_EndMiniGame request) {
			UserDataSet user = User(request);
			HttpRecvData_work_EndMiniGame answer = new HttpRecvData_work_EndMiniGame();
			u_Work uw = user.u_workArr.FirstOrDefault(p => p.id == request.u_workId);
			if (uw == null || !uw.instructed) {
				answer.r = Refused;
				return answer;
			}
			m_Work mw = Mst<m_Work>().First(p => p.id == uw.workId);
			uw.endState = request.result == HttpSendData_work_EndMiniGame.Result.Perfect ? 3 : request.result == HttpSendData_work_EndMiniGame.Result.Good ? 2 : 1;
			if (request.result != HttpSendData_work_EndMiniGame.Result.Failure) ShiftWorks(user, uw.endTime - 1, Math.Min(mw.miniGameTimeShortening, Math.Max(uw.endTime - Now, 0)));
			answer.u_workId = uw.id;
			answer.gameId = request.gameId;
			answer.result = request.result;
			answer.totalScore = request.totalScore;
			answer.maxSerifScore = request.maxSerifScore;
			answer.u_workArr = Works(user);
			return answer;
		}

		// ---- create_character: unlocking a character with the release items ----

		HttpRecvData_start_GetNewChara start_GetNewChara(HttpSendData_start_GetNewChara request) {
			UserDataSet user = User(request);
			HttpRecvData_start_GetNewChara answer = new HttpRecvData_start_GetNewChara();
			if (user.u_charaArr.Any(p => p.charaId == request.charaId) || !Mst<m_Chara>().Any(p => p.id == request.charaId) || !Spend(user, PointItem, 1, General.releaseKeyItemId)) {
				answer.r = Refused;
				return answer;
			}
			AddChara(user, request.charaId);
			if (request.change) user.u_user[0].charaId = request.charaId;
			answer.charaId = request.charaId;
			answer.change = request.change;
			answer.userDataSet = user;
			answer.u_itemArr = new List<u_Item> { Item(user, General.releaseKeyItemId) };
			return answer;
		}
	}
}
