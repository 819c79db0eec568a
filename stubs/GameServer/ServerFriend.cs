// Game server stand-in: the manager page (profile edit, invitation code, another player's data) and friends (list, offers, search).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		static bool IsOpen(s_FriendOffer p) {
			return p.state == (int)s_FriendOffer.State.None || p.state == (int)s_FriendOffer.State.Looked;
		}

		bool IsFriend(int a, int b) {
			return state.friendOffers.Any(p => p.state == (int)s_FriendOffer.State.Ok && ((p.fromUserId == a && p.toUserId == b) || (p.fromUserId == b && p.toUserId == a)));
		}

		s_FriendOffer OpenOffer(int from, int to) {
			return state.friendOffers.FirstOrDefault(p => IsOpen(p) && p.fromUserId == from && p.toUserId == to);
		}

		/// <summary>Counts the user's friends and offers again into u_friend.</summary>
		u_Friend FriendCounts(UserDataSet user) {
			int id = user.u_user[0].id;
			u_Friend uf = user.u_friendArr[0];
			uf.num = state.friendOffers.Count(p => p.state == (int)s_FriendOffer.State.Ok && (p.fromUserId == id || p.toUserId == id));
			uf.offerNum = state.friendOffers.Count(p => IsOpen(p) && p.fromUserId == id);
			uf.offeredNum = state.friendOffers.Count(p => IsOpen(p) && p.toUserId == id);
			return uf;
		}

		MinUserDataSet MinUser(UserDataSet viewer, UserDataSet other) {
			MinUserDataSet row = new MinUserDataSet { u_user = other.u_user[0], u_chara = NowChara(other), u_serif = FavSerif(other) };
			FriendView(viewer, other, row);
			return row;
		}

		/// <summary>The users of these ids as the viewer sees them; none: null, as the client takes an empty list.</summary>
		List<MinUserDataSet> MinUsers(UserDataSet viewer, IEnumerable<int> ids) {
			List<MinUserDataSet> list = ids.Where(id => state.users.ContainsKey(id)).Select(id => MinUser(viewer, state.users[id])).ToList();
			return list.Count == 0 ? null : list;
		}

		// ---- the manager page ----

		HttpRecvData_manager_Edit manager_Edit(HttpSendData_manager_Edit request) {
			UserDataSet user = User(request);
			HttpRecvData_manager_Edit answer = new HttpRecvData_manager_Edit();
			answer.ngName = string.IsNullOrWhiteSpace(request.name);
			answer.ngIntroduction = string.IsNullOrWhiteSpace(request.introduction);
			if (answer.ngName || answer.ngIntroduction) {
				answer.r = HttpRecvDataBase.RCode.ManagerEditFailed;
				return answer;
			}
			user.u_user[0].name = request.name;
			user.u_user[0].introduction = request.introduction;
			answer.name = request.name;
			answer.introduction = request.introduction;
			return answer;
		}

		HttpRecvData_start_Invite start_Invite(HttpSendData_start_Invite request) {
			UserDataSet user = User(request);
			HttpRecvData_start_Invite answer = new HttpRecvData_start_Invite();
			UserDataSet owner = InviteOwner(request.inviteCode);
			u_Invite invite = user.u_inviteArr[0];
			if (owner == null || owner == user || !string.IsNullOrEmpty(invite.usedCode) || owner.u_inviteArr[0].num >= General.inviteLimit) {
				answer.r = Refused;
				return answer;
			}
			invite.usedCode = request.inviteCode;
			owner.u_inviteArr[0].num++;
			GivePrizeSet(user, General.inviteesPrizeSetId, 0, 0);
			GivePrizeSet(owner, General.inviterPrizeSetId, 0, 0);
			answer.inviteCode = request.inviteCode;
			CountBox(user, out answer.reportNum, out answer.presentNum, out answer.reportNew);
			return answer;
		}

		HttpRecvData_data_GetEnemyData data_GetEnemyData(HttpSendData_data_GetEnemyData request) {
			UserDataSet user = User(request);
			HttpRecvData_data_GetEnemyData answer = new HttpRecvData_data_GetEnemyData();
			if (!state.users.TryGetValue(request.enemyUserId, out UserDataSet other)) {
				answer.r = Refused;
				return answer;
			}
			int me = user.u_user[0].id, him = request.enemyUserId;
			UserDataSet.FriendState st = IsFriend(me, him) ? UserDataSet.FriendState.Friend
				: OpenOffer(me, him) != null ? UserDataSet.FriendState.Offer
				: OpenOffer(him, me) != null ? UserDataSet.FriendState.Offered
				: UserDataSet.FriendState.None;
			answer.userDataSet = Copy(other);
			answer.userDataSet.u_leagueEnemyMinUserDataSetArr = new List<u_LeagueEnemyMinUserDataSet>();
			answer.userDataSet.friendStateArr = new List<UserDataSet.FriendState> { st };
			return answer;
		}

		// ---- friends ----

		HttpRecvData_friend_List friend_List(HttpSendData_friend_List request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id;
			HttpRecvData_friend_List answer = new HttpRecvData_friend_List();
			answer.minFriendDataArr = MinUsers(user, state.friendOffers.Where(p => p.state == (int)s_FriendOffer.State.Ok && (p.fromUserId == me || p.toUserId == me))
				.Select(p => p.fromUserId == me ? p.toUserId : p.fromUserId));
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		// the offers the user has made
		HttpRecvData_friend_OfferList friend_OfferList(HttpSendData_friend_OfferList request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id;
			HttpRecvData_friend_OfferList answer = new HttpRecvData_friend_OfferList();
			answer.minFriendDataArr = MinUsers(user, state.friendOffers.Where(p => IsOpen(p) && p.fromUserId == me).Select(p => p.toUserId));
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		// the offers made to the user: now looked at
		HttpRecvData_friend_OfferedList friend_OfferedList(HttpSendData_friend_OfferedList request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id;
			HttpRecvData_friend_OfferedList answer = new HttpRecvData_friend_OfferedList();
			List<s_FriendOffer> offers = state.friendOffers.Where(p => IsOpen(p) && p.toUserId == me).ToList();
			foreach (s_FriendOffer p in offers) p.state = (int)s_FriendOffer.State.Looked;
			answer.minFriendDataArr = MinUsers(user, offers.Select(p => p.fromUserId));
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		HttpRecvData_friend_Search friend_Search(HttpSendData_friend_Search request) {
			UserDataSet user = User(request);
			HttpRecvData_friend_Search answer = new HttpRecvData_friend_Search();
			answer.productionName = request.productionName;
			UserDataSet found = state.users.Values.FirstOrDefault(u => u.u_user[0].productionName == request.productionName);
			if (found != null) answer.minFriendData = MinUser(user, found);
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		HttpRecvData_friend_Offer friend_Offer(HttpSendData_friend_Offer request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id, him = request.toUserId;
			HttpRecvData_friend_Offer answer = new HttpRecvData_friend_Offer();
			answer.toUserId = him;
			answer.u_friend = FriendCounts(user);
			if (!state.users.TryGetValue(him, out UserDataSet other) || him == me) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferUserNotExist;
			} else if (IsFriend(me, him)) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferFriendNow;
			} else if (OpenOffer(me, him) != null || OpenOffer(him, me) != null) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferOfferNow;
			} else if (answer.u_friend.offerNum >= General.friendOfferNumMax) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferOfferNumMax;
			} else if (answer.u_friend.num >= answer.u_friend.numMax) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferMyNumMax;
			} else if (FriendCounts(other).num >= other.u_friendArr[0].numMax) {
				answer.r = HttpRecvDataBase.RCode.FriendOfferHisNumMax;
			}
			if (answer.r != 0) return answer;
			state.friendOffers.Add(new s_FriendOffer { fromUserId = me, toUserId = him, state = (int)s_FriendOffer.State.None, regTime = Now });
			FriendCounts(other);
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		HttpRecvData_friend_OfferCancel friend_OfferCancel(HttpSendData_friend_OfferCancel request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id, him = request.toUserId;
			HttpRecvData_friend_OfferCancel answer = new HttpRecvData_friend_OfferCancel();
			answer.toUserId = him;
			s_FriendOffer offer = OpenOffer(me, him);
			if (offer == null) {
				answer.r = IsFriend(me, him) ? HttpRecvDataBase.RCode.FriendOfferAlreadyFriend : HttpRecvDataBase.RCode.FriendOfferNotExist;
				return answer;
			}
			offer.state = (int)s_FriendOffer.State.Cancel;
			if (state.users.TryGetValue(him, out UserDataSet other)) FriendCounts(other);
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		HttpRecvData_friend_Agree friend_Agree(HttpSendData_friend_Agree request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id, him = request.fromUserId;
			HttpRecvData_friend_Agree answer = new HttpRecvData_friend_Agree();
			answer.fromUserId = him;
			answer.agree = request.agree;
			answer.u_friend = FriendCounts(user);
			s_FriendOffer offer = OpenOffer(him, me);
			if (!state.users.TryGetValue(him, out UserDataSet other)) {
				answer.r = HttpRecvDataBase.RCode.FriendAgreeUserNotExist;
			} else if (offer == null) {
				answer.r = HttpRecvDataBase.RCode.FriendAgreeNotOffer;
			} else if (request.agree && answer.u_friend.num >= answer.u_friend.numMax) {
				answer.r = HttpRecvDataBase.RCode.FriendAgreeMyNumMax;
			} else if (request.agree && FriendCounts(other).num >= other.u_friendArr[0].numMax) {
				answer.r = HttpRecvDataBase.RCode.FriendAgreeHisNumMax;
			}
			if (answer.r != 0) return answer;
			offer.state = (int)(request.agree ? s_FriendOffer.State.Ok : s_FriendOffer.State.Ng);
			FriendCounts(other);
			answer.u_friend = FriendCounts(user);
			return answer;
		}

		HttpRecvData_friend_Break friend_Break(HttpSendData_friend_Break request) {
			UserDataSet user = User(request);
			int me = user.u_user[0].id, him = request.friendUserId;
			HttpRecvData_friend_Break answer = new HttpRecvData_friend_Break();
			answer.friendUserId = him;
			List<s_FriendOffer> friendship = state.friendOffers.Where(p => p.state == (int)s_FriendOffer.State.Ok && ((p.fromUserId == me && p.toUserId == him) || (p.fromUserId == him && p.toUserId == me))).ToList();
			if (friendship.Count == 0) {
				answer.r = HttpRecvDataBase.RCode.FriendBreakNotFriend;
				return answer;
			}
			foreach (s_FriendOffer p in friendship) p.state = (int)s_FriendOffer.State.Cancel;
			if (state.users.TryGetValue(him, out UserDataSet other)) FriendCounts(other);
			FriendCounts(user);
			return answer;
		}
	}
}
