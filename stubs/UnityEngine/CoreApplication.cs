// Stand-in for the Unity engine: Application (scene loading from the host's build list, data folder),
// Resources (text files from the game's Resources folders; any other asset is a blank placeholder),
// WWW (real HTTP requests, finished at a frame's start), asset bundles and their download cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Application {
		static string dataFolder;

		public static string loadedLevelName { get; internal set; } = "";

		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>Where the game keeps its files; the host may point it elsewhere.</summary>
		public static string persistentDataPath {
			// Read-only and chosen by the platform in Unity; here the host may set it, and unset
			// it is a PlayerData folder under the working directory.
			get { return dataFolder ?? Path.Combine(Environment.CurrentDirectory, "PlayerData"); }
			set { dataFolder = value; }
		}

		/// <summary>The game's Assets folder, searched for Resources folders; the host points it at the sources.</summary>
		public static string dataPath { get; set; } = Environment.CurrentDirectory;

		public static void LoadLevel(int index) { Queue(index, false); }

		/// <summary>
		/// A name not in the build list throws ArgumentException from SceneIndex, whereas Unity
		/// logs an error and loads nothing.
		/// </summary>
		public static void LoadLevel(string name) { Queue(PlayerLoop.SceneIndex(name), false); }

		public static void LoadLevelAdditive(int index) { Queue(index, true); }

		public static void LoadLevelAdditive(string name) { Queue(PlayerLoop.SceneIndex(name), true); }

		public static AsyncOperation LoadLevelAsync(int index) { return Queue(index, false); }

		public static AsyncOperation LoadLevelAsync(string name) { return Queue(PlayerLoop.SceneIndex(name), false); }

		static AsyncOperation Queue(int index, bool additive) {
			AsyncOperation op = new AsyncOperation { sceneIndex = index, additive = additive };
			PlayerLoop.pendingLoads.Add(op);
			return op;
		}

		/// <summary>
		/// Only raises a flag for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit() { PlayerLoop.quitRequested = true; }

		// no screen is drawn: the shot is a blank file
		public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }

		public static void CaptureScreenshot(string filename) {
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
		}
	}

	public sealed class ResourceRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public static class Resources {
		static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".csv" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The kind of asset a path names (the host knows the game's folders); a prefab (GameObject) if it says nothing.</summary>
		public static Func<string, Type> placeholderType = path => null;

		/// <summary>
		/// A path with no asset yields a blank placeholder, not null as in Unity.
		/// </summary>
		public static Object Load(string path) {
			if (loaded.TryGetValue(path, out Object o) && o) return o;
			string file = FindText(path);
			Type type = placeholderType(path);
			if (file != null) o = new TextAsset(File.ReadAllBytes(file));
			else if (type == null || type == typeof(GameObject)) o = PlayerLoop.NewPlaceholder(path, false);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			loaded[path] = o;
			return o;
		}

		public static ResourceRequest LoadAsync(string path) {
			// Done before it returns; in Unity the request finishes on a later frame.
			return new ResourceRequest { asset = Load(path), isDone = true, progress = 1f };
		}

		public static AsyncOperation UnloadUnusedAssets() {
			loaded.Clear();
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		static string FindText(string path) {
			if (!Directory.Exists(Application.dataPath)) return null;
			foreach (string dir in Directory.EnumerateDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories)) {
				foreach (string ext in textExtensions) {
					string file = Path.Combine(dir, path + ext);
					if (File.Exists(file)) return file;
				}
			}
			return null;
		}
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static readonly List<WWW> pending = new List<WWW>();

		readonly Task<HttpResponseMessage> request;
		readonly int cacheVersion = -1;
		byte[] body;
		AssetBundle bundle;

		public string url { get; private set; }

		public bool isDone { get; private set; }

		public string error { get; private set; }

		/// <summary>
		/// Only 0 or 1, unlike Unity's fraction of the download.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public byte[] bytes { get { return body ?? new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public AssetBundle assetBundle {
			get {
				// Any successful download gives an empty bundle named after the url, whose assets
				// come from Resources.Load; Unity reads the bundle from the downloaded bytes.
				if (bundle == null && isDone && error == null) bundle = new AssetBundle { name = url };
				return bundle;
			}
		}

		public WWW(string url) : this(url, null, null) {}

		public WWW(string url, byte[] postData) : this(url, postData, null) {}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			HttpRequestMessage msg = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) {
				msg.Content = new ByteArrayContent(postData);
				msg.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null) {
				foreach (KeyValuePair<string, string> h in headers) {
					if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null) {
						msg.Content.Headers.Remove(h.Key);
						msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
			}
			request = client.SendAsync(msg);
			pending.Add(this);
		}

		WWW(string url, int version) {
			this.url = url;
			cacheVersion = version;
			if (Caching.IsVersionCached(url, version)) {
				body = File.ReadAllBytes(Caching.FileOf(url, version));
				isDone = true;
				return;
			}
			request = client.GetAsync(url);
			pending.Add(this);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

		public void Dispose() {}

		// the requests of a frame finish before its messages run, so the game sees them in order
		internal static void WaitPending() {
			foreach (WWW w in pending.ToArray()) {
				pending.Remove(w);
				w.Finish();
			}
		}

		void Finish() {
			try {
				HttpResponseMessage res = request.GetAwaiter().GetResult();
				body = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				foreach (KeyValuePair<string, IEnumerable<string>> h in res.Headers.Concat(res.Content.Headers)) {
					responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
				}
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				else if (cacheVersion >= 0) Caching.Store(url, cacheVersion, body);
			} catch (Exception e) {
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}
	}

	public sealed class AssetBundle : Object {
		public AssetBundleRequest LoadAssetAsync(string name) {
			return new AssetBundleRequest { asset = Resources.Load(name), isDone = true, progress = 1f };
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return LoadAssetAsync(name); }

		/// <summary>
		/// Does nothing here; Unity frees the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) {}
	}

	public sealed class AssetBundleRequest : AsyncOperation {
		public Object asset { get; internal set; }
	}

	public sealed class AssetBundleManifest : Object {
		public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
	}

	// downloaded bundles are kept as files under the data folder, by url and version
	public static class Caching {
		public static bool ready { get { return true; } }

		internal static string FileOf(string url, int version) {
			string hash = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url)));
			return Path.Combine(Application.persistentDataPath, "UnityCache", hash + "_" + version);
		}

		internal static void Store(string url, int version, byte[] data) {
			Directory.CreateDirectory(Path.GetDirectoryName(FileOf(url, version)));
			File.WriteAllBytes(FileOf(url, version), data);
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(FileOf(url, version)); }

		public static bool MarkAsUsed(string url, int version) {
			if (!IsVersionCached(url, version)) return false;
			File.SetLastWriteTimeUtc(FileOf(url, version), DateTime.UtcNow);
			return true;
		}
	}
}
