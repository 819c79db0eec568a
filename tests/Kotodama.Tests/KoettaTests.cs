/*
 * A Player-driven test answers a character's post by tapping a choice and then checks the talk,
 * the send button and the top list. KoettaProgressTests runs the game in this process instead: it
 * builds master posts and a user's post log, then reads unread counts, post types and next-post
 * times from KoettaProgress. The second Posts call stands for the log as it comes back after the
 * answer. NextPostUpCheck, NewPostList and NextPostUpCheck must run in that order, because the new
 * posts are reported once and then no longer count as new.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Kotodama.Tests {

	public class KoettaTests {
		[Fact]
		public void AnsweringAPostByAChoiceShowsTheCharactersNextPost() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap koettaButton");
				// Frames let the Player advance its animations and loading before the list is
				// read; without them the items may not be built yet.
				player.Send("frames 60");
				// the first talk waits for an answer, the second has a post not read yet
				Assert.Contains("ReturnObj", player.Send("show topScrollView/ScrollItem0"));
				// The second talk shows one unread post on its item.
				Assert.Contains("UnReadNumLabel: 1", player.Send("show topScrollView/ScrollItem1"));

				player.Send("tap topScrollView/ScrollItem0");
				player.Send("frames 60");
				Assert.Contains("すばる / おはようございます、プロデューサー！", player.Send("show sview"));
				Assert.Equal("ダンスの練習をしよう", player.Send("show selectBtnLabel2"));
				// The choice buttons are tapped only after talkBtn, and sview is read once the
				// choice is made.
				player.Send("tap talkBtn");
				player.Send("tap selectBtn2");
				string talk = player.Send("show sview");
				Assert.Contains("PlayerObj(Clone): ダンスの練習をしよう", talk);
				Assert.Contains("すばる / ダンスですね！ ストレッチしてきます。", talk);

				// the talk has ended: an answer can be typed, but an empty one cannot be sent
				player.Send("tap talkBtn");
				// A tap on a disabled control returns this text instead of acting, and the
				// unchanged sview on the next line shows that nothing was sent.
				Assert.Equal("inputSendBtn is disabled", player.Send("tap inputSendBtn"));
				Assert.Equal(talk, player.Send("show sview"));

				player.Send("frames 30");
				player.Send("tap backBtn");
				// After going back, the first item shows the character's last reply and no longer
				// waits for an answer.
				player.Send("frames 90");
				string top = player.Send("show topScrollView/ScrollItem0");
				Assert.Contains("InfoLabel: ダンスですね！ ストレッチしてきます。", top);
				Assert.DoesNotContain("ReturnObj", top);
			}
		}
	}

	/// <summary>
	/// The shared xUnit collection keeps these in-process tests from running in parallel with
	/// others in it, since the game's state is static.
	/// </summary>
	[Collection("game in this process")]
	public class KoettaProgressTests {
		/// <summary>
		/// The same id is used for the master group and the user's group, so both must match for
		/// GetUKoettaGroup to find it.
		/// </summary>
		const int Group = 7;

		/// <summary>
		/// Each master post uses its own id as talkId and koettaTextId, so posts 1 to 4 pair with
		/// the texts 1 to 4 built below. A charaId of 0 marks the player's post, and next2 is its
		/// second branch.
		/// </summary>
		static m_KoettaPost Post(int id, int chara, int next1, int next2 = 0) {
			return new m_KoettaPost { id = id, talkId = id, charaId = chara, koettaTextId = id, nextTalkId1 = next1, nextTalkId2 = next2 };
		}

		/// <summary>
		/// Each call builds a whole user data set with group 7 and the given posts, then caches it
		/// where KoettaProgress reads it.
		/// </summary>
		static void Posts(params u_KoettaPost[] posts) {
			UserDataSet user = GameData.User(u => {
				u.u_koettaGroupArr.Add(new u_KoettaGroup { groupId = Group, themeId = 1 });
				u.u_koettaPostArr.AddRange(posts);
			});
			KotodamaDataManager.CacheUserDataSet(user);
		}

		[Fact]
		public void UnreadPostsTheAnswerAwaitedAndTheNextPostFollowTheLog() {
			GameData.Master(new m_KoettaGroup { id = Group, textId = 1 });
			// Post 1 (chara 1) leads to the player's post 2, which branches to 3 or 4; posts 3 and
			// 4 lead nowhere.
			GameData.Master(Post(1, 1, 2), Post(2, 0, 3, 4), Post(3, 1, 0), Post(4, 1, 0));
			GameData.Master(Enumerable.Range(1, 4).Select(i => new m_KoettaText { id = i }).ToArray());
			KotodamaDataManager.nowTime = CommonUtil.deviceTime;	// the phone's clock, as the server's time sets it
			int now = KotodamaDataManager.nowTime;
			// Both posts lie in the past (now - 100 and now - 90), so both are already shown.
			u_KoettaPost greeting = new u_KoettaPost { groupId = Group, postId = 1, time = now - 100 };
			Posts(greeting, new u_KoettaPost { groupId = Group, postId = 2, time = now - 90 });
			KoettaProgress progress = new GameObject("koetta").AddComponent<KoettaProgress>();
			u_KoettaGroup ukg = KoettaProgress.GetUKoettaGroup(Group);

			// the character's post is unread; the player's post waits for a choice
			Assert.Equal(1, progress.GroupUnReadNum(ukg));
			Assert.True(KoettaProgress.NoReadPostFlag);
			Assert.Equal(GroupPostObjInfo.GPOType.UserNotChoice, progress.NowPostInfo(Group).gpoType);
			Assert.Equal(GroupPostObjInfo.GPOType.OtherTalk, progress.LastPostInfo(ukg, false).gpoType);
			// The old list gives the player's post, then the greeting, then a time-stamp row.
			Assert.Equal(new[] { GroupPostObjInfo.GPOType.UserNotChoice, GroupPostObjInfo.GPOType.OtherTalk, GroupPostObjInfo.GPOType.TimeStamp },
				progress.OldPostList(Group).Select(p => p.gpoType));
			// The log has not changed yet, so nothing new is found.
			Assert.False(progress.NextPostUpCheck(Group));

			// the answer comes back: the same post with its choice, the reply, and one more post later on
			Posts(new u_KoettaPost { groupId = Group, postId = 2, time = now - 90, choice = 2 },
				new u_KoettaPost { groupId = Group, postId = 4, time = now - 1 },
				new u_KoettaPost { groupId = Group, postId = 3, time = now + 600 });
			// Post 2 now has choice 2, which goes to its nextTalkId2 of 4. Post 4 (now - 1) is
			// due, and post 3 (now + 600) is still in the future.
			Assert.True(progress.NextPostUpCheck(Group));
			List<GroupPostObjInfo> added = progress.NewPostList(Group);
			Assert.Equal(new[] { GroupPostObjInfo.GPOType.UserChoice, GroupPostObjInfo.GPOType.OtherTalk }, added.Select(p => p.gpoType));
			// The future post 3 is left out, so only posts 2 and 4 are added.
			Assert.Equal(new[] { 2, 4 }, added.Select(p => p.ukPost.postId));
			// NewPostList has taken the new posts, so a second check finds none.
			Assert.False(progress.NextPostUpCheck(Group));
			Assert.True(progress.NowPostInfo(Group).IsTalkEnd);
			// The future post sets both the next post's time stamp and the static NewPostTime.
			Assert.Equal(now + 600, progress.NextUserPostInfo(Group).TimeStamp);
			Assert.Equal(now + 600, KoettaProgress.NewPostTime);

			// looked at now: nothing unread
			ukg.lookTime = now;
			Assert.Equal(0, progress.GroupUnReadNum(ukg));
		}
	}
}
