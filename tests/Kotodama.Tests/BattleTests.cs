/*
 * Tests the card battle. BattleTests plays a whole audition battle through a PlayerSession and
 * lets PlayerSession.PlayBattle make the moves until the result shows. BattleRuleTests builds a
 * small world in GameData: two characters with five cards each, two skills, one judge and one
 * audition. It then makes a Btl2System itself and drives it with the same calls the game makes.
 * Each play goes through Play: the card is played, then the judge, the skills and the rally state
 * are checked, in that order. CheckCardPlay is used to look at the rally a card would make.
 */
using System.Collections.Generic;
using System.Linq;
using Brinotor;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class BattleTests {
		[Fact]
		public void AnAuditionBattleIsPlayedWithTapsToItsResultAndBackToTheAudition() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap auditionButton");
				player.Send("tap ScrollItem0");
				player.Send("tap step3ScrollView/ScrollItem1");	// かんたん: the first to win a round
				player.Send("frames 30");
				player.Send("tap stepGuestListScrollView/ScrollItem0");
				player.Send("frames 30");
				player.Send("tap step4StartButton");
				// Waits out the battle's title; the scene is battle2 after it.
				player.Send("frames 300");
				Assert.Equal("battle2", player.Send("scene"));

				// PlayBattle goes on until resultAudition is active; show answers with a line
				// starting "no active" while it is not. The test needs a positive return.
				Assert.True(player.PlayBattle(() => !player.Send("show resultAudition").StartsWith("no active"), 80) > 0);
				player.Send("frames 200");
				// The result shows a total score of at least 1.
				Assert.Matches(@"totalScoreLabel: [1-9]\d*", player.Send("show resultAudition"));

				// endButton leaves the result and returns to the audition scene.
				player.Send("tap resultAudition/endButton");
				player.Send("frames 100");
				Assert.Equal("audition", player.Send("scene"));
			}
		}
	}

	/// <summary>
	/// Shares the "game in this process" collection with AuditionRuleTests, so these tests never
	/// run at the same time as those. Battle() rewrites the game's static data.
	/// </summary>
	[Collection("game in this process")]
	public class BattleRuleTests {
		const int Red = 1, Green = 2, Blue = 3;

		// a battle against the computer (character 2): a judge on cost-1 cards from the 1st to the 4th card (+30),
		// skill 1: +50 always, skill 2: +40 when one of the player's Red cards is on the field
		static Btl2System Battle() {
			// chainBonus 10 is the chain score that a first chain is expected to give.
			GameData.Master(new m_GeneralSetting { staminaRecoverTime = 180, bpMax = 5, bpRecoverTime = 600, burstGaugeMax = 100, burstGaugeUp = 20, burstGaugeDown = 10,
				burstGaugeDownEx = 20, burstScoreRate = 1500, chainPlusRate = 1000, chainMinusRate = 1000, chainBonus = 10, chainBonusCountLimit = 5, coodiMaxNum = 3, deckMaxNum = 5 });
			// Text rows as CSV: a header, then an id and a name on each row.
			GameData.Master(new m_Text { text = new List<string> { "id,text1", "51000001,すばる", "51000002,なつひ" } });
			GameData.Master(new m_Chara { id = 1, textId = 51000001, modelCharaId = 1, aiPattern = 1 }, new m_Chara { id = 2, textId = 51000002, modelCharaId = 2, aiPattern = 1, deckId = 2 });
			int[] kinds = { Red, Green, Blue, Red, Green }, costs = { 1, 1, 2, 2, 1 }, skills = { 0, 0, 0, 2, 1 };
			List<m_Serif> serifs = new List<m_Serif>();
			for (int c = 1; c <= 2; c++) {
				for (int i = 0; i < 5; i++) {
					// Ids are the character times 1000 plus the place: the player's cards are 1001
					// to 1005 and the computer's 2001 to 2005, each with a base score of 100. Card
					// 1004 is Red, cost 2, with skill 2. Card 1005 is Green, cost 1, with skill 1.
					serifs.Add(new m_Serif { id = c * 1000 + i + 1, charaId = c, kind = kinds[i], type = i + 1, cost = costs[i], rarity = 1, baseScore = 100, skillId = skills[i], serifGrowType = 1 });
				}
			}
			GameData.Master(serifs.ToArray());
			GameData.Master(new m_SerifGrow { type = 1, lv = 1 });
			GameData.Master(new m_Skill { id = 1, timing = 1, checkUser = 1, EffectUser = 1, EffectPowerType = 1, EffectKind = 1, EffectVol = 50 },
				new m_Skill { id = 2, timing = 1, timingPrm = 1, checkUser = 1, checkRange = 1, special = 1, specialPrm = Red, EffectUser = 1, EffectPowerType = 1, EffectKind = 1, EffectVol = 40 });
			// Character 2's deck: its five cards, one of each.
			GameData.Master(new m_Deck { id = 2, serifDeck = "2001;1;2002;1;2003;1;2004;1;2005;1" });
			GameData.Master(new m_NpcList { no = 1, charaId = 1, npcId = 2, useFirstTime = 1 });
			GameData.Master(new m_Judge { id = 1, fromNum = 1, toNum = 5, rate = 1000, tgtExtra = 3, trgExtraParam = 1, eftType = 1, eftParam = 30 });
			// A life of 3 is why one lost rally leaves a RoundLife of 2.
			m_Audition ma = new m_Audition { id = 1, no = 1, difficulty = 1, npcListNo = 1, showCate = 1, judgeKind = 1, judgePrm = 1, roundCost = 10, roundSerifNum = 5, life = 3, judgeId = 1, enable = 1 };
			GameData.Master(ma);
			GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1, lv = 1, defCoordiNo = 1, defDeckNo = 1 });
				u.u_coordiArr.Add(new u_Coordi { charaId = 1, no = 1 });
				for (int i = 1; i <= 5; i++) {
					u.u_serifArr.Add(new u_Serif { serifId = 1000 + i, lv = 1, num = 1 });
					// The player owns cards 1001 to 1005 and puts all five in deck 1.
					u.u_deckArr.Add(new u_Deck { charaId = 1, no = 1, serifId = 1000 + i });
				}
			});
			// the game's lists of cards and characters are made from these rows
			Object.DestroyImmediate(SingletonMonoBehaviour<AllCsvList>.instance.gameObject);
			SingletonMonoBehaviour<GameMain>.instance.option = new Option();
			KotodamaCommon.SeiyuChange();
			// Everything the battle reads is in place before Btl2System is made. GameStart and
			// TurnChangeRecovery then ready the first turn.
			SingletonMonoBehaviour<GameMain>.instance.toBattle.Audition2Battle(ma);
			Btl2System sys = new Btl2System(false, true, ma);
			sys.GameStart(ma);
			sys.TurnChangeRecovery();
			return sys;
		}

		// the hand's place of a card
		static int Hand(Btl2System sys, Btl2Player player, int serifId) {
			// Empty hand places give null through ?. and are skipped. First throws if the card is
			// not in the hand.
			return Enumerable.Range(0, Btl2System.HAND_CARD_NUM).First(i => sys.GetStatus(player).GetHandCard(i)?.CardId == serifId);
		}

		static void Play(Btl2System sys, int serifId) {
			// CardPlay must accept the card. The three calls after it then settle the judge, the
			// status skills and the rally, in the same order each time.
			Assert.True(sys.CardPlay(sys.ServePlayer, Hand(sys, sys.ServePlayer, serifId)));
			sys.CheckJudge();
			sys.LastRally.UpdateStatusSkill();
			sys.CheckRallyState();
		}

		[Fact]
		public void TheJudgeComesWithItsCardsAndGivesItsScoreToTheCardsItAsksFor() {
			Btl2System sys = Battle();
			Btl2SystemStatus user = sys.UserStatus;

			// No judge before the first play.
			Assert.Equal(Btl2SystemJudge.JudgeState.None, sys.UpdateJudgeState());
			Play(sys, 1004);
			// After the first card, the state reads Start once and then Active.
			Assert.Equal(Btl2SystemJudge.JudgeState.Start, sys.UpdateJudgeState());
			Assert.Equal(Btl2SystemJudge.JudgeState.Active, sys.UpdateJudgeState());
			// Card 1002 costs 1 and meets the judge. Card 1003 costs 2 and does not.
			Assert.True(sys.GetJudge().CheckJudge(sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1002))));
			Assert.False(sys.GetJudge().CheckJudge(sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1003))));

			int before = user.RoundScore;
			Play(sys, 1002);
			Assert.Equal(30, sys.LastRally.JudgeScore);
			// The round score grows by the rally's own result plus the judge's 30.
			Assert.Equal(before + sys.LastRally.ResultScore() + 30, user.RoundScore);
			Assert.Equal(1, user.JudgeClearNum);

			Play(sys, 1003);
			Play(sys, 1001);
			Assert.Equal(Btl2SystemJudge.JudgeState.Active, sys.UpdateJudgeState());
			Play(sys, 1005);
			// The fifth card played ends the judge.
			Assert.Equal(Btl2SystemJudge.JudgeState.End, sys.UpdateJudgeState());
			Assert.False(sys.IsJudgeActive);
		}

		[Fact]
		public void SkillsActOnTheirConditionsAndChainsFollowTheColours() {
			Btl2System sys = Battle();
			Btl2SystemStatus user = sys.UserStatus;

			// Skill 1 works with no condition. Skill 2 on 1004 needs a Red card on the field, and
			// none has been played yet.
			Btl2LogRally always = sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1005));
			Assert.True(always.skillActive);
			Assert.Equal(50, always.GetCardSkillScore());
			Assert.False(sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1004)).skillActive);

			// Card 1001 is Red; once it is on the field, 1004's skill gives 40.
			Play(sys, 1001);
			Btl2LogRally onRed = sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1004));
			Assert.True(onRed.skillActive);
			Assert.Equal(40, onRed.GetCardSkillScore());

			// Green after Red loses the chain, Red after Green wins it
			Play(sys, 1002);
			Assert.Equal(AttrResult.Lost, sys.LastRally.result);
			int before = user.RoundScore;
			Play(sys, 1005);
			Assert.Equal(AttrResult.Draw, sys.LastRally.result);
			// A draw adds only the base 100 and the skill's 50, with no chain score.
			Assert.Equal(before + 100 + 50, user.RoundScore);
			Btl2LogRally chain = sys.CheckCardPlay(Btl2Player.Player1, Hand(sys, Btl2Player.Player1, 1004));
			Assert.Equal(AttrResult.Win, chain.result);
			Assert.Equal(1, chain.nowChain);
			// A first chain gives chainBonus, so 10.
			Assert.Equal(10, chain.GetCardChainScore());
		}

		[Fact]
		public void TheComputerPlaysWhatItCanAndStopsWhenItIsAhead() {
			// The flags, continue rate and four orders are packed into one int, and the getters
			// read each part back out.
			int level = Btl2SystemAI.MakeAiLevel(true, false, Btl2SystemAI.AiContinueRate.Rate30, Btl2SystemAI.AiOrder.Chain,
				Btl2SystemAI.AiOrder.Judge, Btl2SystemAI.AiOrder.Skill, Btl2SystemAI.AiOrder.HiScore);
			Assert.True(Btl2SystemAI.IsAiActive(level));
			Assert.False(Btl2SystemAI.IsAiPlayer(level));
			Assert.Equal(Btl2SystemAI.AiContinueRate.Rate30, Btl2SystemAI.GetContinueRate(level));
			Assert.Equal(Btl2SystemAI.AiOrder.Judge, Btl2SystemAI.GetOrder02(level));
			Assert.Equal(Btl2SystemAI.AiOrder.HiScore, Btl2SystemAI.GetOrder04(level));

			Btl2System sys = Battle();
			// the player ends the turn without a card: not ahead, a life is lost and the computer serves
			sys.NoPlayCard();
			Assert.Equal(Btl2System.RallyState.Change, sys.CheckRallyState());
			// The life goes from 3 to 2, and the serve passes to the computer.
			Assert.Equal(2, sys.UserStatus.RoundLife);
			Assert.Equal(Btl2Player.Player2, sys.ServePlayer);
			sys.TurnChangeRecovery();

			// ComPlay only picks a place in the hand; CardPlay then plays it.
			int idx = sys.ComPlay(Btl2Player.Player2);
			Assert.NotNull(sys.CheckCardPlay(Btl2Player.Player2, idx));
			Assert.True(sys.CardPlay(Btl2Player.Player2, idx));
			// The rally is settled before the computer is asked again.
			sys.CheckRallyState();
			// ahead, with the player still to speak: it does not go on (continue rate none)
			Assert.Equal(-1, sys.ComPlay(Btl2Player.Player2));
		}
	}
}
