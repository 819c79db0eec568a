// Game server stand-in: the lesson (drawing serif cards) and the card scene (decks, selling, converting, levelling up, the favourite card).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		const int LessonTicket = 110001;

		readonly Random lessonRandom = new Random();

		/// <summary>A new user also holds the first five cards of the other characters (the card scene keeps at least 15 cards)
		/// and a ticket of the event lesson; the first card of its deck is its favourite.</summary>
		void NewUser_Cards(UserDataSet user) {
			foreach (m_Deck deck in Mst<m_Deck>()) {
				string[] pairs = deck.serifDeck.Split(';');
				for (int i = 0; i + 1 < pairs.Length; i += 2) {
					AddSerif(user, int.Parse(pairs[i]), 0);
				}
			}
			Item(user, LessonTicket).num++;
			user.u_user[0].favSerifId = user.u_deckArr.Select(p => p.serifId).FirstOrDefault();
		}

		/// <summary>Adds n copies of a card (0: only if not held yet); true if the card is new to the user.</summary>
		bool AddSerif(UserDataSet user, int serifId, int n) {
			u_Serif s = user.u_serifArr.FirstOrDefault(p => p.serifId == serifId);
			if (s != null) {
				s.num += n;
				s.getNum += n;
				return false;
			}
			user.u_serifArr.Add(new u_Serif { serifId = serifId, lv = 1, num = Math.Max(n, 1), getNum = Math.Max(n, 1), regTime = Now });
			return true;
		}

		// one row by its rate
		static T ByRate<T>(Random random, List<T> rows, Func<T, int> rate) {
			int r = random.Next(Math.Max(1, rows.Sum(rate)));
			foreach (T row in rows) {
				r -= rate(row);
				if (r < 0) return row;
			}
			return rows.Last();
		}

		HttpRecvData_lesson_Attend lesson_Attend(HttpSendData_lesson_Attend request) {
			UserDataSet user = User(request);
			HttpRecvData_lesson_Attend answer = new HttpRecvData_lesson_Attend();
			m_Lesson lesson = Mst<m_Lesson>().FirstOrDefault(p => p.id == request.lessonId && p.enable != 0);
			List<m_LessonLineupRate> lineups = Mst<m_LessonLineupRate>().Where(p => lesson != null && p.lessonId == lesson.id).ToList();
			if (lesson == null || lineups.Count == 0 || request.num <= 0) {
				answer.r = Refused;
				return answer;
			}
			// a lesson of one student goes num times; the others once, with all their students
			int times = lesson.kind == 1 ? request.num : 1;
			if (request.resourceType == (int)HttpSendData_lesson_Attend.ResourceType.Item) {
				u_Item item = user.u_itemArr.FirstOrDefault(p => p.itemId == lesson.itemId);
				if (lesson.itemId == 0 || item == null || item.num < lesson.itemVol * times) {
					answer.r = Refused;
					return answer;
				}
				item.num -= lesson.itemVol * times;
				answer.u_itemArr = new List<u_Item> { item };
				answer.delItemId = item.itemId;
				answer.delItemNum = lesson.itemVol * times;
			} else {
				if (lesson.pointKind == 0 || !Spend(user, lesson.pointKind, lesson.pointVol * times)) {
					answer.r = Refused;
					return answer;
				}
				answer.pointKind = lesson.pointKind;
				answer.u_pointArr = user.u_pointArr;
			}
			answer.resourceType = request.resourceType;

			// each student: a lineup by its rate, then a card of the lineup by its rate
			List<u_Serif> got = new List<u_Serif>();
			for (int i = 0; i < lesson.outNum * times; i++) {
				m_LessonLineupRate lineup = ByRate(lessonRandom, lineups, p => p.rate);
				List<m_LessonSerifRate> serifs = Mst<m_LessonSerifRate>().Where(p => p.lessonLineupId == lineup.lessonLineupId).ToList();
				if (serifs.Count == 0) continue;
				int serifId = ByRate(lessonRandom, serifs, p => p.rate).serifId;
				u_Serif row = got.FirstOrDefault(p => p.serifId == serifId);
				if (row == null) got.Add(row = new u_Serif { serifId = serifId, lv = 1, isNew = !user.u_serifArr.Any(p => p.serifId == serifId) });
				row.getNum++;
				AddSerif(user, serifId, 1);
			}

			u_Lesson ul = user.u_lessonArr.FirstOrDefault(p => p.lessonId == lesson.id);
			if (ul == null) user.u_lessonArr.Add(ul = new u_Lesson { lessonId = lesson.id });
			ul.num += times;
			answer.u_lesson = ul;
			answer.showPrizeLessonResult = new ShowPrize { u_serifArr = got };
			answer.u_serifArr = user.u_serifArr.Where(p => got.Any(g => g.serifId == p.serifId)).ToList();
			answer.u_user = user.u_user[0];
			return answer;
		}

		// ---- the card scene ----

		HttpRecvData_serif_Dispose serif_Dispose(HttpSendData_serif_Dispose request) {
			UserDataSet user = User(request);
			HttpRecvData_serif_Dispose answer = new HttpRecvData_serif_Dispose();
			List<u_Serif> cards = user.u_serifArr.Where(p => request.serifIdList != null && request.serifIdList.Contains(p.serifId)).ToList();
			if (cards.Count == 0 || cards.Count != request.serifIdList.Distinct().Count() || cards.Any(p => p.serifId == user.u_user[0].favSerifId)) {
				answer.r = Refused;
				return answer;
			}
			int gain = 0;
			foreach (u_Serif s in cards) {
				m_Serif ms = Mst<m_Serif>().First(p => p.id == s.serifId);
				if (request.type == u_Serif.DisposeType.Money) {
					// the card's price (Card.Price)
					gain += ms.basePrice + ms.basePrice * General.serifDisposeMoneyCoef * (s.lv - 1) / 1000;
				} else {
					// the crystals of its rarity (Card.ToCrystal)
					m_SerifCrystalNum mc = Mst<m_SerifCrystalNum>().FirstOrDefault(p => p.rarity == ms.rarity);
					gain += mc == null ? 0 : mc.num * s.lv / 1000;
				}
				user.u_serifArr.Remove(s);
				user.u_deckArr.RemoveAll(p => p.serifId == s.serifId);
			}
			Point(user, request.type == u_Serif.DisposeType.Money ? PointMoney : PointCrystal).vol += gain;
			answer.serifIdList = cards.Select(p => p.serifId).ToList();
			answer.type = request.type;
			answer.u_pointArr = user.u_pointArr;
			return answer;
		}

		HttpRecvData_serif_LevelUp serif_LevelUp(HttpSendData_serif_LevelUp request) {
			UserDataSet user = User(request);
			HttpRecvData_serif_LevelUp answer = new HttpRecvData_serif_LevelUp();
			u_Serif s = user.u_serifArr.FirstOrDefault(p => p.serifId == request.serifId);
			m_Serif ms = Mst<m_Serif>().FirstOrDefault(p => p.id == request.serifId);
			m_SerifGrow grow = s == null || ms == null ? null : Mst<m_SerifGrow>().FirstOrDefault(p => p.type == ms.serifGrowType && p.lv == s.lv);
			m_SerifGrow next = grow == null ? null : Mst<m_SerifGrow>().FirstOrDefault(p => p.type == ms.serifGrowType && p.lv == s.lv + 1);
			if (next == null) {
				answer.r = Refused;
				return answer;
			}
			// the copies held go into the level; the missing ones are paid in crystals (Card.LvUpCrystal)
			m_SerifCrystalNum mc = Mst<m_SerifCrystalNum>().FirstOrDefault(p => p.rarity == ms.rarity + 100);
			int missing = Math.Max(0, grow.nextSerifNum - s.num);
			if (!Spend(user, PointCrystal, (mc == null ? 0 : mc.num) * missing)) {
				answer.r = Refused;
				return answer;
			}
			s.lv++;
			s.num += missing;
			answer.serifId = s.serifId;
			answer.u_serifArr = new List<u_Serif> { s };
			answer.u_pointArr = user.u_pointArr;
			return answer;
		}

		HttpRecvData_serif_Favorite serif_Favorite(HttpSendData_serif_Favorite request) {
			UserDataSet user = User(request);
			HttpRecvData_serif_Favorite answer = new HttpRecvData_serif_Favorite();
			if (!user.u_serifArr.Any(p => p.serifId == request.serifId)) {
				answer.r = Refused;
				return answer;
			}
			user.u_user[0].favSerifId = request.serifId;
			answer.serifId = request.serifId;
			return answer;
		}

		/// <summary>serif_Deck, serif_DeckMulti and serif_DeckDefNo: decks by number (General.deckNum to a character), the default deck.</summary>
		HttpRecvData_serif_Deck serif_Deck(HttpSendData_serif_Deck request) {
			UserDataSet user = User(request);
			HttpRecvData_serif_Deck answer = new HttpRecvData_serif_Deck();
			Dictionary<string, List<int>> decks = request.serifIdListDict ?? new Dictionary<string, List<int>>();
			if (decks.Values.Any(ids => ids.Count > General.deckMaxNum || ids.Distinct().Count() != ids.Count || ids.Any(id => !user.u_serifArr.Any(p => p.serifId == id)))) {
				answer.r = Refused;
				return answer;
			}
			foreach (KeyValuePair<string, List<int>> deck in decks) {
				int deckNo = int.Parse(deck.Key);
				int charaId = (deckNo - 1) / General.deckNum + 1;
				int no = (deckNo - 1) % General.deckNum + 1;
				user.u_deckArr.RemoveAll(p => p.charaId == charaId && p.no == no);
				user.u_deckArr.AddRange(deck.Value.Select(id => new u_Deck { charaId = charaId, no = no, serifId = id }));
			}
			if (request.defDeckNo > 0) {
				u_Chara chara = NowChara(user);
				chara.defDeckNo = request.defDeckNo;
			}
			answer.serifIdListDict = decks;
			answer.defDeckNo = request.defDeckNo;
			return answer;
		}
	}
}
