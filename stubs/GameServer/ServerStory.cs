// Game server stand-in: stories read to their end (the next parts open, the story's prize) and the cleared stories.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		HttpRecvData_story_Clear story_Clear(HttpSendData_story_Clear request) {
			UserDataSet user = User(request);
			HttpRecvData_story_Clear answer = new HttpRecvData_story_Clear();
			m_Story ms = Mst<m_Story>().FirstOrDefault(p => p.id == request.storyId);
			if (ms == null) {
				answer.r = Refused;
				return answer;
			}
			answer.storyId = ms.id;
			answer.u_workId = request.u_workId;
			answer.u_storyArr = new List<u_Story>();
			// a work event's story ends its work
			if (request.u_workId > 0) user.u_workArr.RemoveAll(p => p.id == request.u_workId);

			u_Story us = user.u_storyArr.FirstOrDefault(p => p.charaId == ms.charaId && p.storyId == ms.id);
			if (us == null) user.u_storyArr.Add(us = new u_Story { charaId = ms.charaId, storyId = ms.id, showableTime = Now, readableTime = Now });
			answer.u_storyArr.Add(us);
			if (us.clearedTime != 0) return answer;
			us.clearedTime = Now;

			// the stories that wait for this one can be read now
			ShowPrize show = new ShowPrize { newReadableStoryIdArr = new List<int>() };
			foreach (m_Story next in Mst<m_Story>().Where(p => p.needStoryId == ms.id && p.enable != 0)) {
				if (user.u_storyArr.Any(p => p.charaId == next.charaId && p.storyId == next.id)) continue;
				u_Story un = new u_Story { charaId = next.charaId, storyId = next.id, showableTime = Now, readableTime = Now };
				user.u_storyArr.Add(un);
				answer.u_storyArr.Add(un);
				show.newReadableStoryIdArr.Add(next.id);
			}

			// the story's prize (m_Prize): points are added at once, anything else goes to the present box
			m_Prize mp = Mst<m_Prize>().FirstOrDefault(p => p.id == ms.prizeId);
			if (mp != null && user.u_pointArr.Any(p => p.kind == mp.kind)) {
				GivePrize(user, mp.kind, mp.prm1, mp.prm2, show);
				answer.u_pointArr = new List<u_Point> { Point(user, mp.kind) };
			} else if (mp != null) {
				AddToBox(user, u_Prize.Cate.Present, mp.kind, mp.prm1, mp.prm2, 0, 0);
			}
			answer.showPrizeStory = new List<ShowPrize> { show };
			return answer;
		}

		HttpRecvData_story_ClearedList story_ClearedList(HttpSendData_story_ClearedList request) {
			UserDataSet user = User(request);
			HttpRecvData_story_ClearedList answer = new HttpRecvData_story_ClearedList();
			Func<int, List<int>> cleared = chara => user.u_storyArr.Where(p => p.charaId == chara && p.clearedTime != 0).Select(p => p.storyId).ToList();
			answer.chara1 = cleared(1);
			answer.chara2 = cleared(2);
			answer.chara3 = cleared(3);
			answer.chara4 = cleared(4);
			return answer;
		}
	}
}
