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
			// a table's rows may stand in several files (data/m_Xxx.json, data/<area>/m_Xxx.json); m_Text is one row of text lines, its header first
			foreach (IGrouping<string, string> table in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*.json", SearchOption.AllDirectories)
				.OrderBy(f => f, StringComparer.Ordinal).GroupBy(f => Path.GetFileNameWithoutExtension(f))) {
				JArray rows = new JArray(table.SelectMany(f => JArray.Parse(File.ReadAllText(f))));
				if (table.Key == "m_Text") rows = new JArray(new JObject(new JProperty("text", new JArray(rows.SelectMany(r => r["text"]).OrderBy(t => ((string)t).StartsWith("id,") ? 0 : 1)))));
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

		// ---- the data APIs of the start ----

		HttpRecvData_data_GetTime data_GetTime(HttpSendDataBase request) {
			return new HttpRecvData_data_GetTime();
		}

		HttpRecvData_data_GetMstData data_GetMstData(HttpSendData_data_GetMstData request) {
			HttpRecvData_data_GetMstData answer = new HttpRecvData_data_GetMstData();
			answer.mstTime = Now;
			answer.mstList = masters.Select(p => new MstRecordSet { name = p.Key, recordSet = p.Value }).ToArray();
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
	}
}
