/*
 * Player-driven tests buy with crystals, hit the coin purchase that billing never pays, and draw
 * from the box. They also check that an item too dear for the coins, left unbought, doesn't send
 * the next purchase to the coin screen. ShopRuleTests runs in this process: it checks sold-out
 * state from per-term buy counts and purchase times, and a dress price that rises with the level
 * the user has of it.
 */
using System.Collections.Generic;
using Xunit;

namespace Kotodama.Tests {

	public class ShopTests {
		[Fact]
		public void ThePlayerBuysWithCrystalsDrawsFromTheBoxAndTheCoinPurchaseStaysUnpaid() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap shopButton");
				player.Send("frames 120");

				// わだま: the lineup, a purchase, and an item the crystals do not reach
				player.Send("tap shopTopList/ScrollItem1");
				player.Send("frames 60");
				Assert.Contains("おしごと時短チケット×1 / 所持数 0 / 価格 30", player.Send("show shopListView"));
				Assert.Equal("わだま 100", player.Send("show resourceText"));
				player.Send("tap shopListView/ScrollItem0");
				player.Send("tap checkButton");
				// The ticket costs 30, so 100 crystals become 70.
				Assert.Equal("わだま 70", player.Send("show resourceText"));
				Assert.Contains("おしごと時短チケット×1 / 所持数 1 / 価格 30", player.Send("show shopListView"));
				player.Send("frames 60");
				player.Send("tap shopListView/ScrollItem1");
				// The second item costs more than the 70 left, so the shop shows that there are
				// not enough.
				Assert.Equal("わだまが足りません", player.Send("show infoText"));

				// まごころ: too few coins lead to the coin purchase, which billing never pays
				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap shopTopList/ScrollItem0");
				player.Send("frames 60");
				Assert.Contains("かなでドリンク大×3 / 所持数 0 / 価格 300", player.Send("show shopListView"));
				player.Send("tap shopListView/ScrollItem1");
				player.Send("frames 30");
				// The item costs 300 against 100 coins, so the check button leads to the coin
				// products.
				player.Send("tap checkButton");
				Assert.Contains("×100　￥120", player.Send("show productListView"));
				player.Send("tap productListView/ScrollItem0");
				Assert.Equal("購入に失敗しました", player.Send("show chargeWinCtrl/systemWindow/SystemLabel"));
				// The purchase fails, so the coins stay at 100.
				Assert.Equal("まごころ 100", player.Send("show resourceText"));

