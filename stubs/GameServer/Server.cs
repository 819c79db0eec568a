// Stand-in for the game's HTTP server: an HttpListener on 127.0.0.1 that answers each API the client
// posts to (path .../play_<api>) from a method of the same name, with one user's state in memory
// (saved to a file so that the next start finds it) and the master rows of data/*.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace GameServer {

	public partial class Server : IDisposable {
		static readonly JsonSerializerSettings json = new JsonSerializerSettings {
			ContractResolver = new FieldsResolver(),
			NullValueHandling = NullValueHandling.Ignore,
		};

		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		readonly string stateFile;
		readonly Dictionary<string, string> masters = new Dictionary<string, string>();
		readonly Dictionary<Type, object> masterRows = new Dictionary<Type, object>();

		public int Port { get; private set; }

		/// <summary>Added to the real clock: tests move the server's time on with it.</summary>
		public int clockOffset;

		/// <summary>The users this server knows, by id; the player's own and the other players it keeps.</summary>
		public State state;

		/// <summary>Starts on a free port of 127.0.0.1; the state lives in stateFile (none: memory only).</summary>
		public Server(string stateFile) {
			this.stateFile = stateFile;
			// a table's rows may stand in several files (data/m_Xxx.json first, then data/<area>/m_Xxx.json); m_Text is one row of text lines,
			// whose first line (the baseline's "id,..." header) is the only header the client's CSV reader takes
			foreach (IGrouping<string, string> table in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.json", SearchOption.AllDirectories)
				.OrderBy(f => Path.GetDirectoryName(f).Length).ThenBy(f => f, StringComparer.Ordinal).GroupBy(f => Path.GetFileNameWithoutExtension(f))) {
				JArray rows = new JArray(table.SelectMany(f => JArray.Parse(File.ReadAllText(f))));
				if (table.Key == "m_Text") rows = new JArray(new JObject(new JProperty("text", new JArray(rows.SelectMany(r => r["text"]).Where((l, i) => i == 0 || !((string)l).StartsWith("id,"))))));
				masters[table.Key] = rows.ToString(Formatting.None);
			}
			state = stateFile != null && File.Exists(stateFile)
				? JsonConvert.DeserializeObject<State>(File.ReadAllText(stateFile), json)
				: NewState();
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public string Host { get { return "127.0.0.1:" + Port; } }

		public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + clockOffset; } }

		public void Dispose() {
			listener.Close();
		}

		void Loop() {
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext();
				} catch (Exception) {
					return;
				}
				try {
					Handle(ctx);
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e);
					ctx.Response.StatusCode = 500;
				}
				ctx.Response.Close();
			}
		}

		void Handle(HttpListenerContext ctx) {
			string path = ctx.Request.Url.AbsolutePath;
			byte[] body;
			if (path.Contains("/unityab/")) {
				// asset bundles: blank placeholder files
				body = new byte[0];
			} else {
				string api = path.Substring(path.LastIndexOf("/play_", StringComparison.Ordinal) + 6);
				MethodInfo m = GetType().GetMethod(api, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (!path.Contains("/play_") || m == null) {
					ctx.Response.StatusCode = 404;
					return;
				}
				string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				object request = JsonConvert.DeserializeObject(text, m.GetParameters()[0].ParameterType, json);
				HttpRecvDataBase answer;
				lock (state) {
					answer = (HttpRecvDataBase)m.Invoke(this, new[] { request });
					if (answer.serverTime == 0) answer.serverTime = Now;
					if (stateFile != null) File.WriteAllText(stateFile, JsonConvert.SerializeObject(state, json));
				}
				body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer, json));
				ctx.Response.ContentType = "application/json";
			}
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>The master rows of a table (data/m_Xxx.json).</summary>
		public List<T> Mst<T>() {
			if (!masterRows.TryGetValue(typeof(T), out object rows)) {
				rows = masters.TryGetValue(typeof(T).Name, out string text) ? JsonConvert.DeserializeObject<List<T>>(text, json) : new List<T>();
				masterRows[typeof(T)] = rows;
			}
			return (List<T>)rows;
		}

		/// <summary>The user who sent the request (the token is the user id).</summary>
		protected UserDataSet User(HttpSendDataBase request) {
			return state.users.TryGetValue(request.httpDataHead.token, out UserDataSet u) ? u : null;
		}

		/// <summary>The user's row of the character it plays now.</summary>
		protected u_Chara NowChara(UserDataSet user) {
			return user.u_charaArr.First(p => p.charaId == user.u_user[0].charaId);
		}

		/// <summary>A copy of rows, as the client would get them.</summary>
		static T Copy<T>(T o) {
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(o, json), json);
		}

		// ---- the user's points, items and prizes (kinds: KotodamaSetting.ResourceKind) ----

		/// <summary>The user's row of a point kind (money, crystal...), made if missing.</summary>
		u_Point Point(UserDataSet user, int kind) {
			u_Point up = user.u_pointArr.FirstOrDefault(p => p.kind == kind);
			if (up == null) user.u_pointArr.Add(up = new u_Point { kind = kind });
			return up;
		}

		/// <summary>The user's row of an item, made if missing.</summary>
		u_Item Item(UserDataSet user, int itemId) {
			u_Item ui = user.u_itemArr.FirstOrDefault(p => p.itemId == itemId);
			if (ui == null) user.u_itemArr.Add(ui = new u_Item { itemId = itemId });
			return ui;
		}

		/// <summary>What the user has of a kind (the client's KotodamaIconKind.IconNum); kind 0 costs nothing.</summary>
		int PointNow(UserDataSet user, int kind, int itemId = 0) {
			u_Chara c = NowChara(user);
			m_GeneralSetting g = General;
			switch (kind) {
			case 0: return int.MaxValue;
			case PointCoin: return user.u_user[0].freeCoin + user.u_user[0].payCoin;
			case PointStamina: return c.staminaMaxTime <= Now ? c.maxStamina + c.staminaOverVol : c.maxStamina - (int)Math.Ceiling((double)(c.staminaMaxTime - Now) / g.staminaRecoverTime);
			case PointBp: return c.bpMaxTime <= Now ? g.bpMax : g.bpMax - (int)Math.Ceiling((double)(c.bpMaxTime - Now) / g.bpRecoverTime);
			case PointPvpBp: return c.pvpBpMaxTime <= Now ? g.pvpBpMax + c.pvpBpOverVol : g.pvpBpMax - (int)Math.Ceiling((double)(c.pvpBpMaxTime - Now) / g.pvpBpRecoverTime);
			case PointItem: return user.u_itemArr.Where(p => p.itemId == itemId).Sum(p => p.num);
			}
			return user.u_pointArr.Where(p => p.kind == kind).Sum(p => p.vol);
		}

		/// <summary>Takes vol of a kind (coins: free ones first; negative vol recovers stamina/BP, up to their max); the caller has checked what the user has.</summary>
		void PointSpend(UserDataSet user, int kind, int vol, int itemId = 0) {
			u_Chara c = NowChara(user);
			m_GeneralSetting g = General;
			switch (kind) {
			case 0:
				return;
			case PointCoin:
				int free = Math.Min(user.u_user[0].freeCoin, vol);
				user.u_user[0].freeCoin -= free;
				user.u_user[0].payCoin -= vol - free;
				return;
			case PointStamina:
				int over = Math.Min(c.staminaOverVol, Math.Max(vol, 0));
				c.staminaOverVol -= over;
				c.staminaMaxTime = Math.Max(c.staminaMaxTime, Now) + (vol - over) * g.staminaRecoverTime;
				if (c.staminaMaxTime < Now) {
					c.staminaOverVol += (Now - c.staminaMaxTime) / g.staminaRecoverTime;
					c.staminaMaxTime = Now;
				}
				return;
			case PointBp:
				c.bpMaxTime = Math.Max(Math.Max(c.bpMaxTime, Now) + vol * g.bpRecoverTime, Now);
				return;
			case PointPvpBp:
				c.pvpBpMaxTime = Math.Max(Math.Max(c.pvpBpMaxTime, Now) + vol * g.pvpBpRecoverTime, Now);
				return;
			case PointItem:
				Item(user, itemId).num -= vol;
				return;
			}
			Point(user, kind).vol -= vol;
		}

		/// <summary>Takes vol of a kind; false (nothing taken) if the user has too little.</summary>
		bool Spend(UserDataSet user, int kind, int vol, int itemId = 0) {
			if (PointNow(user, kind, itemId) < vol) return false;
			PointSpend(user, kind, vol, itemId);
			return true;
		}

		/// <summary>dress_UpCoordiLimit, work_UpScheduleLimit: one more of a limit, bought with coins, up to its max.</summary>
		T BuyLimit<T>(UserDataSet user, T answer, ref int limit, int max, int price) where T : HttpRecvDataBase {
			dynamic a = answer;
			if (limit >= max || !Spend(user, PointCoin, price)) {
				a.r = Refused;
				return answer;
			}
			limit++;
			a.newLimit = limit;
			a.u_user = user.u_user[0];
			return answer;
		}

		/// <summary>The prizes of a prize set.</summary>
		IEnumerable<m_Prize> PrizeSet(int prizeSetNo) {
			return Mst<m_PrizeSet>().Where(p => p.no == prizeSetNo).Select(ps => Mst<m_Prize>().FirstOrDefault(p => p.id == ps.prizeId)).Where(mp => mp != null);
		}

		/// <summary>Gives a prize (kind, prm1 = id, prm2 = number) at once and adds it to what the reward window shows.</summary>
		void GivePrize(UserDataSet user, int kind, int prm1, int prm2, ShowPrize show) {
			switch (kind) {
			case PointItem:
				Item(user, prm1).num += prm2;
				if (show.u_itemArr == null) show.u_itemArr = new List<u_Item>();
				show.u_itemArr.Add(new u_Item { itemId = prm1, num = prm2 });
				return;
			case PointSerif:
				u_Serif serif = user.u_serifArr.FirstOrDefault(p => p.serifId == prm1);
				if (serif == null) user.u_serifArr.Add(serif = new u_Serif { serifId = prm1, lv = 1, num = 1, regTime = Now, isNew = true });
				else serif.num++;
				serif.getNum++;
				if (show.u_serifArr == null) show.u_serifArr = new List<u_Serif>();
				show.u_serifArr.Add(serif);
				return;
			case PointDress:
				if (!user.u_dressArr.Any(p => p.dressId == prm1)) user.u_dressArr.Add(new u_Dress { dressId = prm1, lv = 1 });
				if (show.u_dressArr == null) show.u_dressArr = new List<u_Dress>();
				show.u_dressArr.Add(new u_Dress { dressId = prm1, lv = 1 });
				return;
			case PointCoin:
				user.u_user[0].freeCoin += prm2;
				break;
			case PointFan:
				NowChara(user).fan += prm2;
				break;
			default:
				PointSpend(user, kind, -prm2);
				break;
			}
			if (show.u_pointArr == null) show.u_pointArr = new List<u_Point>();
			show.u_pointArr.Add(new u_Point { kind = kind, vol = prm2 });
		}

		/// <summary>Gives the prizes of a prize set at once and says what was given (a result screen's ShowPrize).</summary>
		ShowPrize GivePrizeSetNow(UserDataSet user, int prizeSetNo) {
			ShowPrize show = new ShowPrize { u_pointArr = new List<u_Point>(), u_itemArr = new List<u_Item>() };
			foreach (m_Prize mp in PrizeSet(prizeSetNo)) GivePrize(user, mp.kind, mp.prm1, mp.prm2, show);
			return show;
		}

		// ---- the data APIs of the start ----

		HttpRecvData_data_GetTime data_GetTime(HttpSendDataBase request) {
			return new HttpRecvData_data_GetTime();
		}

		HttpRecvData_data_GetMstData data_GetMstData(HttpSendData_data_GetMstData request) {
			HttpRecvData_data_GetMstData answer = new HttpRecvData_data_GetMstData();
			answer.mstTime = Now;
			// the master tables (m_*): the server's own rows (s_*) stay here
			answer.mstList = masters.Where(p => p.Key.StartsWith("m_")).Select(p => new MstRecordSet { name = p.Key, recordSet = p.Value }).ToArray();
			return answer;
		}

		HttpRecvData_data_GetUserData data_GetUserData(HttpSendData_data_GetUserData request) {
			HttpRecvData_data_GetUserData answer = new HttpRecvData_data_GetUserData();
			answer.userDataSet = User(request);
			if (answer.userDataSet == null) answer.r = HttpRecvDataBase.RCode.NotCommunicated;
			return answer;
		}

		// a new server: no user yet
		static State NewState() {
			return new State();
		}

		// public fields and read/write properties: the client's computed properties are not data
		class FieldsResolver : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
				return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>()
					.Concat(objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)).ToList();
			}
		}
	}

	/// <summary>What the server keeps between requests.</summary>
	public class State {
		public Dictionary<int, UserDataSet> users = new Dictionary<int, UserDataSet>();
		public int nextUserId = 1;
		/// <summary>Each user's reports and presents (the client fetches them with report_List).</summary>
		public Dictionary<int, List<u_Prize>> prizes = new Dictionary<int, List<u_Prize>>();
		public int nextPrizeId = 1;
		/// <summary>Friend offers between users (state Ok: friends).</summary>
		public List<s_FriendOffer> friendOffers = new List<s_FriendOffer>();
	}
}
