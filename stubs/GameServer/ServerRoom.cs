// Game server stand-in: the room (status points, coordinates, dress abilities, presents to the character).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		const int ItemKindAbility = 21;

		readonly Random roomRandom = new Random();

		/// <summary>A new user's character starts with a few status points, a stage dress worn in its coordinate 2, presents and ability kits.</summary>
		void NewUser_Room(UserDataSet user) {
			u_Chara c = NowChara(user);
			c.statusPoint = 5;
			m_Dress stage = Mst<m_Dress>().FirstOrDefault(p => p.charaId == c.charaId && p.id >= 150000 && p.id < 160000);
			u_Coordi first = user.u_coordiArr.FirstOrDefault(p => p.charaId == c.charaId && p.no == 1);
			if (stage != null && first != null) {
				user.u_dressArr.Add(new u_Dress { dressId = stage.id, lv = 1 });
				u_Coordi second = new u_Coordi { charaId = c.charaId, no = 2 };
				first.copy2existingObj(second);
				second.no = 2;
				SetCoordiDress(second, stage);
				user.u_coordiArr.Add(second);
			}
			foreach (m_Gift g in Mst<m_Gift>().Where(p => p.charaId == c.charaId)) Item(user, g.itemId).num += 5;
			foreach (m_Item mi in Mst<m_Item>().Where(p => p.kind1 == ItemKindAbility)) Item(user, mi.id).num += 3;
		}

		// the coordinate's field of the dress's category (the baseline's clothes are category 2)
		static void SetCoordiDress(u_Coordi co, m_Dress md) {
			switch (md.cate) {
			case 1: co.hairDressId = md.id; break;
			case 2: case 3: co.clotheDressId = md.id; break;
			case 4: co.handDressId = md.id; break;
			case 5: co.legDressId = md.id; break;
			case 6: co.acceHeadDressId = md.id; break;
			case 7: co.acceFaceDressId = md.id; break;
			case 8: co.acceBodyDressId = md.id; break;
			case 9: co.acceHandDressId = md.id; break;
			case 10: co.acceEarDressId = md.id; break;
			case 11: co.acceMouthDressId = md.id; break;
			}
		}

		HttpRecvData_chara_AllotStatus chara_AllotStatus(HttpSendData_chara_AllotStatus request) {
			UserDataSet user = User(request);
			HttpRecvData_chara_AllotStatus answer = new HttpRecvData_chara_AllotStatus();
			u_Chara c = NowChara(user);
			int[] points = { request.happy, request.angry, request.sorry, request.funny, request.love, request.hate, request.desire, request.brave };
			if (points.Any(p => p < 0) || points.Sum() == 0 || points.Sum() > c.statusPoint) {
				answer.r = Refused;
				return answer;
			}
			c.happy += request.happy;
			c.angry += request.angry;
			c.sorry += request.sorry;
			c.funny += request.funny;
			c.love += request.love;
			c.hate += request.hate;
			c.desire += request.desire;
			c.brave += request.brave;
			c.statusPoint -= points.Sum();
			answer.u_chara = c;
			return answer;
		}

		HttpRecvData_dress_ChangeDress dress_ChangeDress(HttpSendData_dress_ChangeDress request) {
			UserDataSet user = User(request);
			HttpRecvData_dress_ChangeDress answer = new HttpRecvData_dress_ChangeDress();
			u_Chara c = NowChara(user);
			List<m_Dress> dresses = request.dressIdArr.Select(id => Mst<m_Dress>().FirstOrDefault(p => p.id == id)).ToList();
			if (request.no < 1 || request.no > user.u_user[0].coordiLimit || dresses.Any(p => p == null || p.charaId != c.charaId || !user.u_dressArr.Any(d => d.dressId == p.id))) {
				answer.r = Refused;
				return answer;
			}
			u_Coordi co = user.u_coordiArr.FirstOrDefault(p => p.charaId == c.charaId && p.no == request.no);
			if (co == null) user.u_coordiArr.Add(co = new u_Coordi { charaId = c.charaId, no = request.no });
			new u_Coordi { no = request.no }.copy2existingObj(co);
			foreach (m_Dress md in dresses) SetCoordiDress(co, md);
			if (request.defNo > 0) c.defCoordiNo = request.defNo;
			answer.no = request.no;
			answer.u_coordi = co;
			answer.defNo = request.defNo;
			return answer;
		}

		HttpRecvData_dress_UpCoordiLimit dress_UpCoordiLimit(HttpSendData_dress_UpCoordiLimit request) {
			UserDataSet user = User(request);
			return BuyLimit(user, new HttpRecvData_dress_UpCoordiLimit(), ref user.u_user[0].coordiLimit, General.coodiMaxNum + General.payCoordiLimit, General.coodiLimitUpPrice);
		}

		// the ability kit (an item, sent in serifIdArr) gives one of the abilities of its rate table
		HttpRecvData_dress_SetAbility dress_SetAbility(HttpSendData_dress_SetAbility request) {
			UserDataSet user = User(request);
			HttpRecvData_dress_SetAbility answer = new HttpRecvData_dress_SetAbility();
			m_Dress md = Mst<m_Dress>().FirstOrDefault(p => p.id == request.dressId);
			int itemId = request.serifIdArr != null && request.serifIdArr.Count == 1 ? request.serifIdArr[0] : 0;
			m_Item mi = Mst<m_Item>().FirstOrDefault(p => p.id == itemId && p.kind1 == ItemKindAbility);
			u_Item ui = user.u_itemArr.FirstOrDefault(p => p.itemId == itemId && p.num > 0);
			m_AbilityGeneRate rate = mi == null ? null : Mst<m_AbilityGeneRate>().FirstOrDefault(p => p.rarity == mi.prm11);
			if (md == null || !user.u_dressArr.Any(p => p.dressId == md.id) || ui == null || rate == null
				|| user.u_abilityArr.Count(p => p.dressId == md.id) >= md.abilitySlotNum || Point(user, PointCrystal).vol < rate.crystal) {
				answer.r = Refused;
				return answer;
			}
			int[] grades = { rate.rate1, rate.rate2, rate.rate3, rate.rate4 };
			int[] tables = { rate.abilityRateNo1, rate.abilityRateNo2, rate.abilityRateNo3, rate.abilityRateNo4 };
			int pick = roomRandom.Next(Math.Max(1, grades.Sum())), grade = 0;
			while (grade < 3 && pick >= grades[grade]) pick -= grades[grade++];
			List<m_AbilityRate> table = Mst<m_AbilityRate>().Where(p => p.no == tables[grade]).ToList();
			int pick2 = roomRandom.Next(Math.Max(1, table.Sum(p => p.rate)));
			m_AbilityRate got = table.FirstOrDefault(p => (pick2 -= p.rate) < 0) ?? table.FirstOrDefault();
			if (got == null) {
				answer.r = Refused;
				return answer;
			}
			ui.num--;
			Point(user, PointCrystal).vol -= rate.crystal;
			u_Ability ua = new u_Ability { dressId = md.id, abilityId = got.abilityId, regTime = Now };
			user.u_abilityArr.Add(ua);
			answer.u_ability = ua;
			answer.serifIdArr = new List<int>();
			answer.abilityRank = HttpRecvData_dress_SetAbility.AbbilityRank.Normal - grade;
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_pointArr = new List<u_Point> { Point(user, PointCrystal) };
			answer.u_itemArr = new List<u_Item> { ui };
			return answer;
		}

		HttpRecvData_dress_DeleteAbility dress_DeleteAbility(HttpSendData_dress_DeleteAbility request) {
			UserDataSet user = User(request);
			HttpRecvData_dress_DeleteAbility answer = new HttpRecvData_dress_DeleteAbility();
			u_Ability ua = user.u_abilityArr.FirstOrDefault(p => p.dressId == request.dressId && p.abilityId == request.abilityId);
			if (ua == null || !Spend(user, PointCrystal, General.abilityDelCrystal)) {
				answer.r = Refused;
				return answer;
			}
			user.u_abilityArr.Remove(ua);
			answer.dressId = request.dressId;
			answer.abilityId = request.abilityId;
			answer.u_user = user.u_user[0];
			answer.u_chara = NowChara(user);
			answer.u_pointArr = new List<u_Point> { Point(user, PointCrystal) };
			return answer;
		}

		// the present raises the relationship (its levels up to the rank's maximum); each level reached gives its prize set at once, shown by the room's reward window
		HttpRecvData_chara_PresentToChara chara_PresentToChara(HttpSendData_chara_PresentToChara request) {
			UserDataSet user = User(request);
			HttpRecvData_chara_PresentToChara answer = new HttpRecvData_chara_PresentToChara();
			u_Chara c = NowChara(user);
			m_Gift gift = Mst<m_Gift>().FirstOrDefault(p => p.itemId == request.itemId && p.charaId == c.charaId);
			if (gift == null || request.num < 1 || !Spend(user, PointItem, request.num, request.itemId)) {
				answer.r = Refused;
				return answer;
			}
			c.relashipExp += gift.relashipExpVol * request.num;
			int maxLv = Mst<m_CharaLv>().Where(p => p.id == c.lv).Select(p => p.maxRelashipLv).FirstOrDefault();
			m_RerashipLv next;
			List<ShowPrize> got = new List<ShowPrize>();
			while (c.relashipLv < maxLv && (next = Mst<m_RerashipLv>().FirstOrDefault(p => p.id == c.relashipLv)) != null && c.relashipExp >= next.exp) {
				c.relashipLv++;
				got.AddRange(ShopGive(user, Mst<m_RerashipLv>().Where(p => p.id == c.relashipLv).Select(p => p.prizeSetId).FirstOrDefault(), null));
			}
			if (got.Count > 0) answer.showPrizeRelaship = got;
			answer.u_user = user.u_user[0];
			answer.u_chara = c;
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = new List<u_Item> { Item(user, request.itemId) };
			return answer;
		}
	}
}
