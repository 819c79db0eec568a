/*
 * Checks registration through create_user. A new player reaches home and sees the chosen
 * production name in the help bar. A second session on the same data starts at the infomation
 * scene. An empty production name stops both the first and second step buttons.
 */
using Xunit;

namespace Kotodama.Tests {

	public class CreateUserTests {
		[Fact]
		public void ANewPlayerRegistersReachesHomeAndComesBackThereNextTime() {
			using (PlayerSession player = PlayerSession.AtHome("Hoshizora Pro")) {
				Assert.Equal("home", player.Send("scene"));
				Assert.Contains("Hoshizora Pro", player.Send("show helpBar"));

				using (PlayerSession again = new PlayerSession(player.dataDir)) {
					Assert.Equal("scene: infomation", again.Started);
					again.GoHome();
					Assert.Equal("home", again.Send("scene"));
				}
			}
		}

		[Fact]
		public void AnEmptyProductionNameIsRefusedOnTheFirstStep() {
			using (PlayerSession player = new PlayerSession()) {
				player.Send("input userNameInput Taro");
				player.Send("tap step1Btn");

				Assert.Equal("使えない名前です", player.Send("show officeNameError"));
				Assert.Equal("create_user", player.Send("scene"));
				player.Send("tap step2Btn");
				Assert.Equal("create_user", player.Send("scene"));
			}
		}
	}
}
