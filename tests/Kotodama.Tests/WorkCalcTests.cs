using Xunit;

namespace Kotodama.Tests {

	[Collection("game in this process")]
	public class WorkCalcTests {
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

			Assert.Equal(WorkCalc.State.Wait, WorkCalc.GetState(Work(900), mw));
			Assert.Equal(WorkCalc.State.Now, WorkCalc.GetState(Work(300), mw));
			Assert.Equal(WorkCalc.State.End, WorkCalc.GetState(Work(-5), mw));
			Assert.Equal(WorkCalc.State.Story, WorkCalc.GetState(Work(-5, u_Work.State.DuringEvent), mw));
			Assert.Equal(WorkCalc.State.AllEnd, WorkCalc.GetState(Work(300, u_Work.State.AllEnd), mw));
			Assert.Equal(WorkCalc.State.None, WorkCalc.GetState(Work(300), null));
		}
	}
}