				// the box: one draw gives one of its prizes for 100 かたみ
				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap shopTopList/ScrollItem2");
				player.Send("frames 60");
				Assert.Contains("残り 6/6", player.Send("show shopBoxList"));
				player.Send("tap shopBoxList/itemBtn");
				player.Send("tap boxCheckWindow/okBtn");
				Assert.Contains("残り 5/6", player.Send("show shopBoxList"));
				// One draw costs 100 かたみ, so 1000 become 900 and the box goes from 6 to 5 prizes.
				Assert.Equal("900", player.Send("show boxResourceText"));
				Assert.Contains(player.Send("show rewardCtrl2/rItem/rewardTypeLabel"), new[] { "かなでドリンク", "おしごと時短チケット", "わだま" });
			}
		}

		[Fact]
		public void AnItemTheCoinsDoNotReachLeftUnboughtDoesNotSendTheNextOneToTheCoinPurchase() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap shopButton");
				player.Send("frames 120");
				player.Send("tap shopTopList/ScrollItem0");
				player.Send("frames 60");
				player.Send("tap shopListView/ScrollItem1");
				player.Send("frames 30");
				player.Send("tap shopListView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap checkButton");
				// After the too-dear item is left, the first item is bought directly: 100 - 50
				// leaves 50 coins, and no coin screen appears.
				Assert.Equal("まごころ 50", player.Send("show resourceText"));
			}
		}
	}

	[Collection("game in this process")]
	public class ShopRuleTests {
		/// <summary>
		/// A maximum of 0 for a term means no limit, as the checks below show.
		/// </summary>
		static m_ShopLineup Lineup(int maxInDay, int maxInMonth, int maxInLifetime) {
			m_ShopLineup ml = new m_ShopLineup();
			ml.id = 1;
			ml.maxInDay = maxInDay;
			ml.maxInMonth = maxInMonth;
			ml.maxInLifetime = maxInLifetime;
			return ml;
		}

		/// <summary>
		/// Records a buy count for one term of lineup 1, together with the time of its last
		/// purchase.
		/// </summary>
		static void Bought(int term, int num, int latestTime) {
			GameData.User(u => {
				u.u_shopBuyNumArr.Add(new u_ShopBuyNum { shopLineupId = 1, term = term, num = num });
				u.u_shopArr.Add(new u_Shop { shopLineupId = 1, latestTime = latestTime });
			});
		}

		[Fact]
		public void ALineupIsSoldOutWhenItsTermsCountIsUsedUp() {
			int now = KotodamaDataManager.nowTime;
			Bought((int)u_ShopBuyNum.Term.Lifetime, 2, now - 400 * 24 * 3600);
			// A lifetime count holds however long ago the purchase was: 2 bought against a max of
			// 2 is sold out.
			Assert.True(ShopProgress.IsSoldOut(Lineup(0, 0, 2)));
			Assert.False(ShopProgress.IsSoldOut(Lineup(0, 0, 3)));
			Assert.False(ShopProgress.IsSoldOut(Lineup(0, 0, 0)));

			// a month's and a day's count hold only while the last purchase is in the same month or day
			Bought((int)u_ShopBuyNum.Term.Month, 1, now);
			Assert.True(ShopProgress.IsSoldOut(Lineup(0, 1, 0)));
			Bought((int)u_ShopBuyNum.Term.Month, 1, now - 40 * 24 * 3600);
			// A purchase 40 days ago is in another month, so the month's count no longer applies.
			Assert.False(ShopProgress.IsSoldOut(Lineup(0, 1, 0)));
			Bought((int)u_ShopBuyNum.Term.Day, 3, now);
			Assert.True(ShopProgress.IsSoldOut(Lineup(3, 0, 0)));
			Bought((int)u_ShopBuyNum.Term.Day, 3, now - 2 * 24 * 3600);
			// A purchase two days ago is on another day, so the day's count is reset.
			Assert.False(ShopProgress.IsSoldOut(Lineup(3, 0, 0)));
		}

		[Fact]
		public void ADressesPriceRisesWithTheLevelTheUserHasOfIt() {
			GameData.Master(new m_PrizeSet { no = 10, prizeId = 10 });
			// Prize set 10 gives prize 10, whose prm1 of 500 is the dress that the user's level is
			// looked up for.
			GameData.Master(new m_Prize { id = 10, kind = 6, prm1 = 500, prm2 = 1 });
			GameData.Master(new m_ShopPriceReviDress { no = 1, lv = 1, addVol = 10 }, new m_ShopPriceReviDress { no = 1, lv = 3, addVol = 50 });
			m_ShopLineup ml = Lineup(0, 0, 0);
			ml.prizeSetId = 10;
			ml.resourceVol = 100;
			ml.shopPriceReviNo = 1;

			GameData.User(u => { });
			// Without the dress, the price is the base resourceVol of 100.
			Assert.Equal(100, ShopPrizeSetting.GetPrizeVol(ml));
			GameData.User(u => u.u_dressArr.Add(new u_Dress { dressId = 500, lv = 2 }));
			// Dress level 2 adds the lv 1 row's 10, and level 4 adds the lv 3 row's 50, giving 110
			// and 150.
			Assert.Equal(110, ShopPrizeSetting.GetPrizeVol(ml));
			GameData.User(u => u.u_dressArr.Add(new u_Dress { dressId = 500, lv = 4 }));
			Assert.Equal(150, ShopPrizeSetting.GetPrizeVol(ml));
		}
	}
}
