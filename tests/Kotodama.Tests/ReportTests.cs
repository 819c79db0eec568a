/*
 * A Player-driven test receives presents one by one and all at once, and checks the money the
 * server holds in server.json. It then deletes the read reports. ReportProgressTests runs in this
 * process: it classifies prizes by state and kind, and checks the per-category lists, including a
 * null list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kotodama.Tests {

	public class ReportTests {
		// the user's points of a kind (2 money, 3 crystal) as the server keeps them
		static int Points(PlayerSession player, int kind) {
			JObject state = JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")));
			// The first user in the server's state is taken, whatever its key.
			JObject user = (JObject)((JObject)state["users"]).Properties().First().Value;
			// Single throws if the kind is missing or appears twice, which fails the test.
			return user["u_pointArr"].Where(p => (int)p["kind"] == kind).Select(p => (int)p["vol"]).Single();
		}

		[Fact]
		public void PresentsAreReceivedOneByOneOrAllAndOnlyReadReportsAreDeleted() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap reportButton");
				player.Send("frames 60");
				player.Send("tap presentButton");
				player.Send("frames 30");
				// The first line of the output is the view's own entry; the presents follow in
				// list order.
				Assert.Equal(new[] { "ScrollItem", "ScrollItem0: ようこそ！ / かたみ", "ScrollItem1: ようこそ！ / わだま", "ScrollItem2: ようこそ！ / かなでドリンク", "ScrollItem3: ログインボーナス / かたみ" },
					player.Send("show presentScrollView").Split('\n'));
				int money = Points(player, 2);

				player.Send("tap presentScrollView/ScrollItem0");
				Assert.Equal("事務所からのはじめてのプレゼントです", player.Send("show infoBodyLabel"));
				player.Send("tap receiveButton");
				player.Send("tap closeItemButton");
				Assert.Equal(new[] { "ScrollItem", "ScrollItem0: ようこそ！ / わだま", "ScrollItem1: ようこそ！ / かなでドリンク", "ScrollItem2: ログインボーナス / かたみ" },
					player.Send("show presentScrollView").Split('\n'));
				// The first present, かたみ, adds 1000 to kind 2.
				Assert.Equal(money + 1000, Points(player, 2));

				player.Send("tap lumpReceiveButton");
				// The lump receive opens one item window per remaining present, and each must be
				// closed.
				for (int i = 0; i < 3; i++) player.Send("tap closeItemButton");
				Assert.Equal("ScrollItem", player.Send("show presentScrollView"));
				// Of the three presents received together, only the login bonus is かたみ; it adds
				// 500, so the total rises by 1500.
				Assert.Equal(money + 1500, Points(player, 2));

				player.Send("tap reportButton");
				player.Send("frames 30");
				Assert.Equal(new[] { "ScrollItem", "ScrollItem0: 事務所へようこそ", "ScrollItem1: はじめての活動資金 / かたみ" }, player.Send("show reportScrollView").Split('\n'));
				player.Send("tap deleteReadButton");
				// Deleting read reports leaves the one with a prize.
				Assert.Equal(new[] { "ScrollItem", "ScrollItem0: はじめての活動資金 / かたみ" }, player.Send("show reportScrollView").Split('\n'));
			}
		}

	}

	[Collection("game in this process")]
	public class ReportProgressTests {
		[Fact]
		public void WhatCanBeReceivedAndWhatCountsAsRead() {
			u_Prize news = new u_Prize { id = 1, state = (int)u_Prize.State.Registerd };
			u_Prize readNews = new u_Prize { id = 2, state = (int)u_Prize.State.Looked };
			u_Prize gift = new u_Prize { id = 3, kind = 2, prm2 = 100, state = (int)u_Prize.State.Looked };
			// Only gift has a prize kind and is in the Looked state without being Received.
			u_Prize received = new u_Prize { id = 4, kind = 2, prm2 = 100, state = (int)u_Prize.State.Received };

			// Only the Registerd state counts as new.
			Assert.Equal(new[] { true, false, false, false }, new[] { news, readNews, gift, received }.Select(ReportProgress.IsNew));
			// A prize can be received only when it has a kind and is Looked but not Received. Read
			// news without a prize cannot be received.
			Assert.Equal(new[] { false, false, true, false }, new[] { news, readNews, gift, received }.Select(ReportProgress.IsReceive));
			Assert.Equal(new[] { false, true, false, true }, new[] { news, readNews, gift, received }.Select(ReportProgress.IsAlreadyRead));

			ReportProgress progress = new UnityEngine.GameObject("report").AddComponent<ReportProgress>();
			progress.SetPrizeList(u_Prize.Cate.Report, new List<u_Prize> { news, readNews, gift, received });
			// Of the four prizes, only gift (id 3) is still to be received.
			Assert.Equal(new List<int> { 3 }, progress.NotReceivedIdList(u_Prize.Cate.Report));
			Assert.True(progress.IsAlreadyRead(u_Prize.Cate.Report));
			// A null list is stored as an empty one: GetPrizeList returns empty, and IsAlreadyRead
			// is false.
			progress.SetPrizeList(u_Prize.Cate.Present, null);
			Assert.Empty(progress.GetPrizeList(u_Prize.Cate.Present));
			Assert.False(progress.IsAlreadyRead(u_Prize.Cate.Present));
		}
	}
}
