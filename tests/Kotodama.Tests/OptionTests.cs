/*
 * A Player-driven test sets the BGM volume and the text speed on the option screen. It then starts
 * a second Player on the same dataDir to check that both values survive a restart, and resets them
 * to the default of 0.8 after a confirmation.
 */
using Xunit;

namespace Kotodama.Tests {

	public class OptionTests {
		/// <summary>
		/// Opens the option screen from home and asserts that the scene changed.
		/// </summary>
		static void OpenOptions(PlayerSession player) {
			player.Send("tap otherButton");
			player.Send("tap optionButton");
			player.Send("frames 60");
			Assert.Equal("option", player.Send("scene"));
		}

		[Fact]
		public void VolumesAndTextSpeedAreUsedKeptAfterARestartAndSetBackToTheDefaults() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				// SourceBGM shows the volume actually playing; 0.8 is the default before any
				// change.
				Assert.Equal("0.8", player.Send("show SourceBGM"));
				OpenOptions(player);
				player.Send("select bgmSlider 0.3");
				player.Send("tap bgmSliderButton");
				// The slider's value is in effect as soon as bgmSliderButton is tapped.
				Assert.Equal("0.3", player.Send("show SourceBGM"));
				player.Send("tap slowButton");
				Assert.Equal("OnObj", player.Send("show slowButton"));
				player.Send("tap backButton");
				player.Send("frames 60");
				Assert.Equal("home", player.Send("scene"));
				Assert.Equal("0.3", player.Send("show SourceBGM"));

				// A new process on the same dataDir keeps only what the first session saved to its
				// files. The first Player is still open at this point.
				using (PlayerSession again = new PlayerSession(player.dataDir)) {
					again.GoHome();
					Assert.Equal("0.3", again.Send("show SourceBGM"));
					OpenOptions(again);
					Assert.Equal("0.3", again.Send("show bgmSlider"));
					Assert.Equal("OnObj", again.Send("show slowButton"));
					Assert.Equal("OffObj", again.Send("show normalButton"));

					again.Send("tap defaultButton");
					// The reset asks for a confirmation, and SystemYes applies it.
					again.Send("tap ststemWindowCtrl/SystemYes");
					Assert.Equal("0.8", again.Send("show bgmSlider"));
					again.Send("tap backButton");
					again.Send("frames 60");
					Assert.Equal("0.8", again.Send("show SourceBGM"));
				}
			}
		}
	}
}
