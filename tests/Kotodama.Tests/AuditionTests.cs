/*
 * Tests the audition two ways. AuditionTests drives the whole game through a PlayerSession with
 * text commands: tap a named object, run frames, show an object's labels, or ask the scene. It
 * plays from home into a battle, gives up, pays BP back with an item and starts again.
 * AuditionRuleTests never opens a scene. It puts master rows and a user record into GameData, then
 * calls AuditionUtil and AuditionCalc directly and checks what they make of those rows.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Kotodama.Tests {

	public class AuditionTests {
		// the normal audition, its difficulty, the first guest, then start
		static void Start(PlayerSession player, string difficulty) {
			player.Send("tap ScrollItem0");
			player.Send("tap step3ScrollView/" + difficulty);
			player.Send("frames 30");
			player.Send("tap stepGuestListScrollView/ScrollItem0");
			player.Send("frames 30");
			player.Send("tap step4StartButton");
		}

		[Fact]
		public void AnAuditionOpenNowStartsWithAGuestSpendingBPAndAnItemGivesBPBack() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap auditionButton");
				// show answers with the object's name, then one line per child as name and label
				// text. Exactly one audition is on offer here.
				Assert.Equal("ScrollItem\nScrollItem0: ボイスオーディション", player.Send("show step2ScrollView"));
				player.Send("tap ScrollItem0");
				Assert.Contains("winLabel: 先に2ラウンド勝利", player.Send("show step3ScrollView/ScrollItem0"));
				player.Send("tap step3ScrollView/ScrollItem0");	// ふつう: 3 of the 5 BP
				player.Send("frames 30");
				Assert.StartsWith("ScrollItem\nScrollItem0: ", player.Send("show stepGuestListScrollView"));
				player.Send("tap stepGuestListScrollView/ScrollItem0");
				player.Send("frames 30");
				Assert.Equal("ボイスオーディション", player.Send("show step4Obi1Label"));
				// Moves the deck banner to the next deck. The deck label checked after the second
				// start shows that this choice outlives the battle.
				player.Send("tap deckSelectBanner/BannerRightBtn");
				player.Send("tap step4StartButton");
				Assert.Equal("battle_title", player.Send("scene"));

				// given up in the battle, back to the audition: 2 BP left, short for ふつう
				player.Send("frames 300");
				// By now the battle has passed its title. giveupBtn inside the options leaves the
				// battle and returns to the audition scene.
				player.Send("tap optionBtn");
				player.Send("tap giveupBtn");
				Assert.Equal("audition", player.Send("scene"));
				player.Send("tap ScrollItem0");
				player.Send("tap step3ScrollView/ScrollItem0");
				player.Send("frames 30");
				// With too little BP, the difficulty opens an item window instead of the guest
				// list. okBtn spends the item, and a system window confirms the recovery.
				Assert.Contains("titleLabel: かけら回復", player.Send("show itemCheckWindow"));
				player.Send("tap itemCheckWindow/okBtn");
				Assert.Equal("かけらが回復しました", player.Send("show ststemWindowCtrl/SystemLabel"));
				// Only once the confirmation is closed can the difficulty be tapped again. This
				// time it leads to the guest list.
				player.Send("tap ststemWindowCtrl/SystemYes");

				player.Send("tap step3ScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap stepGuestListScrollView/ScrollItem0");
				player.Send("frames 30");
				Assert.Equal("デッキ2", player.Send("show deckLabel"));	// the deck chosen before the battle
				player.Send("tap step4StartButton");
				Assert.Equal("battle_title", player.Send("scene"));
			}
		}
	}

	/// <summary>
	/// Shares its collection with BattleRuleTests, so xUnit runs these tests one at a time. Both
	/// classes fill the same static GameData.
	/// </summary>
	[Collection("game in this process")]
	public class AuditionRuleTests {
		/// <summary>
		/// An enabled audition with its no equal to its id, showCate 1 and difficulty 1. Every
		/// other field keeps its default of zero.
		/// </summary>
		static m_Audition Audition(int id) {
			return new m_Audition { id = id, no = id, difficulty = 1, showCate = 1, enable = 1 };
		}

		[Fact]
		public void AuditionsAreShownInTheirTermsOnceUnlockedAndTheirRecordsEndWithTheTerm() {
			int now = KotodamaDataManager.nowTime;
			int today = KotodamaDataManager.dayOfWeek;
			m_Audition open = Audition(1), ended = Audition(2), otherDay = Audition(3), todayOnly = Audition(4),
				disabled = Audition(5), afterStory = Audition(6), afterAudition = Audition(7), termEnded = Audition(8);
			// Its window closed an hour ago, so it is hidden.
			ended.startTime = now - 7200;
			ended.endTime = now - 3600;
			// Any day but today: a today of 3 gives 4, and a today of 7 gives 1.
			otherDay.dayOfWeek = today % 7 + 1;
			// A toHms of 86400 seconds carries the day's opening to the end of the day. That is
			// why getEndTime(todayOnly) gives todayTime + 86400 rather than its endTime a week
			// away.
			otherDay.toHms = todayOnly.toHms = 86400;
			todayOnly.dayOfWeek = today;
			todayOnly.endTime = now + 7 * 86400;
			disabled.enable = 0;
			afterStory.needStoryId = 10;
			// Opens only after audition 1 is cleared, and the user's row for audition 1 has a
			// clearedTime.
			afterAudition.needAuditionId = 1;
			// Audition 8 has no times of its own. Its term row, which ended an hour ago, is what
			// hides it.
			GameData.Master(new m_AuditionTerm { auditionId = 8, startTime = now - 7200, endTime = now - 3600 });
			GameData.Master(open, ended, otherDay, todayOnly, disabled, afterStory, afterAudition, termEnded);
			// Holds the user's own list, so the rows removed by the reset can be seen afterwards.
			List<u_Audition> played = null;
			GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 10 });
				u.u_auditionArr.Add(new u_Audition { auditionId = 1, clearedTime = now - 86400, lastStartTime = now - 86400 });
				u.u_auditionArr.Add(new u_Audition { auditionId = 4, clearedTime = now - 2 * 86400, lastStartTime = now - 2 * 86400 });
				played = u.u_auditionArr;
			});

			// Shown: 1 (open), 4 (today's day) and 7 (audition 1 cleared). Hidden: 2 (ended), 3
			// (another day), 5 (disabled), 6, and 8 (term over).
			Assert.Equal(new[] { 1, 4, 7 }, new[] { open, ended, otherDay, todayOnly, disabled, afterStory, afterAudition, termEnded }.Where(AuditionUtil.isShowable).Select(p => p.id));
			Assert.Equal(KotodamaDataManager.todayTime + 86400, AuditionUtil.getEndTime(todayOnly));
			// An audition with no end time gives 0.
			Assert.Equal(0, AuditionUtil.getEndTime(open));

			// the day's term began after the last play: its record starts over, the audition without a term keeps it
			AuditionUtil.resetOldAchievementtest();
			// Audition 4's row, last started two days ago, is gone from the same list. Only
			// audition 1's row is left.
			Assert.Equal(new[] { 1 }, played.Select(p => p.auditionId));
		}

		[Fact]
		public void RanksPrizesAndTheOpponentComeFromTheAuditionsRowsAndTheRecord() {
			// Score and chain thresholds per rank. GetChallengeParam hands these back: scoreA is
			// 300 and chainS is 4.
			m_Audition ma = new m_Audition { id = 1, showCate = 1, scoreC = 100, scoreB = 200, scoreA = 300, scoreS = 400, chainC = 1, chainS = 4 };
			GameData.Master(ma);
			GameData.Master(new m_AuditionPrize { auditionId = 1, charaId = 2, scorePrizeC = 99 },
				new m_AuditionPrize { auditionId = 1, charaId = 0, scorePrizeC = 11, scorePrizeS = 14, chainPrizeB = 22, challPrizeA = 33 });
			GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1 });
				// As the assertions below expect, a scoreMaxRank of 20 clears Score B but not A,
				// and a chainMaxRank of 10 clears Chain C but not B. The cleared challenge A
				// counts for Quest A but not S.
				u.u_auditionArr.Add(new u_Audition { auditionId = 1, scoreMaxRank = 20, chainMaxRank = 10, challACleared = 1, npcId = 3 });
			});

			Assert.True(AuditionCalc.IsClear(AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.B, ma));
			Assert.False(AuditionCalc.IsClear(AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.A, ma));
			Assert.True(AuditionCalc.IsClear(AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.C, ma));
			Assert.False(AuditionCalc.IsClear(AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.B, ma));
			Assert.True(AuditionCalc.IsClear(AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.A, ma));
			Assert.False(AuditionCalc.IsClear(AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.S, ma));

			// the prizes for the player's character (here any character's, not character 2's)
			Assert.Equal(11, AuditionCalc.GetPrizeId(AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.C, ma));
			// Each rank reads its own field: scorePrizeS gives 14, chainPrizeB gives 22, and Quest
			// ranks read the challenge fields, so challPrizeA gives 33.
			Assert.Equal(14, AuditionCalc.GetPrizeId(AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.S, ma));
			Assert.Equal(22, AuditionCalc.GetPrizeId(AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.B, ma));
			Assert.Equal(33, AuditionCalc.GetPrizeId(AuditionRankComponent.RankType.Quest, AuditionRankComponent.RankLevel.A, ma));
			Assert.Equal(300, AuditionCalc.GetChallengeParam(AuditionRankComponent.RankType.Score, AuditionRankComponent.RankLevel.A, ma));
			Assert.Equal(4, AuditionCalc.GetChallengeParam(AuditionRankComponent.RankType.Chain, AuditionRankComponent.RankLevel.S, ma));

			// the opponent met before comes again
			Assert.Equal(3, AuditionCalc.mAuditionNpcId(ma));
		}
	}
}
