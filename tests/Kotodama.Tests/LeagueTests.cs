/*
 * A Player-driven test walks the league screens: the class label, the enemy list, the ranking, a
 * deck saved to the server's state, and a battle played to its result. It then gives up a second
 * battle and checks for exceptions. The server's state is read straight from server.json in the
 * session's dataDir to check what was saved. LeagueRuleTests runs in this process: it checks how
 * the PvP BP comes back with pvpBpMaxTime, and which flags a label's kind sets.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kotodama.Tests {

	public class LeagueTests {
		[Fact]
		public void TheLeagueShowsClassEnemiesAndRankingKeepsTheDeckAndStartsABattle() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap leagueButton");
				Assert.Contains("classLabel: サテライトクラス", player.Send("show LeagueMain"));

				player.Send("tap battleButton");
				string enemies = player.Send("show listScrollView");
				// Only the enemy rows start with ScrollItem and carry the class name; four such
				// rows are expected.
				Assert.Equal(4, enemies.Split('\n').Count(l => l.StartsWith("ScrollItem") && l.Contains("サテライトクラス")));

				player.Send("tap backButton");
				player.Send("tap productionRankingButton");
				string[] ranking = player.Send("show rankingScrollView").Split('\n').Where(l => l.Contains("pt")).ToArray();
				// The rank is the second field of each row split on " / "; five rows from 1位 to 5位
				// are expected.
				Assert.Equal(new[] { "1位", "2位", "3位", "4位", "5位" }, ranking.Select(l => l.Split(" / ")[1]));
				Assert.EndsWith("0pt", ranking[4]);

				// the league deck: deck 8 is saved on the server
				player.Send("tap backButton");
				player.Send("tap deckSelectButton");
				// Seven taps to the right go from the first deck to deck 8, which the label then
				// confirms.
				for (int i = 0; i < 7; i++) player.Send("tap deckSelectBanner/BannerRightBtn");
				Assert.Equal("デッキ8", player.Send("show deckLabel"));
				player.Send("tap leagueSettingBtn");
				JObject state = JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")));
				// The server keeps users by id as a string; the first user registered is "1".
				Assert.Equal(8, (int)state["users"]["1"]["u_charaArr"][0]["defDeckNo"]);

				// a battle played to its end: the result, then the league with the win or loss counted
				player.Send("tap backButton");
				player.Send("tap battleButton");
				player.Send("tap listScrollView/ScrollItem1");
				player.Send("tap step4StartButton");
				player.Send("frames 300");
				Assert.Equal("battle2", player.Send("scene"));
				// While the result panel is hidden, the Player answers "no active"; PlayBattle
				// plays cards or ends turns until the panel shows.
				player.PlayBattle(() => !player.Send("show resultLeague").StartsWith("no active"));
				player.Send("frames 200");
				Assert.Matches(@"totalPointLabel: \d+", player.Send("show resultLeague"));
				player.Send("tap resultLeague/endButton");
				player.Send("frames 100");
				Assert.Equal("league", player.Send("scene"));
				JToken league = JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")))["users"]["1"]["u_leagueArr"][0];
				// Exactly one battle is counted, either as a win or as a loss.
				Assert.Equal(1, (int)league["winNumTotal"] + (int)league["loseNumTotal"]);
				// Each win gives 100 points and a loss none. For example, 1 win and 0 losses gives
				// a pointTotal of 100.
				Assert.Equal((int)league["winNumTotal"] * 100, (int)league["pointTotal"]);
				Assert.Contains("seiyuPtLabel: " + league["winNumTotal"] + "勝", player.Send("show LeagueMain"));

				// a second battle given up: league_BattleCancel brings the league back
				player.Send("tap battleButton");
				player.Send("tap listScrollView/ScrollItem0");
				player.Send("tap step4StartButton");
				player.Send("frames 300");
				player.Send("tap optionBtn");
				player.Send("tap giveupBtn");
				// Giving up returns to the league scene at once, with no frames in between.
				Assert.Equal("league", player.Send("scene"));
				Assert.DoesNotContain("Exception", player.Errors);
			}
		}
	}

	[Collection("game in this process")]
	public class LeagueRuleTests {
		[Fact]
		public void ALeagueBattleTakesAPvpBpThatComesBackWithTime() {
			// The BP maximum is 5, and each point takes 600 seconds to come back.
			GameData.Master(new m_GeneralSetting { pvpBpMax = 5, pvpBpRecoverTime = 600 });
			m_Audition league = new m_Audition { pointKind = (int)KotodamaIconKind.IconKind.PvpBp, pointVol = 1 };
			int now = KotodamaDataManager.nowTime;
			// A max time already past means the BP is full, so IconNum gives 5.
			u_Chara chara = new u_Chara { charaId = 1, pvpBpMaxTime = now - 1 };
			GameData.User(u => u.u_charaArr.Add(chara));

			Assert.Equal(5, KotodamaIconKind.IconNum(league.pointKind));
			// Five periods still to go leave 5 - 5 = 0 BP, which is too little for a cost of 1. At
			// four periods, 5 - 4 = 1 BP is enough.
			chara.pvpBpMaxTime = now + 5 * 600;
			Assert.False(KotodamaIconKind.CheckIconItem(league.pointKind, 0, league.pointVol));
			chara.pvpBpMaxTime = now + 4 * 600;
			Assert.True(KotodamaIconKind.CheckIconItem(league.pointKind, 0, league.pointVol));
		}

		[Fact]
		public void ALabelsKindSaysWhatARowShows() {
			// The two kinds differ only in their last digits, which switch between class with
			// win/loss and score without class.
			leagueRankingLabel classRow = new leagueRankingLabel { kind = 101100 };
			Assert.True(classRow.IsKindRanking && classRow.IsShowRanking && classRow.IsShowClass && classRow.IsValueWinLose);
			leagueRankingLabel scoreRow = new leagueRankingLabel { kind = 101001 };
			Assert.True(scoreRow.IsKindRanking && scoreRow.IsValueScore && !scoreRow.IsShowClass);
			leaguePrizeLabel prize = new leaguePrizeLabel { kind = (int)leagueLabelComponent.labelKind.PrizeFixRanking };
			Assert.True(prize.IsKindPrize && !prize.IsKindRanking);
		}
	}
}
