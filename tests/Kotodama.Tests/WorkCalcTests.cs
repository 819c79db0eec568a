/*
 * checks WorkCalc and AuditionCalc directly, without a UI. Jobs are built with end times relative
 * to KotodamaDataManager.nowTime, and master and user data go in through GameData, so these tests
 * share the in-process game collection.
 */
using System.Collections.Generic;
using Brinotor;
using Xunit;

namespace Kotodama.Tests {

	[Collection("game in this process")]
	public class WorkCalcTests {
		/// <summary>
		/// endTime is nowTime plus endFromNow, so a negative value gives a job already past its end
		/// </summary>
		static u_Work Work(int endFromNow, u_Work.State state = u_Work.State.Working) {
			u_Work uw = new u_Work();
			uw.endTime = KotodamaDataManager.nowTime + endFromNow;
			uw.state = state;
			return uw;
		}

		[Fact]
		public void StateFollowsTheJobsTimeAndTheServersState() {
			m_Work mw = new m_Work();
			mw.term = 600;

			// with a term of 600, an end 900 ahead is Wait, one 300 ahead is Now, and one 5 past
			// is End
			Assert.Equal(WorkCalc.State.Wait, WorkCalc.GetState(Work(900), mw));
			Assert.Equal(WorkCalc.State.Now, WorkCalc.GetState(Work(300), mw));
			Assert.Equal(WorkCalc.State.End, WorkCalc.GetState(Work(-5), mw));
			// the server state wins over time: DuringEvent turns a finished job into Story, and
			// AllEnd applies even with time left; a null master gives None
			Assert.Equal(WorkCalc.State.Story, WorkCalc.GetState(Work(-5, u_Work.State.DuringEvent), mw));
			Assert.Equal(WorkCalc.State.AllEnd, WorkCalc.GetState(Work(300, u_Work.State.AllEnd), mw));
			Assert.Equal(WorkCalc.State.None, WorkCalc.GetState(Work(300), null));
		}

		[Fact]
		public void TheLastTenSecondsCannotBeCancelledAndTimeItemsCoverTheTimeLeft() {
			GameData.Master(new m_Work { id = 1, term = 3600 });
			// the time item cuts 600 per use
			GameData.Master(new m_Item { id = 103, kind1 = (int)m_Item.Kind.TimeShort, prm12 = 600 });
			u_Work running = Work(1000);
			running.workId = 1;
			running.charaId = 1;
			GameData.User(u => u.u_workArr.Add(running));

			// the counts match the time left rounded up by 600: 1000 left needs 2 items, 5 left
			// needs 1, and past the end needs 0; only the 5-second case refuses cancelling
			Assert.False(WorkCalc.IsNotCancel(running));
			Assert.Equal(2, WorkCalc.NowWorkingSkipItemNum());
			running.endTime = KotodamaDataManager.nowTime + 5;
			Assert.True(WorkCalc.IsNotCancel(running));
			Assert.Equal(1, WorkCalc.NowWorkingSkipItemNum());
			running.endTime = KotodamaDataManager.nowTime - 5;
			Assert.False(WorkCalc.IsNotCancel(running));
			Assert.Equal(0, WorkCalc.NowWorkingSkipItemNum());
		}

		[Fact]
		public void AMiniGamesDamageChallengeIsClearedWhileTheLifeDamageStaysWithinItsLimit() {
			// challenge kind 6 with a limit of 100: a life damage of 80 is Perfect, and 120 is
			// Failure
			m_Audition ma = new m_Audition { challAKind = 6, challAPrm2 = 100 };

			Assert.Equal(HttpSendData_work_EndMiniGame.Result.Perfect, AuditionCalc.QuestClearCheck(ma, new List<Card>(), 0, 0, 5000, 80));
			Assert.Equal(HttpSendData_work_EndMiniGame.Result.Failure, AuditionCalc.QuestClearCheck(ma, new List<Card>(), 0, 0, 50, 120));
		}
	}
}
