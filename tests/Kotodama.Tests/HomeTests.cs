/*
 * Checks the home scene end to end and its banner rules directly. A new player sees the login
 * bonus and then visits each scene from the menu and comes back. The test then edits the saved
 * server.json to give the player a second character, and a new session switches to it.
 * HomeCalcTests caches stories for the user and checks which banners show and which banner story
 * plays.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kotodama.Tests {

	public class HomeTests {
		// the menu's buttons (after "otherButton" for the other menu), the scene each loads and its button back home
		static readonly string[][] menu = {
			new[] { "storyButton", "story", "homeButton" }, new[] { "auditionButton", "audition", "homeButton" },
			new[] { "leagueButton", "league", "homeButton" }, new[] { "roomButton", "room", "homeButton" },
			new[] { "cardButton", "card_general", "homeButton" }, new[] { "gachaButton", "gacha", "homeButton" },
			new[] { "reportButton", "report", "homeButton" }, new[] { "otherButton itemListButton", "item_list", "homeButton" },
			new[] { "otherButton codeIssueButton", "code_issue", "homeButton" }, new[] { "otherButton serialButton", "serial", "backButton" },
			new[] { "otherButton managerButton", "manager", "homeButton" }, new[] { "otherButton createCharacterButton", "create_character", "backBtn" },
			new[] { "otherButton optionButton", "option", "backButton" }, new[] { "workButton", "oshigoto", "homeButton" },
			new[] { "shopButton", "shop", "homeButton" }, new[] { "friendButton", "friend", "homeButton" },
			new[] { "koettaButton", "koetta", "homeBtn" }, new[] { "Banner0", "shop", "homeButton" },
		};

		[Fact]
		public void TheFirstVisitShowsTheLoginBonusTheMenuLeadsToEachSceneAndBackAndTheCharacterChanges() {
			string dataDir;
			using (PlayerSession player = new PlayerSession()) {
				dataDir = player.dataDir;
				// Registers Taro with character 1. A first visit lands on loginbonus, whose prize
				// yard is read for today.
				player.CreateUser("Taro", "Kotodama Pro", 1);
				Assert.Equal("loginbonus", player.Send("scene"));
				Assert.Contains("かたみ / 500", player.Send("show prizeItemYardToday"));
				player.GoHome();
				Assert.Equal("home", player.Send("scene"));

				foreach (string[] way in menu) {
					// An entry may hold two button names separated by a space, and they are tapped
					// in turn. Each scene is left by its own back button.
					foreach (string button in way[0].Split(' ')) player.Send("tap " + button);
					player.Send("frames 90");
					Assert.Equal(way[1], player.Send("scene"));
					player.Send("tap " + way[2]);
					player.Send("frames 60");
					Assert.Equal("home", player.Send("scene"));
					player.Send("frames 60");
				}
			}

			// a second character, as create_character unlocks it
			string file = Path.Combine(dataDir, "server.json");
			JObject state = JObject.Parse(File.ReadAllText(file));
			// Edits the first user in the saved state.
			JObject user = (JObject)((JObject)state["users"]).Properties().First().Value;
			foreach (string table in new[] { "u_charaArr", "u_coordiArr", "u_deckArr" }) {
				JArray rows = (JArray)user[table];
				// ToList copies the matches first, because the loop adds rows to the same array it
				// is reading.
				foreach (JToken row in rows.Where(r => (int)r["charaId"] == 1).ToList()) {
					JToken copy = row.DeepClone();
					copy["charaId"] = 2;
					rows.Add(copy);
				}
			}
			// and its release story read
			((JArray)user["u_storyArr"]).Add(new JObject { ["charaId"] = 2, ["storyId"] = 201, ["showableTime"] = 1, ["readableTime"] = 1, ["clearedTime"] = 1 });
			// The file is written before the next session opens, so that session loads the second
			// character.
			File.WriteAllText(file, state.ToString());

			using (PlayerSession again = new PlayerSession(dataDir)) {
				again.GoHome();
				// The first character is shown at first. After selecting the second and going to
				// report and back, the second one is still shown.
				Assert.Equal("すばる", again.Send("show charaChangePopList"));
				again.Send("select charaChangePopList なつひ");
				again.Send("frames 90");
				again.Send("tap reportButton");
				again.Send("frames 60");
				again.Send("tap homeButton");
				again.Send("frames 60");
				Assert.Equal("home", again.Send("scene"));
				Assert.Equal("なつひ", again.Send("show charaChangePopList"));
			}
		}
	}

	[Collection("game in this process")]
	public class HomeCalcTests {
		[Fact]
		public void BannersShowInTheirTimeAndTheFirstBannerStoryNotYetOwnedIsPlayed() {
			// Banner 1's window contains now, banner 2's window starts after now, and banner 3
			// sets no times.
			int now = KotodamaDataManager.nowTime;
			GameData.Master(
				new m_InfoListSetting { id = 1, bannerFromTime = now - 60, bannerToTime = now + 60, storyId = 101 },
				new m_InfoListSetting { id = 2, bannerFromTime = now + 60, bannerToTime = now + 120, storyId = 102 },
				new m_InfoListSetting { id = 3, storyId = 103 });

			GameData.User(u => u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 101 }));
			// Banner 2 is left out because its time has not come. Banner 3, with no times, is
			// listed.
			Assert.Equal(new[] { 1, 3 }, HomeCalc.BannerList.Select(p => p.id));
			// Story 101 is already owned, so the first listed banner story not yet owned is 103.
			Assert.Equal(103, HomeCalc.BannerStoryId);

			GameData.User(u => {
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 101 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 103 });
			});
			// Once both listed stories are owned, no banner story remains and the id is 0.
			Assert.Equal(0, HomeCalc.BannerStoryId);
		}
	}
}
