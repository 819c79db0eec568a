/*
 * Checks gacha lessons both through the scene and on GachaProgress directly. The session test
 * draws with the first and second buttons of one lesson, counts the cards the result window shows,
 * and follows the money down to a refused draw. CloseCardModels and DrawnCards wrap the waits and
 * the result reading. The progress tests build lessons with Lesson and check purchase counts,
 * payment mode and which lessons each tab lists.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class GachaTests {
		// each new card opens the card model scene on top of the lesson; its back button closes it
		static void CloseCardModels(PlayerSession player) {
			player.Send("frames 100");
			// Taps the close button up to 12 times, waiting 100 frames between taps. It stops as
			// soon as the reply says no object is active, so it ends once no card model is left
			// open.
			for (int i = 0; i < 12 && !player.Send("tap cdDetail/endBtn").StartsWith("no active object"); i++) player.Send("frames 100");
			player.Send("frames 100");
		}

		// the cards that the result window shows: one yard a card, its label the number drawn when more than one
		static int DrawnCards(PlayerSession player) {
			// Reads result yards 1 to 10. An empty first field marks an unused yard. A label with
			// a second field, such as "x / 3", counts that number, and any other label counts 1.
			return Enumerable.Range(1, 10).Select(i => player.Send("show resultCardYardList" + i).Split(" / "))
				.Where(p => p[0] != "").Sum(p => p.Length > 1 ? int.Parse(p[1]) : 1);
		}

		[Fact]
		public void DrawsSpendTheLessonsCostAddTheCardsAndTooLittleMoneyIsRefused() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap gachaButton");
				player.Send("frames 60");
				player.Send("tap event2normalButton");
				Assert.Equal("Panel: 100 / 1000", player.Send("show normalGachaScrollView/ScrollItem0"));

				player.Send("tap normalGachaScrollView/ScrollItem0/Panel/ButtonSet2/Button01");
				// The confirm window shows the money left after this draw: 900.
				Assert.Equal("900", player.Send("show playCheckAfterLabel"));
				player.Send("tap playCheckOkBtn");
				CloseCardModels(player);
				Assert.Equal(1, DrawnCards(player));
				player.Send("tap resultWindowCtrl/closeButton");
				Assert.Equal("900", player.Send("show moneyLabel"));

				player.Send("tap normalGachaScrollView/ScrollItem0/Panel/ButtonSet2/Button02");
				player.Send("tap playCheckOkBtn");
				CloseCardModels(player);
				// The second button spends the remaining 900 and adds 9 cards, leaving 0.
				Assert.Equal(9, DrawnCards(player));
				player.Send("tap resultWindowCtrl/closeButton");
				Assert.Equal("0", player.Send("show moneyLabel"));

				player.Send("tap normalGachaScrollView/ScrollItem0/Panel/ButtonSet1/Button");
				// With no money left, the first button set's draw is refused and moneyLabel stays
				// at 0.
				Assert.Equal("かたみが足りません", player.Send("show ststemWindowCtrl/SystemLabel"));
				Assert.Equal("0", player.Send("show moneyLabel"));
			}
		}
	}

	/// <summary>
	/// Shares the in-process collection because these tests write the master lesson table and cache
	/// the user statically.
	/// </summary>
	[Collection("game in this process")]
	public class GachaProgressTests {
		/// <summary>
		/// Derives the id from category and kind. Example: Lesson(3, 1, 2, 100) has id 110000 + 30
		/// + 1 = 110031. Every lesson built here is enabled and has outNum 1.
		/// </summary>
		static m_Lesson Lesson(int cate, int kind, int pointKind, int pointVol, int itemId = 0, int itemVol = 0) {
			return new m_Lesson { id = 110000 + cate * 10 + kind, cate = cate, kind = kind, outNum = 1, pointKind = pointKind, pointVol = pointVol, itemId = itemId, itemVol = itemVol, enable = 1 };
		}

		[Fact]
		public void DrawsAreCountedFromWhatTheUserHoldsAndTicketsGoFirst() {
			GameData.User(u => {
				// The user holds 350 of point kind 2 and two of item 7.
				u.u_pointArr.Add(new u_Point { kind = 2, vol = 350 });
				u.u_itemArr.Add(new u_Item { itemId = 7, num = 2 });
			});
			GachaProgress progress = new GameObject().AddComponent<GachaProgress>();
			m_Lesson single = Lesson(3, 1, 2, 100);
			m_Lesson set = Lesson(2, 2, 2, 300);
			m_Lesson ticket = Lesson(1, 1, 2, 100, 7, 1);

			// 350 / 100 = 3 draws, 350 / 300 = 1, and 400 is more than 350, so 0. A lesson without
			// an item gives 0 item draws.
			Assert.Equal(3, progress.CheckLessonBuyPoint(single));
			Assert.Equal(1, progress.CheckLessonBuyPoint(set));
			Assert.Equal(0, progress.CheckLessonBuyPoint(Lesson(2, 2, 2, 400)));
			Assert.Equal(0, progress.CheckLessonBuyItem(single));
			Assert.Equal(2, progress.CheckLessonBuyItem(ticket));

			// A ticket lesson is paid in items while tickets are held and in points when none are.
			// With no point cost, it stays ITEM even at zero tickets.
			Assert.Equal(GachaProgress.BuyMode.ITEM, GachaProgress.BuyModeCheck(ticket, 2));
			Assert.Equal(GachaProgress.BuyMode.POINT, GachaProgress.BuyModeCheck(ticket, 0));
			Assert.Equal(GachaProgress.BuyMode.ITEM, GachaProgress.BuyModeCheck(Lesson(1, 1, 0, 0, 7, 1), 0));
			// With 2 tickets held, the ticket count 2 comes back. With none, the point count 3
			// does.
			Assert.Equal(2, GachaProgress.BuyCheckAndNum(ticket, 2, 3));
			Assert.Equal(3, GachaProgress.BuyCheckAndNum(single, 0, 3));
		}

		[Fact]
		public void EachTabListsTheOpenLessonsOfItsPartByPriority() {
			m_Lesson low = Lesson(3, 1, 2, 100);
			m_Lesson high = Lesson(3, 2, 2, 100);
			high.priority = 5;
			m_Lesson closed = Lesson(3, 3, 2, 100);
			closed.enable = 0;
			m_Lesson over = Lesson(3, 4, 2, 100);
			over.startTime = 1;
			over.endTime = 2;
			// closed has enable 0, and over's window runs from time 1 to 2, so both should drop
			// out of the lists.
			GameData.Master(low, high, closed, over, Lesson(2, 1, 3, 50));
			GachaProgress progress = new GameObject().AddComponent<GachaProgress>();

			// Only the two open lessons of category 3 remain, with the priority-5 lesson listed
			// first.
			Assert.Equal(new[] { high.id, low.id }, progress.NormalList().Select(p => p.id));
			// The category-2 lesson is the single payment entry, and no lesson fills the event
			// tab.
			Assert.Single(progress.PaymentList());
			Assert.Empty(progress.EventList());
			Assert.Equal(high.id, GachaProgress.GetMasterLesson(high.id).id);
		}
	}
}
