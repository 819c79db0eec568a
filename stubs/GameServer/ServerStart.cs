// Game server stand-in: registration, account transfer and the new user's rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {

	public partial class Server {
		/// <summary>A refusal the client checks only as "not 0" (the real codes are not known).</summary>
		public const HttpRecvDataBase.RCode Refused = (HttpRecvDataBase.RCode)100;

		// the kinds of points and prizes (KotodamaSetting.ResourceKind)
		const int PointCoin = 1, PointMoney = 2, PointCrystal = 3, PointStamina = 4, PointSerif = 5, PointDress = 6, PointFan = 7, PointItem = 8, PointBp = 9, PointPvpBp = 10;

		m_GeneralSetting General { get { return Mst<m_GeneralSetting>().First(); } }

		bool NameTaken(string productionName) {
			return state.users.Values.Any(u => u.u_user[0].productionName == productionName);
		}

		HttpRecvData_start_NameCheck start_NameCheck(HttpSendData_start_NameCheck request) {
			HttpRecvData_start_NameCheck answer = new HttpRecvData_start_NameCheck();
			answer.ngName = string.IsNullOrWhiteSpace(request.u_user.name);
			answer.ngProductionName = string.IsNullOrWhiteSpace(request.u_user.productionName);
			answer.duplicateProductionName = !answer.ngProductionName && NameTaken(request.u_user.productionName);
			if (answer.ngName || answer.ngProductionName || answer.duplicateProductionName) answer.r = Refused;
			return answer;
		}

		UserDataSet InviteOwner(string code) {
			return state.users.Values.FirstOrDefault(u => u.u_inviteArr.Count > 0 && u.u_inviteArr[0].code == code);
		}

		HttpRecvData_start_InviteCheck start_InviteCheck(HttpSendData_start_InviteCheck request) {
			HttpRecvData_start_InviteCheck answer = new HttpRecvData_start_InviteCheck();
			if (InviteOwner(request.inviteCode) == null) answer.r = Refused;
			return answer;
		}

		HttpRecvData_start_Regist start_Regist(HttpSendData_start_Regist request) {
			HttpRecvData_start_Regist answer = new HttpRecvData_start_Regist();
			HttpRecvData_start_NameCheck check = start_NameCheck(new HttpSendData_start_NameCheck { u_user = request.u_user });
			answer.ngName = check.ngName;
			answer.ngProductionName = check.ngProductionName;
			answer.duplicateProductionName = check.duplicateProductionName;
			answer.invalidInviteCode = !string.IsNullOrEmpty(request.inviteCode) && InviteOwner(request.inviteCode) == null;
			if (check.r != 0 || answer.invalidInviteCode) {
				answer.r = Refused;
				return answer;
			}
			UserDataSet user = NewUser(request.u_user.name, request.u_user.productionName, request.u_user.charaId);
			if (!string.IsNullOrEmpty(request.inviteCode)) {
				user.u_inviteArr[0].usedCode = request.inviteCode;
				InviteOwner(request.inviteCode).u_inviteArr[0].num++;
			}
			answer.u_user = user.u_user[0];
			answer.userDataSet = user;
			return answer;
		}

		HttpRecvData_account_Restore account_Restore(HttpSendData_account_Restore request) {
			HttpRecvData_account_Restore answer = new HttpRecvData_account_Restore();
			UserDataSet user = state.users.Values.FirstOrDefault(u => u.u_user[0].productionName == request.productionName
				&& u.u_accountArr.Any(a => a.pwEnable && a.pw == request.pw && a.pwLimitTime > Now));
			if (user == null) {
				answer.r = Refused;
				answer.errInvalidInput = true;
				return answer;
			}
			// a password restores once
			foreach (u_Account a in user.u_accountArr) a.pwEnable = false;
			answer.u_user = user.u_user[0];
			answer.userDataSet = user;
			return answer;
		}

		/// <summary>A new user with the chosen character, its first cards, deck, dresses and stories.</summary>
		UserDataSet NewUser(string name, string productionName, int charaId) {
			int id = state.nextUserId++;
			u_User u = new u_User();
			u.id = id;
			u.name = name;
			u.productionName = productionName;
			u.introduction = "よろしくお願いします";
			u.charaId = charaId;
			u.freeCoin = 100;
			u.scheduleLimit = General.freeScheduleLimit;
			u.coordiLimit = General.coodiMaxNum;
			u.tutoProgress = General.tutoEndProgNo;
			u.userCode = id.ToString("00000000");
			u.regTime = Now;
			UserDataSet user = AddUser(u, new u_League { leagueClass = 1 });
			user.u_pointArr.Add(new u_Point { kind = PointMoney, vol = 1000 });
			user.u_pointArr.Add(new u_Point { kind = PointCrystal, vol = 100 });
			// each area's starting rows: methods named NewUser_<area>(UserDataSet)
			foreach (System.Reflection.MethodInfo m in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Where(m => m.Name.StartsWith("NewUser_"))) {
				m.Invoke(this, new object[] { user });
			}
			// the tutorial (over at once here) has read the chosen character's release story, which GameMain plays on the way home
			int releaseStoryId = (int)typeof(m_GeneralSetting).GetField("chara" + charaId + "releaseStoryId").GetValue(General);
			story_Clear(new HttpSendData_story_Clear { httpDataHead = new SendDataHead { token = id }, storyId = releaseStoryId });
			return user;
		}

		/// <summary>A user the server keeps (a new one or another player): its rows, the lists empty but for the rows every user has, and its character.</summary>
		UserDataSet AddUser(u_User u, u_League league) {
			UserDataSet user = new UserDataSet();
			foreach (System.Reflection.FieldInfo f in typeof(UserDataSet).GetFields()) {
				if (f.FieldType.IsGenericType) f.SetValue(user, Activator.CreateInstance(f.FieldType));
			}
			user.u_user.Add(u);
			// no invitation code entered yet: the client reads it as a string
			user.u_inviteArr.Add(new u_Invite { code = "K" + u.id.ToString("0000000"), usedCode = "" });
			user.u_friendArr.Add(new u_Friend { numMax = 30 });
			user.u_leagueArr.Add(league);
			user.u_auditionStatArr.Add(new u_AuditionStat());
			user.s_leagueSwitchArr.Add(new s_LeagueSwitch { dayNo = 1, dayDate = Now, weekNo = 1, weekDate = Now });
			state.users[u.id] = user;
			AddChara(user, u.charaId);
			return user;
		}

		/// <summary>Gives the user a character: its row, its first cards in deck 1, its dresses in coordinate 1 and its first stories.</summary>
		void AddChara(UserDataSet user, int charaId) {
			m_Chara mc = Mst<m_Chara>().First(p => p.id == charaId);
			m_CharaLv lv = Mst<m_CharaLv>().FirstOrDefault(p => p.id == 1) ?? new m_CharaLv();
			u_Chara c = new u_Chara {
				charaId = charaId, lv = 1, relashipLv = 1, maxStamina = lv.maxStamina, staminaMaxTime = Now,
				defCoordiNo = 1, defDeckNo = 1, regTime = Now, lastPlayTime = Now,
				happy = mc.happy, angry = mc.angry, sorry = mc.sorry, funny = mc.funny, love = mc.love, hate = mc.hate, desire = mc.desire, brave = mc.brave,
				wHappy = mc.happy, wAngry = mc.angry, wSorry = mc.sorry, wFunny = mc.funny, wLove = mc.love, wHate = mc.hate, wDesire = mc.desire, wBrave = mc.brave,
			};
			user.u_charaArr.Add(c);

			m_Deck deck = Mst<m_Deck>().FirstOrDefault(p => p.id == mc.deckId);
			if (deck != null) {
				string[] pairs = deck.serifDeck.Split(';');
				for (int i = 0; i + 1 < pairs.Length; i += 2) {
					int serifId = int.Parse(pairs[i]);
					u_Serif s = user.u_serifArr.FirstOrDefault(p => p.serifId == serifId);
					if (s == null) user.u_serifArr.Add(s = new u_Serif { serifId = serifId, lv = 1, num = 1, regTime = Now, getNum = 1 });
					else s.num++;
					user.u_deckArr.Add(new u_Deck { charaId = charaId, no = 1, serifId = serifId });
				}
			}

			m_Coordi mco = Mst<m_Coordi>().FirstOrDefault(p => p.id == mc.coordiId);
			if (mco != null) {
				u_Coordi co = new u_Coordi { charaId = charaId, no = 1 };
				foreach (System.Reflection.FieldInfo f in typeof(m_Coordi).GetFields().Where(f => f.Name.EndsWith("DressId"))) {
					int dressId = (int)f.GetValue(mco);
					typeof(u_Coordi).GetField(f.Name).SetValue(co, dressId);
					if (dressId != 0 && !user.u_dressArr.Any(p => p.dressId == dressId)) user.u_dressArr.Add(new u_Dress { dressId = dressId, lv = 1 });
				}
				user.u_coordiArr.Add(co);
			}

			foreach (m_Story ms in Mst<m_Story>().Where(p => p.charaId == charaId && p.needStoryId == 0 && p.enable != 0)) {
				user.u_storyArr.Add(new u_Story { charaId = charaId, storyId = ms.id, showableTime = Now, readableTime = Now });
			}
		}
	}
}
