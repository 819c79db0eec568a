using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Kotodama.Tests {

	public class SerialTests {
		[Fact]
		public void ASerialCodeGivesItsPrizeOnceAndWrongOrUsedCodesGetTheirMessages() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap otherButton");
				player.Send("tap serialButton");
				player.Send("frames 90");

				player.Send("input serialcodeInput KOTODAMA2015");
				player.Send("tap selectButton");
				Assert.StartsWith("シリアルコードを受け付けました", player.Send("show SerialMain/systemWindow/SystemLabel"));
				GameServer.State state = JsonConvert.DeserializeObject<GameServer.State>(File.ReadAllText(Path.Combine(player.dataDir, "server.json")));
				u_Prize prize = state.prizes.Values.Single().Last();
				Assert.Equal(new[] { (int)u_Prize.Cate.Present, 3, 100 }, new[] { prize.cate, prize.kind, prize.prm2 });

				player.Send("tap SerialMain/systemWindow/SystemClose");
				player.Send("input serialcodeInput KOTODAMA2015");
				player.Send("tap selectButton");
				Assert.Equal("このシリアルコードは使用できません", player.Send("show SerialMain/systemWindow/SystemLabel"));

				player.Send("tap SerialMain/systemWindow/SystemClose");
				player.Send("input serialcodeInput KOTODAMA2016");
				player.Send("tap selectButton");
				Assert.Equal("シリアルコードの形式が異なります", player.Send("show SerialMain/systemWindow/SystemLabel"));
			}
		}

		[Fact]
		public void TheTransferPasswordIssuedOnOnePhoneRestoresTheAccountOnAnother() {
			string serverState;
			using (PlayerSession phone1 = PlayerSession.AtHome("Utakata Pro")) {
				phone1.Send("tap otherButton");
				phone1.Send("tap codeIssueButton");
				phone1.Send("frames 90");
				phone1.Send("input passwardInput kotoba77");
				phone1.Send("input rePasswardInput kotoba77");
				phone1.Send("tap SelectButton");
				Assert.Equal("kotoba77", phone1.Send("show passConfirmText"));
				serverState = Path.Combine(phone1.dataDir, "server.json");
			}

			using (PlayerSession phone2 = new PlayerSession(null, serverState)) {
				phone2.Send("tap step1ShiftBtn");
				Assert.Equal("事務所名かパスワードが違います", Restore(phone2, "kotoba78"));
				phone2.Send("tap SystemClose");

				Assert.Equal("データを引き継ぎました", Restore(phone2, "kotoba77"));
				phone2.Send("tap SystemClose");
				phone2.Send("frames 100");
				phone2.Send("tap endBtn");
				phone2.Send("frames 60");
				if (phone2.Send("scene") == "infomation") phone2.Send("tap homeButton");
				phone2.Send("frames 60");
				Assert.Equal("home", phone2.Send("scene"));
				Assert.Contains("Utakata Pro", phone2.Send("show helpBar"));
			}

			// the password has restored once: a third phone is refused
			using (PlayerSession phone3 = new PlayerSession(null, serverState)) {
				phone3.Send("tap step1ShiftBtn");
				Assert.Equal("事務所名かパスワードが違います", Restore(phone3, "kotoba77"));
			}
		}

		static string Restore(PlayerSession phone, string pw) {
			phone.Send("input shiftOfficeInput Utakata Pro");
			phone.Send("input shiftPassInput " + pw);
			phone.Send("tap shiftOkBtn");
			return phone.Send("show systemWindow/SystemLabel");
		}
	}
}
