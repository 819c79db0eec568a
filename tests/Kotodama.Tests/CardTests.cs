/*
 * Tests the card screens two ways. One way drives a PlayerSession with text commands. The other
 * calls the game's card classes directly. The session test takes one player from home through
 * several steps: deck sorting, a drag edit checked against the saved server.json, the card list, a
 * level up, selling and the fifteen-card floor. It ends by reading the money on the gacha scene.
 * The rule tests build master tables and a user through GameData. Then they check Card prices and
 * levels, Deck limits, and the swaps and sorts of CardDeckSet.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Brinotor;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class CardTests {
		[Fact]
		public void TheDeckIsSortedAndEditedByDragAndSavedTheListShowsTheCardsLevelUpRaisesAScoreAndSellingKeepsFifteen() {
			// Each Send returns the game's text reply. "show" lists a node's labels with one
			// ScrollItem per line, and a "frames" wait follows each scene change before the next
			// tap.
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap cardButton");
				player.Send("frames 60");
				player.Send("tap uiTopMenu/scrView/ScrollItem0");
				Assert.Contains("ScrollItem0: 320 / 340 / 360 / 380\nScrollItem1: 400", player.Send("show uiDeckList2/cvCtrl/ScrViewContrlLR"));
				player.Send("tap SortOpenBtn");
				// Turns on sorting by cost. deckFixBtn then saves the deck before the player
				// leaves the scene.
				player.Send("tap SortDeckWindow/sortCostOnOff");
				player.Send("tap SortDeckWindow/OkBtn");
				player.Send("tap deckFixBtn");
				player.Send("tap backButton");
				player.Send("tap homeButton");
				player.Send("frames 60");
				player.Send("tap cardButton");
				player.Send("frames 60");
				player.Send("tap uiTopMenu/scrView/ScrollItem0");
				// The player went home and came back, and the sorted order is still shown. So the
				// sort was saved with the deck and was not kept only on screen.
				Assert.Contains("ScrollItem0: 380 / 320 / 400 / 340\nScrollItem1: 360", player.Send("show uiDeckList2/cvCtrl/ScrViewContrlLR"));
				// the deck's second card dragged onto a card out of the deck: the deck on the server holds that card instead
				player.Send("tap deckEditBtn");
				player.Send("drag uiDeckList2/cvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList2 uiDeckList2/CvFilter/changeCvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList1");
				player.Send("tap deckFixBtn");
				// Only the second slot changes: it now shows 400, the value of the card it was
				// dragged onto, and the other slots keep their places.
				Assert.Contains("ScrollItem0: 380 / 400 / 400 / 340\nScrollItem1: 360", player.Send("show uiDeckList2/cvCtrl/ScrViewContrlLR"));
				JObject state = JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")));
				// Reads only character 1's deck number 1 from the saved server state. Sorting the
				// ids compares the set of cards and ignores slot order.
				Assert.Equal(new[] { 1002, 1003, 1004, 1005, 2005 }, state["users"]["1"]["u_deckArr"].Where(d => (int)d["charaId"] == 1 && (int)d["no"] == 1).Select(d => (int)d["serifId"]).OrderBy(id => id));
				player.Send("tap backButton");

				player.Send("tap uiTopMenu/scrView/ScrollItem1");
				Assert.Contains("ScrollItem0: 320 / 320 / 320 / 320", player.Send("show uiCardList/cvCtrl/ScrViewContrlLR"));
				player.Send("tap uiCardList/cvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList1");
				// Tapping a card in the list opens its info window, which shows that card's text.
				Assert.Equal("はじめまして（すばる）", player.Send("show uiCardList/windowInfo01"));
				player.Send("tap uiCardList/windowCtrl/closeButton");
				player.Send("tap backButton");

				// level up: the first card's score rises with its level
				player.Send("tap uiTopMenu/scrView/ScrollItem4");
				player.Send("tap uiCardEtc/cvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList1");
				player.Send("tap levelUpWindowOkBtn");
				// The level up raises the first card's shown value from 320 to 340. The other
				// cards are unchanged.
				Assert.Contains("ScrollItem0: 340 / 320 / 320 / 320", player.Send("show uiCardEtc/cvCtrl/ScrViewContrlLR"));
				player.Send("tap backButton");

				player.Send("tap uiTopMenu/scrView/ScrollItem2");
				// With no card chosen, the OK button refuses the tap, and the session replies that
				// the button is disabled.
				Assert.Equal("ChoiceOkBtn is disabled", player.Send("tap ChoiceOkBtn"));
				// Chooses the second to fourth cards of the first page for sale.
				for (int i = 2; i <= 4; i++) player.Send("tap uiCardEtc/cvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList" + i);
				player.Send("tap ChoiceOkBtn");
				player.Send("tap SellWindowOkBtn");
				// The appended newline makes the match need the whole line, even when ScrollItem0
				// is the last line of the reply. The levelled card, which was not chosen, is the
				// one left on the page.
				Assert.Contains("ScrollItem0: 101\n", player.Send("show uiCardEtc/cvCtrl/ScrViewContrlLR") + "\n");	// the levelled card left on the page, its price
				player.Send("tap uiCardEtc/programSelectRightBtn");
				for (int i = 2; i <= 4; i++) player.Send("tap uiCardEtc/cvCtrl/ScrViewContrlLR/ScrollItem0/cardYardList" + i);
				player.Send("tap ChoiceOkBtn");
				// Choosing three more cards on the next page would leave fewer than fifteen cards,
				// so the system window refuses the sale.
				Assert.Equal("カードは15枚以上残してください", player.Send("show uiCardEtc/systemWindowCtrl/SystemLabel"));

				player.Send("tap backButton");
				player.Send("tap homeButton");
				player.Send("frames 60");
				player.Send("tap gachaButton");
				player.Send("frames 60");
				// The money after the sale is read on the gacha scene, which shows it in
				// moneyLabel.
				Assert.Equal("1300", player.Send("show moneyLabel"));
			}
		}
	}

	/// <summary>
	/// xUnit runs the tests of one collection one after another. These tests share the static
	/// KotodamaDataManager cache and the master files that GameData writes, so each test rewrites
	/// the tables it reads.
	/// </summary>
	[Collection("game in this process")]
	public class CardRuleTests {
		/// <summary>
		/// Derives every field from the id and the arguments. Example: Serif(1003, 2, 3, 2) gives
		/// directionId 3, charaId 1, baseScore 100 + 3 × 10 = 130 and basePrice 100 × 2 = 200.
		/// </summary>
		static m_Serif Serif(int id, int rarity, int cost, int pg) {
			return new m_Serif { id = id, sortNo = id, directionId = id % 1000, charaId = id / 1000, textId = 52000000 + id, pgTextId = pg, kind = 1, type = 1, cost = cost, rarity = rarity, baseScore = 100 + id % 1000 * 10, serifGrowType = 1, basePrice = 100 * rarity };
		}

		// a character with its first deck in the master, six cards of it, and the user holding them
		static UserDataSet Cards(params u_Deck[] decks) {
			// Rewrites each table these tests read, which replaces any rows left by an earlier
			// test. deckMaxNum 5 is the size limit the Deck test runs into.
			GameData.Master(new m_GeneralSetting { deckMaxNum = 5, deckNum = 5, serifDisposeMoneyCoef = 10 });
			GameData.Master(new m_Text { text = new List<string> { "id,text1" } });
			GameData.Master(new m_Chara { id = 1, modelCharaId = 1, deckId = 1 });
			GameData.Master(new m_Deck { id = 1, serifDeck = "1001;1;1002;1;1003;1" });
			GameData.Master(Serif(1001, 1, 1, 1), Serif(1002, 1, 2, 1), Serif(1003, 2, 3, 2), Serif(1004, 3, 1, 1), Serif(1005, 5, 2, 1), Serif(1006, 7, 3, 2));
			GameData.Master(Enumerable.Range(1, 6).Select(d => new m_SerifChara { directionId = d, charaId = 1 }).ToArray());
			GameData.Master(Enumerable.Range(1, 3).Select(c => new m_Cost { id = c, rate = 1000 }).ToArray());
			GameData.Master(new m_SerifGrow { type = 1, lv = 1, scoreGrowRate = 100, nextSerifNum = 2 }, new m_SerifGrow { type = 1, lv = 2, scoreGrowRate = 110, nextSerifNum = 4 });
			// Only rarities 2 and 102 have crystal rows. Card 1004 has rarity 3, so it finds no
			// row.
			GameData.Master(new m_SerifCrystalNum { rarity = 2, num = 2000 }, new m_SerifCrystalNum { rarity = 102, num = 10 });
			return GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1 });
				// The user holds one copy of each card from 1001 to 1006, all at level 1. The
				// decks passed in are added as given.
				for (int id = 1001; id <= 1006; id++) u.u_serifArr.Add(new u_Serif { serifId = id, lv = 1, num = 1 });
				u.u_deckArr.AddRange(decks);
			});
		}

		/// <summary>
		/// Makes one u_Deck row per id, in the order given, all sharing one character and deck
		/// number.
		/// </summary>
		static u_Deck[] Deck(int charaId, int no, params int[] ids) {
			return ids.Select(id => new u_Deck { charaId = charaId, no = no, serifId = id }).ToArray();
		}

		// the player's status as the game keeps it on its GameMain
		static CardDeckSet MyCards() {
			GameObject go = new GameObject("GameMain");
			go.SetActive(false);
			GameMain main = go.AddComponent<GameMain>();
			// Sets the private static singleton field by reflection, so the game code that reaches
			// GameMain through the singleton gets this instance. UserSet then fills the deck set
			// from the user cached by Cards.
			typeof(SingletonMonoBehaviour<GameMain>).GetField("obj", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, main);
			main.myStatus = new UserStatus();
			main.myStatus.MyCardDeckSet.UserSet();
			return main.myStatus.MyCardDeckSet;
		}

		[Fact]
		public void PricesCrystalsAndCopiesToTheNextLevelFollowTheMasters() {
			UserDataSet user = Cards();
			u_Serif held = user.u_serifArr.First(p => p.serifId == 1003);
			held.lv = 2;
			held.num = 3;
			// Card 1003 has rarity 2, basePrice 200 and baseScore 130. The user now holds three
			// copies of it at level 2.
			Card card = new Card(1003);

			// Integer division: 200 × 10 × 1 / 1000 = 2, so the expected price is 202. The 10 is
			// serifDisposeMoneyCoef.
			Assert.Equal(200 + 200 * 10 * 1 / 1000, card.Price);
			// 2000 × 2 / 1000 = 4. The 2000 comes from the rarity-2 crystal row.
			Assert.Equal(2000 * 2 / 1000, card.ToCrystal);
			// Three copies are held, and the grow rows give nextSerifNum 2 then 4. The expected
			// counts are 2, then 3 − 2 = 1, then 4 − 3 = 1.
			Assert.Equal(2, card.NowLevel2TotalCardNum);
			Assert.Equal(1, card.NowLevel2Num);
			Assert.Equal(1, card.NextLevel2Num);
			// The expected value is the num of the rarity-102 crystal row.
			Assert.Equal(10 * 1, card.LvUpCrystal);
			// 130 + 110 × 2 = 350, using the level-2 scoreGrowRate of 110.
			Assert.Equal(130 + 110 * 2, card.Score);
			Assert.Equal(0, new Card(1004).ToCrystal);
		}

		[Fact]
		public void ADeckHoldsUpToTheMasterNumberOfDistinctCardsAndComesFromItsCharacterAndNumber() {
			// The user has decks only for character 2 number 2 and character 1 number 2. No user
			// rows exist for number 3.
			Cards(Deck(2, 2, 1004, 1001).Concat(Deck(1, 2, 1005)).ToArray());
			List<Card> all = Enumerable.Range(1001, 6).Select(id => new Card(id)).ToList();
			Deck deck = new Deck();

			// Five distinct cards fill the deck to deckMaxNum, so the sixth card is refused.
			Assert.True(all.Take(5).All(deck.CardAdd));
			Assert.False(deck.CardAdd(all[5]));
			Assert.True(deck.CardSub(1003));
			// After a removal there is room again, but 1001 is already in the deck, so it is
			// refused as a duplicate.
			Assert.False(deck.CardAdd(all[0]));
			Assert.True(deck.CardAdd(all[5]));
			Assert.Equal(new[] { 1001, 1002, 1004, 1005, 1006 }, deck.CardIds.OrderBy(p => p));

			Seiyu seiyu = new Seiyu(1);
			// Number 7 gives character 2's deck-2 rows in their stored order. Number 2 gives
			// character 1's single deck-2 card.
			deck.UserDeckSetting(all, 7, seiyu);
			Assert.Equal(new[] { 1004, 1001 }, deck.CardIds);
			deck.UserDeckSetting(all, 2, seiyu);
			Assert.Equal(new[] { 1005 }, deck.CardIds);
			// Number 3 has no user rows and gives the three cards of the master m_Deck row.
			deck.UserDeckSetting(all, 3, seiyu);
			Assert.Equal(new[] { 1001, 1002, 1003 }, deck.CardIds);
		}

		[Fact]
		public void TheDeckSetSwapsSortsAndKnowsWhichDecksHoldACard() {
			Cards(Deck(1, 1, 1001, 1002, 1003).Concat(Deck(2, 1, 1003)).ToArray());
			CardDeckSet cards = MyCards();

			Assert.Equal(new[] { 1001, 1002, 1003 }, cards.NowDeck.CardIds);
			Assert.Equal(new[] { 1004, 1005, 1006 }, cards.OtherNowDeckCardList().Select(p => p.CardId));
			// Card 1003 sits in deck 1 of both characters, so two entries come back.
			Assert.Equal(new[] { 1, 2 }, cards.AllDeckCardCheck(1003));
			// Only cards with pgTextId 1 are listed, highest id first. 1003 and 1006 have pgTextId
			// 2 and are left out.
			Assert.Equal(new[] { 1005, 1004, 1002, 1001 }, cards.ProgramCardList(1).Select(p => p.CardId));

			// Marks 1002 as the slot to replace. DeckMakeSwap puts 1006 in that slot.
			cards.DeckMakeChangeCard = cards.GetCard2Id(1002);
			cards.DeckMakeSwap(cards.GetCard2Id(1006));
			Assert.Equal(new[] { 1001, 1006, 1003 }, cards.NowDeck.CardIds);
			// The deck now differs from the saved user deck, so UserDeckCheck is false.
			// DeckMakeCancel then restores the saved cards.
			Assert.False(cards.NowDeck.UserDeckCheck());
			cards.DeckMakeCancel();
			Assert.Equal(new[] { 1001, 1002, 1003 }, cards.NowDeck.CardIds);

			cards.DeckPosSwap(cards.GetCard2Id(1001), cards.GetCard2Id(1003));
			Assert.Equal(new[] { 1003, 1002, 1001 }, cards.NowDeck.CardIds);
			// The costs of 1001, 1002 and 1003 are 1, 2 and 3. Descending order keeps the swapped
			// order, and ascending order restores the saved one, so UserDeckCheck turns true
			// again.
			cards.SortMakeDeck(0, CardSortFilterSetting.SortMode.Cost, CardSortFilterSetting.SortOrder.Desc);
			Assert.Equal(new[] { 1003, 1002, 1001 }, cards.NowDeck.CardIds);
			cards.SortMakeDeck(0, CardSortFilterSetting.SortMode.Cost, CardSortFilterSetting.SortOrder.Asc);
			Assert.Equal(new[] { 1001, 1002, 1003 }, cards.NowDeck.CardIds);
			Assert.True(cards.NowDeck.UserDeckCheck());
		}
	}
}
