/*
 * Player-driven tests use a serial code and issue a transfer password. A second Player started
 * with the first one's server.json stands for another user or another phone on the same server. A
 * code is accepted once per user and campaign. A wrong code gets a format message. A password
 * restores the account once and is refused after that.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

namespace Kotodama.Tests {

	public class SerialTests {
		static void OpenSerial(PlayerSession player) {
			player.Send("tap otherButton");
			player.Send("tap serialButton");
			player.Send("frames 90");
		}

		// types a code and returns the message it gets; closes the message
		static string UseCode(PlayerSession player, string code) {
			player.Send("input serialcodeInput " + code);
			player.Send("tap selectButton");
			string message = player.Send("show SerialMain/systemWindow/SystemLabel");
			player.Send("tap SerialMain/systemWindow/SystemClose");
			return message;
		}

		[Fact]
		public void ASerialCodeGivesItsPrizeOnceAndWrongOrUsedCodesGetTheirMessages() {
			// The server's state path is kept so the next session can run against the same server.
			string serverState;
			using (PlayerSession player = PlayerSession.AtHome()) {
				OpenSerial(player);
				Assert.StartsWith("シリアルコードを受け付けました", UseCode(player, "KOTODAMA2015"));
				serverState = Path.Combine(player.dataDir, "server.json");
				GameServer.State state = JsonConvert.DeserializeObject<GameServer.State>(File.ReadAllText(serverState));
				u_Prize prize = state.prizes.Values.Single().Last();
				// The code adds a Present with kind 3 and a prm2 of 100 as the user's last prize.
				Assert.Equal(new[] { (int)u_Prize.Cate.Present, 3, 100 }, new[] { prize.cate, prize.kind, prize.prm2 });

				Assert.Equal("同じキャンペーンのシリアルコードは使用できません", UseCode(player, "KOTODAMA2015"));
				// A code that doesn't match the expected form is refused with a format message.
				Assert.Equal("シリアルコードの形式が異なります", UseCode(player, "KOTODAMA2016"));
			}

			// another user of the same server uses the code once too
			using (PlayerSession other = new PlayerSession(null, serverState)) {
				other.Register("Hana", "Hana Pro", 1);
				OpenSerial(other);
				Assert.StartsWith("シリアルコードを受け付けました", UseCode(other, "KOTODAMA2015"));
				Assert.Equal("同じキャンペーンのシリアルコードは使用できません", UseCode(other, "KOTODAMA2015"));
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
				// The confirmation screen shows the password that was typed.
				Assert.Equal("kotoba77", phone1.Send("show passConfirmText"));
				serverState = Path.Combine(phone1.dataDir, "server.json");
			}

			using (PlayerSession phone2 = new PlayerSession(null, serverState)) {
				// The transfer is opened from the first create_user step instead of registering.
				phone2.Send("tap step1ShiftBtn");
				Assert.Equal("事務所名かパスワードが違います", Restore(phone2, "kotoba78"));
				phone2.Send("tap SystemClose");

				Assert.Equal("データを引き継ぎました", Restore(phone2, "kotoba77"));
				phone2.Send("tap SystemClose");
				phone2.Send("frames 100");
				phone2.Send("tap endBtn");
				phone2.Send("frames 60");
				// The news may or may not appear after the restore, so it is closed only if shown.
				if (phone2.Send("scene") == "infomation") phone2.Send("tap homeButton");
				phone2.Send("frames 60");
				Assert.Equal("home", phone2.Send("scene"));
				// The production name of the first phone shows that its account was restored.
				Assert.Contains("Utakata Pro", phone2.Send("show helpBar"));
			}

			// the password has restored once: a third phone is refused
			using (PlayerSession phone3 = new PlayerSession(null, serverState)) {
				phone3.Send("tap step1ShiftBtn");
				Assert.Equal("事務所名かパスワードが違います", Restore(phone3, "kotoba77"));
			}
		}

		/// <summary>
		/// Types the office name and a password into the transfer form and returns the message
		/// shown.
		/// </summary>
		static string Restore(PlayerSession phone, string pw) {
			phone.Send("input shiftOfficeInput Utakata Pro");
			phone.Send("input shiftPassInput " + pw);
			phone.Send("tap shiftOkBtn");
			return phone.Send("show systemWindow/SystemLabel");
		}
	}
}
