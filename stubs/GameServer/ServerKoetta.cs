// Game server stand-in: koetta, the characters' talks. A talk (m_KoettaPost.talkId) posts one of its posts
// after its wait; a character's post goes on to the talk nextTalkId1, a player's post (charaId 0) waits for
// the choice that names the next talk; nextTalkId1 0 ends the talk. Typed text starts the group's player theme.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		const int KoettaSidePlayer = 2;

		/// <summary>Each group of the master, with the first of its character themes started a little before now.</summary>
		void NewUser_Koetta(UserDataSet user) {
			foreach (m_KoettaGroup mg in Mst<m_KoettaGroup>()) {
				u_KoettaGroup ug = new u_KoettaGroup { groupId = mg.id };
				user.u_koettaGroupArr.Add(ug);
				m_KoettaTheme theme = Mst<m_KoettaTheme>().Where(p => p.groupId == mg.id && p.side != KoettaSidePlayer).OrderBy(p => p.priority).FirstOrDefault();
				if (theme == null) continue;
				ug.themeId = theme.id;
				KoettaTalk(user, mg.id, theme.firstTalkId, Now - 600);
			}
		}

		/// <summary>Posts the talk and the ones it goes on to, from that time; returns the new posts.</summary>
		List<u_KoettaPost> KoettaTalk(UserDataSet user, int groupId, int talkId, int time) {
			List<u_KoettaPost> posts = new List<u_KoettaPost>();
			while (talkId != 0) {
				m_KoettaPost mp = Mst<m_KoettaPost>().FirstOrDefault(p => p.talkId == talkId);
				if (mp == null) break;
				// one post a second at most: the time names the post
				time = Math.Max(time + mp.postWaitSec, user.u_koettaPostArr.Where(p => p.groupId == groupId).Select(p => p.time + 1).DefaultIfEmpty(0).Max());
				u_KoettaPost up = new u_KoettaPost { groupId = groupId, postId = mp.id, time = time };
				user.u_koettaPostArr.Add(up);
				posts.Add(up);
				talkId = mp.charaId == 0 ? 0 : mp.nextTalkId1;
			}
			return posts;
		}

		HttpRecvData_koetta_Look koetta_Look(HttpSendData_koetta_Look request) {
			UserDataSet user = User(request);
			HttpRecvData_koetta_Look answer = new HttpRecvData_koetta_Look();
			answer.u_koettaGroupArr = new List<u_KoettaGroup>();
			foreach (KeyValuePair<string, int> look in request.lookTimeArr ?? new Dictionary<string, int>()) {
				u_KoettaGroup ug = user.u_koettaGroupArr.FirstOrDefault(p => p.groupId.ToString() == look.Key);
				if (ug == null) continue;
				ug.lookTime = look.Value;
				answer.u_koettaGroupArr.Add(ug);
			}
			return answer;
		}

		HttpRecvData_koetta_Choice koetta_Choice(HttpSendData_koetta_Choice request) {
			UserDataSet user = User(request);
			HttpRecvData_koetta_Choice answer = new HttpRecvData_koetta_Choice();
			// the player's post that waits for this choice
			u_KoettaPost up = user.u_koettaPostArr.FirstOrDefault(p => p.groupId == request.groupId && p.time == request.time && p.choice == 0);
			m_KoettaPost mp = up == null ? null : Mst<m_KoettaPost>().FirstOrDefault(p => p.id == up.postId && p.charaId == 0);
			int next = mp == null ? 0 : new[] { 0, mp.nextTalkId1, mp.nextTalkId2, mp.nextTalkId3 }.ElementAtOrDefault(request.choice);
			if (next == 0) {
				answer.r = Refused;
				return answer;
			}
			up.choice = request.choice;
			answer.groupId = request.groupId;
			answer.u_koettaPostArr = new List<u_KoettaPost> { up };
			answer.u_koettaPostArr.AddRange(KoettaTalk(user, request.groupId, next, Now));
			answer.u_koettaProvisionalPostArr = new List<u_KoettaPost>();
			return answer;
		}

		HttpRecvData_koetta_Input koetta_Input(HttpSendData_koetta_Input request) {
			UserDataSet user = User(request);
			HttpRecvData_koetta_Input answer = new HttpRecvData_koetta_Input();
			u_KoettaGroup ug = user.u_koettaGroupArr.FirstOrDefault(p => p.groupId == request.groupId);
			if (ug == null || string.IsNullOrEmpty(request.input)) {
				answer.r = Refused;
				return answer;
			}
			// the typed post, then the character's answer (the group's player theme)
			u_KoettaPost up = new u_KoettaPost { groupId = ug.groupId, text = request.input, time = Math.Max(Now, user.u_koettaPostArr.Where(p => p.groupId == ug.groupId).Select(p => p.time + 1).DefaultIfEmpty(0).Max()) };
			user.u_koettaPostArr.Add(up);
			List<u_KoettaPost> posts = new List<u_KoettaPost> { up };
			m_KoettaTheme theme = Mst<m_KoettaTheme>().FirstOrDefault(p => p.groupId == ug.groupId && p.side == KoettaSidePlayer);
			if (theme != null) posts.AddRange(KoettaTalk(user, ug.groupId, theme.firstTalkId, up.time));
			// the posts reach the client as every answer's koetta data
			answer.koettaDataSetArr = new List<KoettaDataSet> {
				new KoettaDataSet { u_koettaGroup = ug, u_koettaPostArr = posts, u_koettaProvisionalPostArr = new List<u_KoettaPost>() },
			};
			return answer;
		}
	}
}
