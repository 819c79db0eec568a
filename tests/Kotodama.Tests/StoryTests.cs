/*
 * covers stories at three levels. StoryTests plays a sub story through the UI and then reads the
 * saved server file, StoryScriptTests parses the story master and the script and text CSVs of
 * every story from src/Assets/Resources, and StoryProgressTests sets master and user data through
 * GameData and asks StoryProgress and StoryCalc about them. The last two share one collection with
 * the other in-process game tests, so they never run at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brinotor;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class StoryTests {
		[Fact]
		public void ASubStoryReadToItsEndWithAChoiceIsClearedAndGivesItsPrize() {
			// each Send gives the session one text command and returns its answer as a string
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap storyButton");
				player.Send("tap subStoryButton");
				player.Send("frames 30");
				// before it is read, the second item of the sub story list shows its title and
				// carries a NewIcon
				Assert.Contains("ScrollItem1: ちいさなおくりもの", player.Send("show step2ScrollView"));
				Assert.Contains("NewIcon", player.Send("show step2ScrollView/ScrollItem1/Panel"));
				player.Send("tap step2ScrollView/ScrollItem1");
				player.Send("frames 30");
				player.Send("tap step3ScrollView/ScrollItem0");
				player.Send("frames 90");
				Assert.Equal("adv", player.Send("scene"));

				// each tap shows the next page; the second choice is answered by its own line
				Assert.Equal("プロデューサー、これ、受け取ってください。", player.Send("show talkLabel"));
				foreach (string page in new[] { "いつものお礼です。", "中身はひみつです。" }) {
					player.Send("tap btnText");
					player.Send("frames 60");
					Assert.Equal(page, player.Send("show talkLabel"));
				}
				player.Send("tap btnText");
				player.Send("frames 60");
				Assert.Equal("Window: あとで開ける", player.Send("show Select02"));
				player.Send("tap Select02/Window");
				player.Send("frames 60");
				Assert.Equal("はい、おうちで開けてくださいね。", player.Send("show talkLabel"));

				// skip runs to the end; the prize is shown, and closing it goes back to the story list
				player.Send("tap btnSkip");
				player.Send("frames 60");
				player.Send("tap btnText");
				player.Send("frames 60");
				Assert.Equal("500", player.Send("show rItem/rewardParamLabel"));
				player.Send("tap closeItemButton");
				player.Send("frames 90");
				Assert.Equal("story", player.Send("scene"));
				player.Send("tap subStoryButton");
				player.Send("frames 30");
				// once the story is cleared, the same item loses its NewIcon
				Assert.DoesNotContain("NewIcon", player.Send("show step2ScrollView/ScrollItem1/Panel"));

				// users is an object keyed per user, so First.First takes the value of its first
				// property, the saved user
				JObject user = (JObject)((JObject)JObject.Parse(File.ReadAllText(Path.Combine(player.dataDir, "server.json")))["users"]).First.First;
				// the point entry of kind 2 holds 1500 after the prize
				Assert.Equal(1500, (int)user["u_pointArr"].First(p => (int)p["kind"] == 2)["vol"]);
				Assert.Contains(user["u_storyArr"], p => (int)p["storyId"] == 160121 && (int)p["clearedTime"] != 0);
			}
		}
	}

	[Collection("game in this process")]
	public class StoryScriptTests {
		static string Resources(string file) {
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
				string path = Path.Combine(d.FullName, "src", "Assets", "Resources", file + ".txt");
				if (File.Exists(path)) return File.ReadAllText(path);
			}
			throw new FileNotFoundException(file);
		}

		/// <summary>
		/// each call puts a new CsvLoader on a new GameObject and loads the text into it as a
		/// TextAsset
		/// </summary>
		static CsvLoader Csv(string file) {
			CsvLoader csv = new GameObject("csv").AddComponent<CsvLoader>();
			csv.CsvSet(new TextAsset(Resources(file)));
			return csv;
		}

		[Fact]
		public void EveryStoryOfTheMasterHasAScriptThatTheAdvReadsToItsEnd() {
			GameData.User(u => {});
			// every m_Story.json under the data folder, at any depth, is read and the lists are
			// joined
			List<m_Story> stories = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "m_Story.json", SearchOption.AllDirectories)
				.SelectMany(f => JArray.Parse(File.ReadAllText(f)).ToObject<List<m_Story>>()).ToList();
			// story 101 must be present, so an empty search cannot pass the loop without checking
			// anything
			Assert.Contains(stories, p => p.id == 101);

			foreach (m_Story ms in stories) {
				CsvLoader script = Csv(KotodamaCommon.AdvScriptFileName(ms.scriptId));
				CsvLoader text = Csv(KotodamaCommon.AdvTextFileName(ms.scriptId));
				// Range(1, RowCount - 1) leaves row 0 out: with 10 rows it yields rows 1 to 9
				List<string[]> rows = Enumerable.Range(1, script.RowCount - 1).Select(script.GetRow).ToList();
				List<ScriptCommand> commands = rows.Select(r => new AdvCommandBase(r).CommandType).ToList();

				// the prologue ends at EventStart; the eye catch sends story_Clear, then EventTerminate ends the story
				Assert.Equal(ScriptCommand.EventStart, commands.First());
				// Skip(Count - 2) keeps exactly the last two commands
				Assert.Equal(new[] { ScriptCommand.EyeCatch, ScriptCommand.EventTerminate }, commands.Skip(commands.Count - 2));
				// a row whose command maps to no ScriptCommand member fails here
				Assert.All(commands, c => Assert.True(Enum.IsDefined(typeof(ScriptCommand), c)));

				// a choice sets a value, and the line after it names its text by that value: one line per choice
				AdvCommand_SelectMessage select = new AdvCommand_SelectMessage(rows[commands.IndexOf(ScriptCommand.SelectMessage)]);
				Assert.Equal("@VALUE1@", select.SetValueNo);
				Assert.Equal("", text.GetParam2TextId(int.Parse(select.TextValueId), 4));
				foreach (string[] row in rows.Where(r => new AdvCommandBase(r).CommandType == ScriptCommand.TalkMessage)) {
					string id = new AdvCommand_TalkMessage(row).TextValueId;
					// a talk line whose id is the choice's value name is checked for text ids 1
					// and 2, one per choice; any other id is read as a number, so "@VALUE1@"
					// checks 1 and 2 while "12" checks 12
					foreach (int textId in id == select.SetValueNo ? new[] { 1, 2 } : new[] { int.Parse(id) }) {
						// "_" is what a text id without a row gives, as the 9999 check below shows
						Assert.NotEqual("_", text.GetParam2TextId(textId, 2));
					}
				}
				// the eye catch is the second-last command, and its character must be the story's
				// charaId
				Assert.Equal(ms.charaId, new AdvCommand_EyeCatch(rows[commands.Count - 2]).CharacterNo);
			}
			Assert.Equal("_", Csv(KotodamaCommon.AdvTextFileName(101)).GetParam2TextId(9999, 2));
		}
	}

	[Collection("game in this process")]
	public class StoryProgressTests {
		/// <summary>
		/// builds an enabled story of chara 1; needStoryId and needCharaLv default to 0
		/// </summary>
		static m_Story Story(int id, int kind, int storyNo, int partNo, int needStoryId = 0, int needCharaLv = 0) {
			return new m_Story { id = id, charaId = 1, kind = kind, storyNo = storyNo, partNo = partNo, needStoryId = needStoryId, needCharaLv = needCharaLv, enable = 1 };
		}

		[Fact]
		public void TheListsShowTheShowableStoriesAndMarkTheReadableOnesNotClearedYet() {
			// 101 to 103 are parts 1 to 3 of main chapter 1, each needing the one before and 103
			// also level 5; 111 is a kind 2 chapter, and 201 opens main chapter 2
			GameData.Master(Story(101, 1, 1, 1), Story(102, 1, 1, 2, 101), Story(103, 1, 1, 3, 102, 5), Story(111, 2, 1, 1), Story(201, 1, 2, 1));
			// 101 and 111 are cleared, 102 is readable but not cleared, 103 is only showable, and
			// 201 has no user entry
			GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1, lv = 1 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 101, showableTime = 1, readableTime = 1, clearedTime = 5 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 102, showableTime = 1, readableTime = 1 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 103, showableTime = 1 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 111, showableTime = 1, readableTime = 1, clearedTime = 5 });
			});
			StoryProgress progress = new GameObject("story").AddComponent<StoryProgress>();

			// chapters by their first part; chapter 2 is not showable yet
			Assert.Equal(new[] { 101 }, progress.StoryList(StoryKind.Main).Select(p => p.id));
			Assert.Equal(new[] { 101, 102, 103 }, progress.StoryPartList(StoryKind.Main, 1).Select(p => p.id));
			Assert.Equal(3, progress.StoryPartCount(StoryKind.Main, 1));

			// new: readable and not cleared
			Assert.False(progress.StoryUserNewCheck(101));
			Assert.True(progress.StoryUserNewCheck(102));
			Assert.False(progress.StoryUserNewCheck(103));
			Assert.True(progress.StoryUserNewCheck2StoryNo(StoryKind.Main, 1));
			// the only kind 2 story, 111, is cleared, so that kind has nothing new or unread
			Assert.False(progress.StoryUserNewCheck2StoryNo(StoryKind.Sub, 1));
			Assert.Equal(102, progress.StoryUserNoReadStory(StoryKind.Main).id);
			Assert.Null(progress.StoryUserNoReadStory(StoryKind.Sub));
			Assert.True(progress.IsNewStory());

			// what a story not readable yet waits for
			Assert.True(StoryCalc.StoryUserClear(101));
			Assert.False(StoryCalc.CheckStoryRead(103));
			// while 102 is not cleared and the level is 1, 103 gives this text id
			Assert.Equal(52003031, StoryCalc.CheckStoryReadTextId(103));
			// the second setup clears 102 but keeps level 1, under 103's needed 5, so the text id
			// changes
			GameData.User(u => {
				u.u_charaArr.Add(new u_Chara { charaId = 1, lv = 1 });
				u.u_storyArr.Add(new u_Story { charaId = 1, storyId = 102, clearedTime = 5 });
			});
			Assert.Equal(52003032, StoryCalc.CheckStoryReadTextId(103));
		}
	}
}
