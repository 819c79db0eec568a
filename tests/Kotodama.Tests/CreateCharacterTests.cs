/*
 * Drives the create_character scene from the home menu. The release item unlocks character 2, its
 * release story plays on the way home, character 3 is then refused, and picking character 1
 * switches back to it. OpenCharacters and Pick wrap the taps that each visit repeats.
 */
using Xunit;

namespace Kotodama.Tests {

	public class CreateCharacterTests {
		static void OpenCharacters(PlayerSession player) {
			player.Send("tap otherButton");
			player.Send("tap createCharacterButton");
			player.Send("frames 60");
		}

		static void Pick(PlayerSession player, int chara) {
			// Builds the button name from the number, so Pick(player, 2) taps step1Ch02Btn.
			// step2Btn confirms the choice.
			player.Send("tap step1Ch0" + chara + "Btn");
			player.Send("frames 30");
			player.Send("tap step2Btn");
			player.Send("frames 30");
		}

		[Fact]
		public void TheReleaseItemUnlocksACharacterTheNextIsRefusedAndHomeShowsTheOneSwitchedTo() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				OpenCharacters(player);
				Assert.Equal("create_character", player.Send("scene"));
				Pick(player, 2);
				player.Send("tap releaseWindowOkBtn");
				player.Send("frames 90");

				// on the way home the character's release story plays; its end opens the next part
				Assert.Equal("はじめまして、なつひです。", player.Send("show talkLabel"));
				// Steps through the release story's controls. The wait after each tap lets the
				// next control appear before it is tapped.
				foreach (string tap in new[] { "btnSkip", "Select01/Window", "btnSkip", "btnText" }) {
					player.Send("tap " + tap);
					player.Send("frames 60");
				}
				Assert.Contains("第2話 約束が読めるようになりました", player.Send("show rScenario"));
				player.Send("tap closeItemButton");
				player.Send("frames 90");
				Assert.Equal("home", player.Send("scene"));
				Assert.Equal("なつひ", player.Send("show charaChangePopList"));

				OpenCharacters(player);
				Pick(player, 3);
				// After character 2's release, picking character 3 brings up the system window's
				// refusal message.
				Assert.Equal("解放の鍵が足りません", player.Send("show CreateCharacterMain/systemWindow/SystemLabel"));
				player.Send("tap CreateCharacterMain/systemWindow/SystemClose");
				player.Send("frames 30");
				player.Send("tap backBtn");
				player.Send("frames 30");
				// Picking character 1, which is already held, goes straight home and makes it the
				// shown character.
				Pick(player, 1);
				player.Send("frames 60");
				Assert.Equal("home", player.Send("scene"));
				Assert.Equal("すばる", player.Send("show charaChangePopList"));
			}
		}
	}
}
