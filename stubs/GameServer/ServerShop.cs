// Game server stand-in: the shop (buying with coins and points, the box gacha, coin purchase), serial codes and the transfer password.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer {

	public partial class Server {
		// the transfer password holds for a week
		const int PwLimitSeconds = 7 * 24 * 3600;

		readonly Random boxRandom = new Random();

		/// <summary>Gives the prizes of a prize set at once (not to the present box): what was got, for the client's reward window.</summary>
		List<ShowPrize> ShopGive(UserDataSet user, int prizeSetNo, List<int> prizeIds) {
			List<ShowPrize> got = new List<ShowPrize>();
			foreach (m_Prize mp in PrizeSet(prizeSetNo)) {
				if (prizeIds != null) prizeIds.Add(mp.id);
				ShowPrize show = new ShowPrize();
				GivePrize(user, mp.kind, mp.prm1, mp.prm2, show);
				got.Add(show);
			}
			return got;
		}

		HttpRecvData_shop_Look shop_Look(HttpSendData_shop_Look request) {
			UserDataSet user = User(request);
			HttpRecvData_shop_Look answer = new HttpRecvData_shop_Look();
			answer.shopLineupIdArr = request.shopLineupIdArr ?? new List<int>();
			answer.boxGachaIdArr = request.boxGachaIdArr ?? new List<int>();
			foreach (int id in answer.shopLineupIdArr) {
				u_Shop us = user.u_shopArr.FirstOrDefault(p => p.shopLineupId == id);
				if (us == null) user.u_shopArr.Add(us = new u_Shop { shopLineupId = id });
				us.isNew = false;
			}
			foreach (int id in answer.boxGachaIdArr) BoxGacha(user, id);
			return answer;
		}

		HttpRecvData_shop_Buy shop_Buy(HttpSendData_shop_Buy request) {
			UserDataSet user = User(request);
			HttpRecvData_shop_Buy answer = new HttpRecvData_shop_Buy();
			m_ShopLineup ml = Mst<m_ShopLineup>().FirstOrDefault(p => p.id == request.shopLineupId);
			// unknown, out of its time, or the points are short
			if (ml == null || !(ml.fromTime == ml.toTime || (ml.fromTime <= Now && Now < ml.toTime))
				|| !Spend(user, ml.resourceKind, ml.resourceVol)) {
				answer.r = Refused;
				return answer;
			}
			answer.showPrizeBuy = ShopGive(user, ml.prizeSetId, null);

			u_Shop us = user.u_shopArr.FirstOrDefault(p => p.shopLineupId == ml.id);
			if (us == null) user.u_shopArr.Add(us = new u_Shop { shopLineupId = ml.id });
			us.isNew = false;
			us.latestTime = Now;
			// the counts the lineup limits (ShopProgress.IsSoldOut reads them)
			foreach (KeyValuePair<u_ShopBuyNum.Term, int> limit in new Dictionary<u_ShopBuyNum.Term, int> {
				{ u_ShopBuyNum.Term.Day, ml.maxInDay }, { u_ShopBuyNum.Term.Month, ml.maxInMonth }, { u_ShopBuyNum.Term.Lifetime, ml.maxInLifetime } }.Where(p => p.Value != 0)) {
				u_ShopBuyNum bn = user.u_shopBuyNumArr.FirstOrDefault(p => p.shopLineupId == ml.id && p.term == (int)limit.Key);
				if (bn == null) user.u_shopBuyNumArr.Add(bn = new u_ShopBuyNum { shopLineupId = ml.id, term = (int)limit.Key });
				bn.num++;
			}

			answer.shopLineupId = ml.id;
			answer.pointKind = ml.resourceKind;
			answer.u_shop = us;
			answer.u_shopBuyNumArr = user.u_shopBuyNumArr.Where(p => p.shopLineupId == ml.id).ToList();
			answer.u_user = user.u_user[0];
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			return answer;
		}

		u_BoxGacha BoxGacha(UserDataSet user, int boxGachaId) {
			u_BoxGacha ub = user.u_boxGachaArr.FirstOrDefault(p => p.boxGachaId == boxGachaId);
			if (ub == null) user.u_boxGachaArr.Add(ub = new u_BoxGacha { boxGachaId = boxGachaId });
			return ub;
		}

		/// <summary>What is left in the box: each lineup's prize set as often as it remains.</summary>
		List<int> BoxRemains(UserDataSet user, int boxGachaId) {
			List<int> remains = new List<int>();
			foreach (m_BoxGachaLineup ml in Mst<m_BoxGachaLineup>().Where(p => p.boxGachaId == boxGachaId && (p.fromTime == p.toTime || (p.fromTime <= Now && Now < p.toTime)))) {
				int drawn = user.u_boxGachaLineupArr.Where(p => p.boxGachaId == boxGachaId && p.prizeSetNo == ml.prizeSetNo).Sum(p => p.num);
				remains.AddRange(Enumerable.Repeat(ml.prizeSetNo, Math.Max(0, ml.num - drawn)));
			}
			return remains;
		}

		HttpRecvData_shop_BoxGacha shop_BoxGacha(HttpSendData_shop_BoxGacha request) {
			UserDataSet user = User(request);
			HttpRecvData_shop_BoxGacha answer = new HttpRecvData_shop_BoxGacha();
			m_BoxGacha mb = Mst<m_BoxGacha>().FirstOrDefault(p => p.id == request.boxGachaId);
			List<int> remains = mb == null ? new List<int>() : BoxRemains(user, mb.id);
			int kind = 0, itemId = 0, vol = 0;
			switch ((HttpSendData_shop_BoxGacha.ResourceType)request.resourceType) {
			case HttpSendData_shop_BoxGacha.ResourceType.Point: kind = mb?.pointKind ?? 0; vol = mb?.pointVol ?? 0; break;
			case HttpSendData_shop_BoxGacha.ResourceType.Item: kind = PointItem; itemId = mb?.itemId ?? 0; vol = mb?.itemVol ?? 0; break;
			case HttpSendData_shop_BoxGacha.ResourceType.Coin: kind = PointCoin; vol = mb?.coinVol ?? 0; break;
			}
			// an empty box, more draws than it holds or allows at once, or too little to pay with
			if (mb == null || kind == 0 || request.num < 1 || request.num > remains.Count || (mb.outLimit > 0 && request.num > mb.outLimit)
				|| !Spend(user, kind, vol * request.num, itemId)) {
				answer.r = Refused;
				return answer;
			}
			answer.showPrizeGachaResult = new List<ShowPrize>();
			answer.prizeIdArr = new List<int>();
			for (int i = 0; i < request.num; i++) {
				int prizeSetNo = remains[boxRandom.Next(remains.Count)];
				remains.Remove(prizeSetNo);
				u_BoxGachaLineup ul = user.u_boxGachaLineupArr.FirstOrDefault(p => p.boxGachaId == mb.id && p.prizeSetNo == prizeSetNo);
				if (ul == null) user.u_boxGachaLineupArr.Add(ul = new u_BoxGachaLineup { boxGachaId = mb.id, prizeSetNo = prizeSetNo });
				ul.num++;
				answer.showPrizeGachaResult.AddRange(ShopGive(user, prizeSetNo, answer.prizeIdArr));
			}
			u_BoxGacha ub = BoxGacha(user, mb.id);
			ub.lastPlayTime = Now;

			answer.resourceType = request.resourceType;
			answer.pointKind = kind;
			answer.u_boxGacha = ub;
			answer.u_boxGachaLineupArr = user.u_boxGachaLineupArr.Where(p => p.boxGachaId == mb.id).ToList();
			answer.u_user = user.u_user[0];
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			return answer;
		}

		HttpRecvData_shop_BoxReset shop_BoxReset(HttpSendData_shop_BoxReset request) {
			UserDataSet user = User(request);
			HttpRecvData_shop_BoxReset answer = new HttpRecvData_shop_BoxReset();
			m_BoxGacha mb = Mst<m_BoxGacha>().FirstOrDefault(p => p.id == request.boxGachaId);
			u_BoxGacha ub = mb == null ? null : BoxGacha(user, mb.id);
			// only an emptied box that may still be reset
			if (mb == null || mb.resetKind == (int)m_BoxGacha.ResetKind.NONE || BoxRemains(user, mb.id).Count > 0 || ub.resetNum >= mb.resetNum) {
				answer.r = Refused;
				return answer;
			}
			user.u_boxGachaLineupArr.RemoveAll(p => p.boxGachaId == mb.id);
			ub.resetNum++;
			ub.lastPlayTime = Now;
			answer.u_boxGacha = ub;
			answer.u_boxGachaLineupArr = new List<u_BoxGachaLineup>();
			return answer;
		}

		/// <summary>A purchase that the app store reported as paid: its product's coins. The billing stand-in never reports one.</summary>
		HttpRecvData_purchase_PurchaseAndroid purchase_PurchaseAndroid(HttpSendData_purchase_PurchaseAndroid request) {
			UserDataSet user = User(request);
			HttpRecvData_purchase_PurchaseAndroid answer = new HttpRecvData_purchase_PurchaseAndroid();
			string productId = null;
			try {
				productId = (string)JObject.Parse(request.signedData ?? "")["productId"];
			} catch (Newtonsoft.Json.JsonReaderException) {
			}
			m_ShopPurchaseLineup mp = Mst<m_ShopPurchaseLineup>().FirstOrDefault(p => p.productId == productId);
			if (mp == null || string.IsNullOrEmpty(request.signature)) {
				answer.r = HttpRecvDataBase.RCode.PurchaseFailed;
				return answer;
			}
			user.u_user[0].payCoin += mp.vol;
			answer.productId = mp.productId;
			answer.showPrizeBuy = new List<ShowPrize> { new ShowPrize { u_pointArr = new List<u_Point> { new u_Point { kind = PointCoin, vol = mp.vol } } } };
			answer.u_user = user.u_user[0];
			return answer;
		}

		HttpRecvData_serial_Use serial_Use(HttpSendData_serial_Use request) {
			UserDataSet user = User(request);
			HttpRecvData_serial_Use answer = new HttpRecvData_serial_Use();
			s_SerialCode code = Mst<s_SerialCode>().FirstOrDefault(p => p.code == request.serialCode);
			m_SerialCate cate = code == null ? null : Mst<m_SerialCate>().FirstOrDefault(p => p.id == code.serialCateId);
			if (cate == null) {
				answer.r = HttpRecvDataBase.RCode.SerialNotExist;
				return answer;
			}
			// the user holds the code's campaign already: once a user, unless its row allows more
			if (cate.allowDuplicate == 0 && user.u_serialCodeArr.Any(p => p.serialCateId == cate.id)) {
				answer.r = HttpRecvDataBase.RCode.SerialDuplicate;
				return answer;
			}
			if (!(cate.fromTime == cate.toTime || (cate.fromTime <= Now && Now < cate.toTime))) {
				answer.r = HttpRecvDataBase.RCode.SerialBlocking;
				return answer;
			}
			u_SerialCode us = new u_SerialCode { serialCateId = cate.id, regTime = Now };
			user.u_serialCodeArr.Add(us);
			GivePrizeSet(user, cate.prizeSetNo, 0, cate.textId);
			answer.serialCateId = cate.id;
			answer.u_serialCode = us;
			return answer;
		}

		HttpRecvData_account_Regist account_Regist(HttpSendData_account_Regist request) {
			UserDataSet user = User(request);
			HttpRecvData_account_Regist answer = new HttpRecvData_account_Regist();
			if (string.IsNullOrEmpty(request.pw)) {
				answer.r = Refused;
				return answer;
			}
			u_Account account = new u_Account { pw = request.pw, pwLimitTime = Now + PwLimitSeconds, pwEnable = true };
			user.u_accountArr.Clear();
			user.u_accountArr.Add(account);
			answer.u_account = account;
			return answer;
		}
	}

	/// <summary>A serial code this server knows and its campaign (m_SerialCate): rows of data/shop/s_SerialCode.json, not sent to the client.</summary>
	public class s_SerialCode {
		public string code;
		public int serialCateId;
	}
}
