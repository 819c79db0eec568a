/*
 * Drives the manager and friend scenes with one player. The profile is edited, an empty name is
 * refused, and an invitation code is entered. Then a production is found by name and offered
 * rivalry, and a received offer is approved. FriendRuleTests instead wires a ManagerGameObject's
 * buttons by hand. For each friendship state it caches another player's data and checks which
 * buttons FriendCheck leaves active.
 */
using Xunit;
using UnityEngine;

namespace Kotodama.Tests {

	public class FriendTests {
		[Fact]
		public void TheManagerEditsTheProfileRefusesAnEmptyNameAndTakesAnInvitationCode() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap managerButton");
				player.Send("frames 60");
				Assert.Equal("Taro", player.Send("show nameLabel"));

				player.Send("tap editButton");
				player.Send("input nameInput Saburo");
				player.Send("input introduceInput Hello");
				player.Send("tap editCompButton");
				Assert.Equal("Saburo", player.Send("show nameLabel"));
				Assert.Equal("Hello", player.Send("show introduceLabel"));

				player.Send("tap editButton");
				// Submitting an empty name shows the refusal message, and nameLabel keeps the
				// previous name.
				player.Send("input nameInput ");
				player.Send("tap editCompButton");
				Assert.Equal("変更できませんでした", player.Send("show ManagerMain/systemWindow/SystemLabel"));
				Assert.Equal("Saburo", player.Send("show nameLabel"));

				// another player's invitation code, once
				player.Send("tap ManagerMain/SystemClose");
				player.Send("tap codeInputButton");
				player.Send("input codeTextInput K0009001");
				player.Send("tap codeCheckButton");
				// Once the code is accepted, the info label reports it as entered and the check
				// button turns disabled, so a second entry is blocked.
				Assert.Equal("合言葉は入力済みです", player.Send("show codeiInfoLabel"));
				Assert.Equal("codeCheckButton is disabled", player.Send("tap codeCheckButton"));

				// home greets the new name
				player.Send("tap homeButton");
				player.Send("frames 60");
				Assert.Contains("Saburo", player.Send("show helpBar"));
			}
		}

		[Fact]
		public void AFriendIsSearchedOfferedAndAnOfferApproved() {
			using (PlayerSession player = PlayerSession.AtHome()) {
				player.Send("tap friendButton");
				player.Send("frames 60");

				// a player found by production name, on their manager page, is offered friendship
				player.Send("tap topScrollView/ScrollItem3");
				player.Send("frames 60");
				player.Send("input productInput KazeOffice");
				player.Send("tap searchButton");
				player.Send("frames 60");
				Assert.Equal("manager", player.Send("scene"));
				Assert.Equal("KazeOffice", player.Send("show productLabel"));
				// rivalButton opens a confirmation, and SystemYes sends the offer. The message
				// names the production the offer went to.
				player.Send("tap rivalButton");
				player.Send("tap ManagerMain/SystemYes");
				Assert.Equal("KazeOfficeにライバル申請しました", player.Send("show ManagerMain/systemWindow/SystemLabel"));

				// back on the friend scene: the sent offers, then the offer received, approved, in the friend list
				player.Send("tap ManagerMain/SystemClose");
				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap topScrollView/ScrollItem2");
				player.Send("frames 60");
				// The offer just sent is listed in the request view with the other production's
				// value, name, level and character.
				Assert.Contains("ScrollItem0: 320 / KazeOffice / Lv 1 / ことみ", player.Send("show requestScrollView"));

				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap topScrollView/ScrollItem1");
				player.Send("frames 60");
				// The pending list holds an offer received from another production. Approving it
				// puts that production in the friend list checked below.
				player.Send("tap pendingScrollView/ScrollItem0/approvalButton");
				player.Send("tap FriendMain/SystemYes");
				Assert.Equal("SakuraProとライバルになりました", player.Send("show FriendMain/systemWindow/SystemLabel"));
				player.Send("tap FriendMain/SystemClose");
				player.Send("tap backButton");
				player.Send("frames 60");
				player.Send("tap topScrollView/ScrollItem0");
				player.Send("frames 60");
				Assert.Contains("ScrollItem0: 320 / SakuraPro / Lv 1 / なつひ", player.Send("show listScrollView"));
			}
		}
	}

	/// <summary>
	/// Shares the in-process collection because FriendCheck reads enemy data from the static
	/// KotodamaDataManager cache.
	/// </summary>
	[Collection("game in this process")]
	public class FriendRuleTests {
		static UIButton Button(string name) {
			return new GameObject(name).AddComponent<UIButton>();
		}

		[Fact]
		public void AnotherPlayersPageOffersTheButtonsOfTheFriendship() {
			ManagerGameObject page = new GameObject("page").AddComponent<ManagerGameObject>();
			page.editButton = Button("edit");
			page.codeButton = Button("code");
			page.codeInputButton = Button("codeInput");
			page.rivalButton = Button("rival");
			page.releaseButton = Button("release");
			page.approvalButton = Button("approval");
			page.denialButton = Button("denial");
			page.cancelButton = Button("cancel");
			// Only these six buttons are checked. Each must be active exactly when it is listed
			// for the state.
			UIButton[] buttons = { page.rivalButton, page.cancelButton, page.approvalButton, page.denialButton, page.releaseButton, page.editButton };

			void Check(UserDataSet.FriendState state, params UIButton[] shown) {
				// Each call builds a fresh record for the other player with a single friend state
				// and caches it as the enemy data that FriendCheck reads.
				UserDataSet enemy = GameData.User(u => u.friendStateArr = new System.Collections.Generic.List<UserDataSet.FriendState> { state });
				KotodamaDataManager.CacheEnemyDataSet(enemy);
				page.FriendCheck();
				foreach (UIButton b in buttons) Assert.Equal(System.Array.IndexOf(shown, b) >= 0, b.gameObject.activeSelf);
			}
			// Rival for no tie, cancel for an offer sent, approve and deny for an offer received,
			// release for friends. editButton is never listed, so it must stay hidden in all four
			// states.
			Check(UserDataSet.FriendState.None, page.rivalButton);
			Check(UserDataSet.FriendState.Offer, page.cancelButton);
			Check(UserDataSet.FriendState.Offered, page.approvalButton, page.denialButton);
			Check(UserDataSet.FriendState.Friend, page.releaseButton);
		}
	}
}
