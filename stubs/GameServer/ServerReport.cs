// Game server stand-in: the report scene (reports and presents of the user's box: list, receive, delete read).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		/// <summary>What the list of a kind shows: reports until deleted, presents until received.</summary>
		List<u_Prize> BoxList(UserDataSet user, int cate) {
			return Prizes(user).Where(p => p.cate == cate && (cate == (int)u_Prize.Cate.Report || p.state != (int)u_Prize.State.Received)).ToList();
		}

		HttpRecvData_report_List report_List(HttpSendData_report_List request) {
			UserDataSet user = User(request);
			HttpRecvData_report_List answer = new HttpRecvData_report_List();
			List<u_Prize> list = BoxList(user, request.cate);
			// the list shows them as they were; once listed they are read
			answer.u_prizeShowArr = Copy(list);
			foreach (u_Prize p in list.Where(p => p.state == (int)u_Prize.State.Registerd)) p.state = (int)u_Prize.State.Looked;
			CountBox(user, out answer.reportNum, out answer.presentNum, out answer.reportNew);
			return answer;
		}

		HttpRecvData_report_Receive report_Receive(HttpSendData_report_Receive request) {
			UserDataSet user = User(request);
			HttpRecvData_report_Receive answer = new HttpRecvData_report_Receive();
			ShowPrize show = new ShowPrize();
			foreach (u_Prize p in BoxList(user, request.cate).Where(p => request.u_prizeIdArr != null && request.u_prizeIdArr.Contains(p.id) && p.kind != 0 && p.state != (int)u_Prize.State.Received)) {
				GivePrize(user, p.kind, p.prm1, p.prm2, show);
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
	}
}
