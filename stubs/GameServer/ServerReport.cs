// Game server stand-in: the report scene (reports and presents of the user's box: list, receive, delete read).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		const int KindCoin = 1, KindMoney = 2, KindCrystal = 3, KindSerif = 5, KindDress = 6, KindItem = 8;

		/// <summary>What the list of a kind shows: reports until deleted, presents until received.</summary>
		List<u_Prize> BoxList(UserDataSet user, int cate) {
			return Prizes(user).Where(p => p.cate == cate && (cate == (int)u_Prize.Cate.Report || p.state != (int)u_Prize.State.Received)).ToList();
		}

		HttpRecvData_report_List report_List(HttpSendData_report_List request) {
			UserDataSet user = User(request);
			HttpRecvData_report_List answer = new HttpRecvData_report_List();
			List<u_Prize> list = BoxList(user, request.cate);
			// the list shows them as they were; once listed they are read
			answer.u_prizeShowArr = Newtonsoft.Json.JsonConvert.DeserializeObject<List<u_Prize>>(Newtonsoft.Json.JsonConvert.SerializeObject(list, json), json);
			foreach (u_Prize p in list.Where(p => p.state == (int)u_Prize.State.Registerd)) p.state = (int)u_Prize.State.Looked;
			CountBox(user, out answer.reportNum, out answer.presentNum, out answer.reportNew);
			return answer;
		}

		HttpRecvData_report_Receive report_Receive(HttpSendData_report_Receive request) {
			UserDataSet user = User(request);
			HttpRecvData_report_Receive answer = new HttpRecvData_report_Receive();
			ShowPrize show = new ShowPrize();
			foreach (u_Prize p in BoxList(user, request.cate).Where(p => request.u_prizeIdArr != null && request.u_prizeIdArr.Contains(p.id) && p.kind != 0 && p.state != (int)u_Prize.State.Received)) {
				ReceivePrize(user, p.kind, p.prm1, p.prm2, show);
				p.state = (int)u_Prize.State.Received;
				p.getTime = Now;
			}
			answer.showPrizeArr = new List<ShowPrize> { show };
			answer.u_user = user.u_user[0];
			answer.u_pointArr = user.u_pointArr;
			answer.u_itemArr = user.u_itemArr;
			answer.u_serifArr = user.u_serifArr;
			answer.u_dressArr = user.u_dressArr;
			bool reportNew;
			CountBox(user, out answer.reportNum, out answer.presentNum, out reportNew);
			return answer;
		}

		HttpRecvData_report_Delete report_Delete(HttpSendData_report_Delete request) {
			UserDataSet user = User(request);
			HttpRecvData_report_Delete answer = new HttpRecvData_report_Delete();
			// read, and nothing left to receive
			Prizes(user).RemoveAll(p => p.cate == request.cate && p.state != (int)u_Prize.State.Registerd && (p.kind == 0 || p.state == (int)u_Prize.State.Received));
			answer.u_prizeShowArr = BoxList(user, request.cate);
			int reportNum, presentNum;
			CountBox(user, out reportNum, out presentNum, out answer.reportNew);
			return answer;
		}

		void CountBox(UserDataSet user, out int reportNum, out int presentNum, out bool reportNew) {
			List<u_Prize> box = Prizes(user);
			presentNum = box.Count(p => p.cate == (int)u_Prize.Cate.Present && p.getTime == 0);
			reportNum = box.Count(p => p.cate == (int)u_Prize.Cate.Report && p.state == (int)u_Prize.State.Registerd);
			reportNew = reportNum > 0;
		}

		/// <summary>Adds a prize (kind, prm1 = id, prm2 = number) to the user and to what the reward window shows.</summary>
		void ReceivePrize(UserDataSet user, int kind, int prm1, int prm2, ShowPrize show) {
			switch (kind) {
			case KindCoin:
				user.u_user[0].freeCoin += prm2;
				break;
			case KindMoney:
			case KindCrystal:
				u_Point point = user.u_pointArr.FirstOrDefault(p => p.kind == kind);
				if (point == null) user.u_pointArr.Add(point = new u_Point { kind = kind });
				point.vol += prm2;
				if (show.u_pointArr == null) show.u_pointArr = new List<u_Point>();
				show.u_pointArr.Add(new u_Point { kind = kind, vol = prm2 });
				break;
			case KindItem:
				u_Item item = user.u_itemArr.FirstOrDefault(p => p.itemId == prm1);
				if (item == null) user.u_itemArr.Add(item = new u_Item { itemId = prm1 });
				item.num += prm2;
				if (show.u_itemArr == null) show.u_itemArr = new List<u_Item>();
				show.u_itemArr.Add(new u_Item { itemId = prm1, num = prm2 });
				break;
			case KindSerif:
				u_Serif serif = user.u_serifArr.FirstOrDefault(p => p.serifId == prm1);
				if (serif == null) user.u_serifArr.Add(serif = new u_Serif { serifId = prm1, lv = 1, regTime = Now, isNew = true });
				else serif.num++;
				serif.getNum++;
				if (show.u_serifArr == null) show.u_serifArr = new List<u_Serif>();
				show.u_serifArr.Add(serif);
				break;
			case KindDress:
				if (!user.u_dressArr.Any(p => p.dressId == prm1)) user.u_dressArr.Add(new u_Dress { dressId = prm1, lv = 1 });
				if (show.u_dressArr == null) show.u_dressArr = new List<u_Dress>();
				show.u_dressArr.Add(new u_Dress { dressId = prm1, lv = 1 });
				break;
			}
		}
	}
}
