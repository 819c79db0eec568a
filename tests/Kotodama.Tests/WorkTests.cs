using Xunit;

namespace Kotodama.Tests {

	public class WorkTests {
		// the first free slot, the first category, the one-hour job (the second of the category)
		static void TakeTheRadioJob(PlayerSession player) {
			player.Send("tap step1ScrollView/ScrollItem0");
			player.Send("frames 30");
			player.Send("tap step2ScrollView/ScrollItem0");
			player.Send("frames 60");
			player.Send("tap step3ScrollView/ScrollItem1");
			player.Send("frames 30");
			player.Send("tap WorkInfoReceiveButton");
			player.Send("frames 60");
		}

		[Fact]
		public void AJobRunsInItsSlotIsCancelledOrEndedWithATimeItemAndReportedForItsPrizes() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap workButton");
				player.Send("frames 30");
				TakeTheRadioJob(player);
				Assert.Contains("ScrollItem0: 地元ラジオのゲスト出演 / 実行中", player.Send("show step1ScrollView"));

				player.Send("tap step1ScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap MenuListCancel");
				player.Send("frames 30");
				player.Send("tap WorkMain/systemWindow/SystemYes");
				player.Send("frames 60");
				Assert.DoesNotContain("地元ラジオ", player.Send("show step1ScrollView"));

				// before its time a touch opens the running job's menu, not its report
				TakeTheRadioJob(player);
				player.Send("tap step1ScrollView/ScrollItem0");
				player.Send("frames 30");
				Assert.Contains("ScrollItem0: 地元ラジオのゲスト出演 / 実行中", player.Send("show step1ScrollView"));
				Assert.Equal("", player.Send("show rewardWindowCtrl2/rItem/rewardParamLabel"));

				player.Send("tap MenuListPayment");
				player.Send("frames 30");
				player.Send("tap itemCheckWindow/okBtn");
				player.Send("frames 30");
				Assert.Equal("おしごとが終わりました", player.Send("show WorkMain/systemWindow/SystemLabel"));
				player.Send("tap WorkMain/systemWindow/SystemClose");
				player.Send("frames 30");
				Assert.Contains("ScrollItem0: 地元ラジオのゲスト出演 / 完了", player.Send("show step1ScrollView"));

				player.Send("tap step1ScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap ReportWindowButton");
				player.Send("frames 30");
				Assert.Equal("1000", player.Send("show rewardWindowCtrl2/rItem/rewardParamLabel"));
			}
		}
	}
}
