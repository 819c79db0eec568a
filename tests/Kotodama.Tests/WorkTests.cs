/*
 * plays the work screen through one session. Two helpers open the first slot, one to take a job
 * from the first category and one to try to cancel it and read the system window. The eight-second
 * job is left to run out in real time before it is reported.
 */
using System.Threading;
using Xunit;

namespace Kotodama.Tests {

	public class WorkTests {
		// the first free slot, the first category, the job of that place in it
		static void TakeJob(PlayerSession player, int job) {
			player.Send("tap step1ScrollView/ScrollItem0");
			player.Send("frames 30");
			player.Send("tap step2ScrollView/ScrollItem0");
			player.Send("frames 60");
			player.Send("tap step3ScrollView/ScrollItem" + job);
			player.Send("frames 30");
			player.Send("tap WorkInfoReceiveButton");
			player.Send("frames 60");
		}

		/// <summary>
		/// returns the system window text, either the confirm question or the refusal
		/// </summary>
		static string CancelFirstJob(PlayerSession player) {
			player.Send("tap step1ScrollView/ScrollItem0");
			player.Send("frames 30");
			player.Send("tap MenuListCancel");
			player.Send("frames 30");
			return player.Send("show WorkMain/systemWindow/SystemLabel");
		}

		[Fact]
		public void AJobRunsInItsSlotIsCancelledOrReportedAfterItsTimeForItsPrizes() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap workButton");
				player.Send("frames 30");
				TakeJob(player, 1);
				Assert.Contains("ScrollItem0: 地元ラジオのゲスト出演 / 実行中", player.Send("show step1ScrollView"));

				// its mini game, a battle played alone to its end: back at work, the job ten minutes shorter
				player.Send("tap step1ScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap Menu2AuditionInfo");
				player.Send("frames 300");
				Assert.Equal("battle2", player.Send("scene"));
				// plays the battle until the scene is no longer battle2
				player.PlayBattle(() => player.Send("scene") != "battle2", 40);
				Assert.Equal("oshigoto", player.Send("scene"));
				// the remaining time must read 40 to 49 minutes after the mini game's cut
				Assert.Matches(@"ScrollItem0: 地元ラジオのゲスト出演 / 実行中 / 残り00:4\d:", player.Send("show step1ScrollView"));
				Assert.Equal("実行中のおしごとを中止しますか？", CancelFirstJob(player));
				// confirming empties the slot
				player.Send("tap WorkMain/systemWindow/SystemYes");
				player.Send("frames 60");
				Assert.DoesNotContain("地元ラジオ", player.Send("show step1ScrollView"));

				// the eight-second job: before its time a touch opens its menu, not its report
				TakeJob(player, 0);
				Assert.Equal("まもなく終わるおしごとは中止も時短もできません", CancelFirstJob(player));
				player.Send("tap WorkMain/systemWindow/SystemClose");
				Assert.Contains("ScrollItem0: 商店街でビラ配り / 実行中", player.Send("show step1ScrollView"));
				// no prize is shown before the report
				Assert.Equal("", player.Send("show rewardWindowCtrl2/rItem/rewardParamLabel"));

				// sleeps past the eight seconds; one frame then lets the list show the job as done
				Thread.Sleep(9000);
				player.Send("frames 1");
				Assert.Contains("ScrollItem0: 商店街でビラ配り / 完了", player.Send("show step1ScrollView"));
				player.Send("tap step1ScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap ReportWindowButton");
				player.Send("frames 30");
				// the report shows the 300 prize
				Assert.Equal("300", player.Send("show rewardWindowCtrl2/rItem/rewardParamLabel"));
			}
		}
	}
}
