/*
 * A Player-driven test spends a status point, then saves, loads and wears dress coordinates. It
 * adds and removes an ability, opens a coordinate slot for coins, and fails to open the next one.
 * Finally it drags a dress and presents onto the character and checks the relationship level and
 * the item counts in server.json. RoomAbilityTests runs in this process and checks which items
 * find an ability generation rate.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kotodama.Tests {

	public class RoomTests {
		[Fact]
		public void StatusPointsCoordinatesAndDressAbilitiesStayACoordinateSlotNeedsCoinsAndDragsDressAndGivePresents() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap roomButton");
				player.Send("frames 30");

				// a status point on the first type
				foreach (string tap in new[] { "pointBtn", "typeGaugeList1/plusButton", "okBtn", "systemWindowCtrl/SystemYes" }) player.Send("tap " + tap);
				Assert.Equal("21", player.Send("show paramLabelList1"));
				Assert.Equal("ステータスポイント4", player.Send("show pointLabel"));

				// coordinate 2 (the stage dress) saved as coordinate 3; leaving without saving keeps the old dress
				foreach (string tap in new[] { "costumeChangeBtn", "DressListBtn", "loadBtn", "BannerRightBtn", "saveBtn", "systemWindowCtrl/SystemYes",
					"dressSetWindowCtrl/closeButton", "NotSaveBtn", "systemWindowCtrl/SystemYes" }) player.Send("tap " + tap);
				// Leaving without saving keeps the old dress, whose bonus is +10.
				Assert.Equal("+10", player.Send("show addParamLabelList1"));
				// coordinate 3 loads back and is worn after leaving the room and coming back
				foreach (string tap in new[] { "costumeChangeBtn", "DressListBtn", "loadBtn", "dressSetWindowCtrl/closeButton", "SaveBtn", "homeButton" }) player.Send("tap " + tap);
				player.Send("frames 60");
				player.Send("tap roomButton");
				player.Send("frames 30");
				// Coordinate 3 is still worn after leaving and coming back, so the bonus is +25.
				Assert.Equal("+25", player.Send("show addParamLabelList1"));

				// an ability on the stage dress, then removed
				foreach (string tap in new[] { "costumeChangeBtn", "Step1ScrView/ScrollItem1", "Step2ScrView/ScrollItem3", "generateBtn", "sViewCtrl/ScrollItem0", "fixMakeButton" }) player.Send("tap " + tap);
				Assert.Contains("abilityYardList1: 喜+10", player.Send("show abilityIconYard"));
				player.Send("tap btnDel1");
				player.Send("tap deleteWindowOkBtn");
				Assert.DoesNotContain("喜+10", player.Send("show abilityIconYard"));

				// the 100 coins open coordinate 4; coordinate 5 asks for coins and stays locked
				foreach (string tap in new[] { "DressListBtn", "BannerRightBtn", "BannerRightBtn", "OpenLimitBtn", "playCheckOkBtn" }) player.Send("tap " + tap);
				// The 100 coins opened coordinate 4, so it now offers loadBtn.
				Assert.Contains("loadBtn", player.Send("show dressSetWindow"));
				player.Send("tap BannerRightBtn");
				player.Send("tap OpenLimitBtn");
				// Coordinate 5 costs more than the coins left, so the game offers to buy coins;
				// SystemNo keeps the slot locked.
				Assert.Equal("コインが足りません。購入しますか？", player.Send("show systemWindowCtrl/SystemLabel"));
				player.Send("tap systemWindowCtrl/SystemNo");
				Assert.DoesNotContain("loadBtn", player.Send("show dressSetWindow"));

				// the other dress dragged onto the character is worn; the bouquet and the cake dragged to her raise the relationship,
				// each level with its prize
				player.Send("tap dressSetWindowCtrl/closeButton");
				// A drag of 200 to the left puts the dress onto the character.
				player.Send("drag Step2ScrView/ScrollItem3 -200 0");
				player.Send("tap endBtn");
				player.Send("tap SaveBtn");
				Assert.Equal("+10", player.Send("show addParamLabelList1"));
				player.Send("tap presentBtn");
				foreach (string present in new[] { "ScrollItem0", "ScrollItem1" }) {
					player.Send("drag ScrView/" + present + " -200 0");
					player.Send("frames 60");
					// The first present gives a reward of 20 and the second 30.
					Assert.Equal(present == "ScrollItem0" ? "20" : "30", player.Send("show rItem/rewardParamLabel"));
					player.Send("tap closeItemButton");
				}
				Assert.Contains("ScrollItem0: 花束 / ×4\nScrollItem1: ケーキ / ×4", player.Send("show ScrView"));
				Assert.Equal("なかよしLv3", player.Send("show relashipGauge/relashipLabel"));
				JObject state = JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")));
				Assert.Equal(3, (int)state["users"]["1"]["u_charaArr"][0]["relashipLv"]);
				// The server's counts of the two present items match the four left in the list.
				Assert.Equal(new[] { 4, 4 }, state["users"]["1"]["u_itemArr"].Where(i => new[] { 150011, 150012 }.Contains((int)i["itemId"])).Select(i => (int)i["num"]));
			}
		}
	}

	[Collection("game in this process")]
	public class RoomAbilityTests {
		[Fact]
		public void OnlyAnAbilityKitOfAKnownRarityGivesAnAbilityRate() {
			GameData.Master(new m_AbilityGeneRate { rarity = 1, crystal = 10, rate1 = 100 });
			m_Item kit = new m_Item { kind1 = (int)m_Item.Kind.Ability, prm11 = 1 };

			// A kit of rarity 1 finds the rate row of rarity 1, with 10 crystals.
			Assert.Equal(10, AbilityEstimate.GetGenerateRate2Item(kit).crystal);
			kit.prm11 = 2;
			// There is no row for rarity 2, so the result is null.
			Assert.Null(AbilityEstimate.GetGenerateRate2Item(kit));
			// An item that is not an ability kit gets null even with a rarity that has a row.
			Assert.Null(AbilityEstimate.GetGenerateRate2Item(new m_Item { kind1 = (int)m_Item.Kind.CharaType, prm11 = 1 }));
		}
	}
}
