/*
 * Loads one asset either from Resources (synchronously or asynchronously) or from an AssetBundle
 * fetched with WWW, and records progress and outcome in loadingState. Bundle loads run one at a
 * time through two static queues: ResourceDataQueueAdd appends a request, only the head calls
 * StartLoadBundleAsync, and a finished UpdateLoading calls StartLoadBundleAsyncNext, which serves
 * resourceDataQueue before bundleDataQueue. WWW objects are shared per bundle path in
 * wwwManageDict with a use count. Bundles named in dependBundleNameDict are also kept in
 * wwwDependDict until both queues drain. The LoadResource and LoadingResource coroutines poll
 * UpdateLoading each frame and then invoke the caller's callback, while stalled or failed
 * downloads raise a retry prompt answered through onHttpError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ResourceData
{
	/// <summary>
	/// None means not started yet; a queued bundle request stays None until it reaches the head of
	/// its queue and StartLoadBundleAsync moves it to Loading.
	/// </summary>
	public enum LoadState
	{
		None = 0,
		Loading,
		Success,
		Failed
	}

	/// <summary>
	/// Copied from the ResourceRequest or WWW progress inside UpdateLoading, so it stays 0 for
	/// synchronous Resources loads.
	/// </summary>
	public float loadProgress{ get; private set;}

	public string resourceName{ get; private set;}

	public UnityEngine.Object obj{ get; private set;}

	private string url{ get; set;}

	/// <summary>
	/// Only meaningful in bundle modes after StartLoadBundleAsync has assigned www; for Resources
	/// modes www stays null.
	/// </summary>
	public AssetBundle assetBundle
	{
		get{return this.www.assetBundle;}
	}

	private ResourceRequest		resReq;

	private AssetBundleRequest	abRequest;

	/// <summary>
	/// When true, StartLoadBundleAsync returns right after setting Loading, and UpdateLoading skips
	/// the download checks and asset extraction, so a BundleAsync request ends Failed with obj null
	/// while the cache-only and dependency modes end Success.
	/// </summary>
	public static bool debug_bundle_unuse_flag = false;

	/// <summary>
	/// Keyed by bundlePath; the WwwManage holds the WWW shared by every request for that bundle and
	/// how many are using it, and is removed when the count drops to zero.
	/// </summary>
	private static Dictionary<string, WwwManage> wwwManageDict;
	/// <summary>
	/// Pending AutoAsync and CollectDependencies bundle requests; element 0 is the one currently
	/// downloading.
	/// </summary>
	private static List<ResourceData> resourceDataQueue;
	/// <summary>
	/// Pending BundleCacheOnly prefetches, served only while resourceDataQueue is empty.
	/// </summary>
	private static List<ResourceData> bundleDataQueue;
	
	public bool deleteFlag;
	public CacheLevel cacheLevel;
	public LoadState loadingState;
	/// <summary>
	/// Set on a stall or WWW error; while true, UpdateLoading returns false, so the waiting
	/// coroutine spins until onHttpError clears it on retry.
	/// </summary>
	public bool wwwErrorOccured;
	private bool waitingUserChice;

	private LoadingMode		loadMode;

	public m_AbVer m_abVer;

	private UnityEngine.WWW	www;

	/// <summary>
	/// count rises once per StartLoadBundleAsync and falls once per completion in UpdateLoading.
	/// </summary>
	class WwwManage
	{
		public WWW			www;
		public int			count;
	}

	public class ABdownloadDict
	{
		public Dictionary<string , int> dict = new Dictionary<string , int>();
		public void debugDump()
		{
			foreach(KeyValuePair<string , int> o in dict)
			{
				Debug.Log(o.Key + " /ver=" + o.Value);
			}
		}

		// 対象のバンドルパスという情報とバージョン情報が含まれていればtrue
		public bool ListCheck(m_AbVer m_abver)
		{
			if(!dict.ContainsKey(m_abver.bundlePath))
			{
				return false;
			}
			if(dict[m_abver.bundlePath] != m_abver.ver)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Inserts or overwrites, so afterwards ListCheck with the same path and version returns
		/// true.
		/// </summary>
		public void AddCheck(m_AbVer m_abver)
		{
			if(!dict.ContainsKey(m_abver.bundlePath))
			{
				dict.Add(m_abver.bundlePath , m_abver.ver);
			}
			else if(dict[m_abver.bundlePath] != m_abver.ver)
			{
				dict[m_abver.bundlePath] = m_abver.ver;
			}
		}
	}

	/// <summary>
	/// Resource mode loads synchronously here; AutoAsync picks by readType, where nonzero queues a
	/// bundle load and zero starts Resources.LoadAsync at once. Any other mode passed here starts
	/// nothing and leaves loadingState None.
	/// </summary>
	public ResourceData(string resource_name , LoadingMode load_mode , CacheLevel c_lv)
	{
		cacheLevel = c_lv;
		this.resourceName = resource_name;
		this.loadMode = load_mode;

		if(this.loadMode == LoadingMode.Resource)
		{
			StartLoadResource();
		}
		else if(this.loadMode == LoadingMode.AutoAsync)
		{
			this.m_abVer = KotodamaDataManager.getAbVer(resource_name);

			if(this.m_abVer.readType != 0)
			{
				this.loadMode = LoadingMode.BundleAsync;
				ResourceDataQueueAdd();
			}
			else
			{
				loadMode = LoadingMode.ResourceAsync;
				StartLoadResourceAsync();
			}
		}
	}

	/// <summary>
	/// Cache-only prefetch: a bundle already cached at this version is Success immediately and
	/// never downloaded; otherwise it joins bundleDataQueue.
	/// </summary>
	public ResourceData(m_AbVer m_abver)
	{
		cacheLevel = CacheLevel.Normal;
		this.m_abVer = m_abver;
		this.resourceName = m_abver.assetPath;
		this.loadMode = LoadingMode.BundleCacheOnly;

		if(Caching.IsVersionCached(m_abver.bundleUrl , m_abver.ver))
		{
			loadingState = LoadState.Success;
		}
		else
		{
			ResourceDataQueueAdd();
		}
	}

	/// <summary>
	/// The bool only selects this overload; the request downloads a dependency bundle through
	/// resourceDataQueue without extracting an asset.
	/// </summary>
	public ResourceData(m_AbVer m_abver , bool dummy)
	{
		cacheLevel = CacheLevel.Normal;
		this.m_abVer = m_abver;
		this.resourceName = m_abver.assetPath;
		this.loadMode = LoadingMode.CollectDependencies;
		
		ResourceDataQueueAdd();
	}

	/// <summary>
	/// The callback is stored first so QueueStop can deliver it if the request is dropped from the
	/// queue before it starts.
	/// </summary>
	public IEnumerator LoadResource(Action<ResourceData> load_delegate)
	{
		loadDelegate1 = load_delegate;
		while(this.loadingState == LoadState.None)//ロードモードによって状態が違うので待機が必要
		{
			yield return 0;
		}
		while(!UpdateLoading())
		{
			yield return 0;
		}

		if(this.loadingState == LoadState.Failed)
		{
			Debug.LogError("<color=#4682b4>RL_ERR ロード失敗 リソース名=" + this.resourceName + "</color>\n");
		}

		if(load_delegate != null)
		{
			load_delegate.Invoke(this);
			loadDelegate1 = null;
		}
	}

	/// <summary>
	/// The stored target lets QueueStop pass it back. The spinner is updated only when the load is
	/// still in progress on the first frame after None, and loading_obj is destroyed before the
	/// callback runs. A destroyed target_obj compares false through Unity's object test and is only
	/// logged.
	/// </summary>
	public IEnumerator LoadingResource(Action<GameObject , ResourceData> load_delegate ,GameObject target_obj , GameObject loading_obj)
	{
		//読み込んでいるオブジェクトが消えることを考慮
		loadDelegate2 = load_delegate;
		loadDelegate2Obj = target_obj;

		while(this.loadingState == LoadState.None)//ロードモードによって状態が違うので待機が必要
		{
			yield return 0;
		}
		if(this.loadingState == LoadState.Loading)
		{
			LoadingAnimation l_anim = loading_obj ? loading_obj.GetComponent<LoadingAnimation>() : null;

			while(!UpdateLoading())
			{
				if(l_anim) l_anim.loadProgress = this.loadProgress;
				yield return 0;
			}
			if(l_anim) l_anim.loadProgress = 1.0f;
		}

		if(this.loadingState == LoadState.Failed)
		{
			Debug.LogError("<color=#4682b4>RL_ERR ロード失敗 リソース名＝" + this.resourceName + "</color>\n");
		}

		if(!target_obj && loading_obj)
		{
			Debug.LogError("<color=#4682b4>RL_ERR load error:target_obj deleted リソース名＝" + this.resourceName + "</color>\n");
		}

		if(loading_obj != null)
		{
			UnityEngine.Object.Destroy(loading_obj);
			loading_obj = null;
		}

		if(load_delegate != null)
		{
			load_delegate.Invoke(target_obj , this);
			loadDelegate2 = null;
			loadDelegate2Obj = null;
		}
	}

	/// <summary>
	/// Has no effect while Loading, and a request still queued is just removed. Resources modes are
	/// left to Resources.UnloadUnusedAssets, and a bundle is unloaded together with its loaded
	/// assets unless it is held in wwwDependDict as a dependency.
	/// </summary>
	public void UnLoad()
	{
		if(loadingState == LoadState.Loading)
		{
			return;
		}

		if(resourceDataQueue.Contains(this))
		{
			resourceDataQueue.Remove(this);
			return;
		}

		if(this.loadMode == LoadingMode.Resource)
		{
			return;
		}

		if(this.loadMode == LoadingMode.ResourceAsync)
		{
			return;
		}

		if(www == null)
		{
			return;
		}

		if(assetBundle && !wwwDependDict.ContainsKey(this.m_abVer.bundlePath))
		{
			assetBundle.Unload(true); //メモリ内のバンドルのデータをすべて空にする trueは、使われているアセットもアンロードする
		}

		www = null; //クラス変数のwwwをnullとしてオブジェクト削除対象に
	}


	/// <summary>
	/// Cancels only a request still waiting in resourceDataQueue, firing any pending callback with
	/// obj null so the caller still gets an answer; true tells ResourceLoader to drop the entry.
	/// Requests in bundleDataQueue are not cancelled.
	/// </summary>
	public bool QueueStop()
	{
		if(loadingState == LoadState.Loading)
		{
			return false;
		}
		if(resourceDataQueue.Contains(this))
		{
			if(loadDelegate1 != null)
			{
				obj = null;
				loadDelegate1.Invoke(this);
				loadDelegate1 = null;
			}
			if(loadDelegate2 != null)
			{
				obj = null;
				loadDelegate2.Invoke(loadDelegate2Obj , this);
				loadDelegate2 = null;
				loadDelegate2Obj = null;
			}

			resourceDataQueue.Remove(this);
			return true;
		}
		return false;
	}

	public bool IsLoading()
	{
		if(loadingState == LoadState.Loading)
		{
			return true;
		}
		return false;
	}

	static ResourceData()
	{
		wwwManageDict = new Dictionary<string, WwwManage>();
		resourceDataQueue = new List<ResourceData>();
		bundleDataQueue = new List<ResourceData>();
		dependBundleNameDict = new Dictionary<string, bool>();
		wwwDependDict = new Dictionary<string, WWW>();
	}

	public static void WwwManageClear()
	{
		wwwManageDict.Clear();
		wwwManageDict = new Dictionary<string, WwwManage>();
	}

	private void StartLoadResource()
	{
		loadingState = LoadState.Loading;
		obj = UnityEngine.Resources.Load(resourceName);

    	if (obj == null)
    	{
			loadingState = LoadState.Failed;
      	}
		else
		{
			loadingState = LoadState.Success;
		}
	}

	private void StartLoadResourceAsync()
	{
		loadingState = LoadState.Loading;
		resReq = Resources.LoadAsync(resourceName);
	}

	private void StartLoadBundleAsync()
	{
		loadingState = LoadState.Loading;

		if(debug_bundle_unuse_flag)
		{
			if(m_abVer.bundlePath == "os" + 1)
			{
				Debug.LogError("<color=#4682b4>マニフェストファイルのため読込せず バンドルパス=" + m_abVer.bundlePath + " リソースパス=" + m_abVer.assetPath + "</color>\n");
			}
			return;
		}

		this.url = m_abVer.bundleUrl;

		WwwManage wmg;

		if(!wwwManageDict.ContainsKey(m_abVer.bundlePath))
		{
			wwwManageDict.Add(m_abVer.bundlePath , new WwwManage());
			wmg = wwwManageDict[m_abVer.bundlePath];
	
			if(wwwDependDict.ContainsKey(m_abVer.bundlePath))
			{
				wmg.www = wwwDependDict[m_abVer.bundlePath];
			}
			else
			{
				wmg.www = WWW.LoadFromCacheOrDownload(url, m_abVer.ver);

				wwwStartTime = Time.time;
				wwwProgress = 0;
			}

		}
		else
		{
			wmg = wwwManageDict[m_abVer.bundlePath];
		}

		// A path registered as a dependency has its WWW kept in wwwDependDict, so the bundle
		// survives its use count reaching zero.
		if(wwwDependDict.ContainsKey(m_abVer.bundlePath) == false && dependBundleNameDict.ContainsKey(m_abVer.bundlePath) == true)
		{
			wwwDependDict.Add(m_abVer.bundlePath , wmg.www);
		}

		wmg.count++;
		this.www = wmg.www;
	}

	/// <summary>
	/// Stall timer shared by all instances, which works because only the queue head downloads at a
	/// time.
	/// </summary>
	static float	wwwStartTime = 0;
	static float	wwwProgress = 0;

	/// <summary>
	/// Returns true once the load has finished (Success or Failed) and false while it should be
	/// polled again.
	/// </summary>
	private bool UpdateLoading()
	{
		if(wwwErrorOccured)
		{
			return false;
		}

		if(loadingState != LoadState.Loading)
		{
			return true;
		}

		if(this.loadMode == LoadingMode.ResourceAsync)
		{
			this.loadProgress = resReq.progress;
			if(!resReq.isDone)
			{
				return false;
			}
			this.obj = resReq.asset;

			if(this.obj != null)
			{
				loadingState = LoadState.Success;
			}
			else
			{
				Debug.LogError("<color=#4682b4>RL_ERR リソース読み失敗　リソース名=" + this.resourceName + "</color>\n");

				loadingState = LoadState.Failed;
			}
		}
		else if(this.loadMode == LoadingMode.BundleAsync || this.loadMode == LoadingMode.BundleCacheOnly || this.loadMode == LoadingMode.CollectDependencies)
		{
			if(!debug_bundle_unuse_flag)
			{
				this.loadProgress = this.www.progress;

				if(!Caching.ready)
				{
					return false;
				}
				
				// The timer restarts whenever progress changes. Example: progress stuck at 0.4
				// from time 5 to time 15 trips the 10-second limit; above 0.9 the limit is 30
				// seconds.
				if(!www.isDone)
				{
					if(wwwProgress != www.progress)
					{
						wwwProgress = www.progress;
						wwwStartTime = Time.time;
					}
					
					if(wwwProgress < 0.9f && (Time.time - wwwStartTime) >= 10.0f)
					{
						Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www タイムアウト< 0.9f） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");

						wwwErrorOccured = true;
						
						Brinotor.KotodamaCommon.uiHttpAccess.AccessStart();
						Brinotor.KotodamaCommon.uiHttpAccess.AccessErrorMessage(onHttpError);
					}
					
					if(wwwProgress >= 0.9f && (Time.time - wwwStartTime) >= 30.0f)
					{
						Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www タイムアウト >= 0.9f） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");

						wwwErrorOccured = true;

						Brinotor.KotodamaCommon.uiHttpAccess.AccessStart();
						Brinotor.KotodamaCommon.uiHttpAccess.AccessErrorMessage(onHttpError);
					}

					return false;
				}
				
				wwwErrorOccured = false;
				
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogError("<color=#4682b4>RL_ERR UpdateLoading 中断（www 失敗） バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + " エラーメッセージ=" + www.error + "</color>\n");

					wwwErrorOccured = true;

					Brinotor.KotodamaCommon.uiHttpAccess.AccessStart();
					Brinotor.KotodamaCommon.uiHttpAccess.AccessErrorMessage(onHttpError);
					return false;
				}
			}

			// These modes need only the downloaded bundle, so they succeed with obj null.
			if(this.loadMode == LoadingMode.BundleCacheOnly || this.loadMode == LoadingMode.CollectDependencies)
			{
				loadingState = LoadState.Success;

				this.obj = null;
			}
			else
			{
				if(!debug_bundle_unuse_flag)
				{
					// The asset request is started once and polled on later frames, then cleared
					// after its asset is taken.
					if(abRequest == null)
					{
						this.abRequest = this.assetBundle.LoadAssetAsync(m_abVer.assetFileName);
					}

					if(!abRequest.isDone)
					{
						return false;
					}

					this.obj = abRequest.asset;
					
					abRequest = null;
				}
				
				if(this.obj != null)
				{
					loadingState = LoadState.Success;
				}
				else
				{
					Debug.LogError("<color=#4682b4>RL_ERR バンドルからのアセット取出失敗 バンドルパス=" + m_abVer.bundlePath + " リソース名=" + resourceName + "</color>\n");
					
					loadingState = LoadState.Failed;
				}
			}
			// On the last user, Unload(false) frees the bundle data but keeps assets already
			// loaded; dependency bundles are skipped here and released later in
			// StartLoadBundleAsyncNext.
			if(!debug_bundle_unuse_flag)
			{
				WwwManage wmg = wwwManageDict[m_abVer.bundlePath];
				
				wmg.count--;
				
				if(wmg.count <= 0)
				{
					if(!wwwDependDict.ContainsKey(m_abVer.bundlePath))
					{
						assetBundle.Unload(false);
					}
					wwwManageDict.Remove(m_abVer.bundlePath);
					
				}
			}

			// The queue advances after every finished bundle request, whether it succeeded or
			// failed.
			this.StartLoadBundleAsyncNext();
		}

		return true;
	}

	/// <summary>
	/// A positive result restarts the download, replaces the shared WWW and any dependency entry,
	/// and returns the request to Loading so the waiting coroutine resumes; any other result quits
	/// the application.
	/// </summary>
	private void onHttpError(int result)
	{
		if(result > 0) 
		{
			Debug.Log("<color=#4682b4>通信エラー リトライ URL=" + url + "バージョン=" + m_abVer.ver + "</color>\n");

			wwwManageDict[m_abVer.bundlePath].www = WWW.LoadFromCacheOrDownload(url, m_abVer.ver);

			wwwStartTime = Time.time;
			wwwProgress = 0;

			this.www = wwwManageDict[m_abVer.bundlePath].www;
			loadingState = LoadState.Loading;
			wwwErrorOccured = false;
			if(wwwDependDict.ContainsKey(m_abVer.bundlePath))
			{
				wwwDependDict[m_abVer.bundlePath] = www;
			}
		}
		else 
		{
			Debug.Log("<color=#4682b4>通信エラー 実機ならアプリ終了</color>\n");
			Application.Quit();
		}
	}

	/// <summary>
	/// Bundle paths to hold open as dependencies, filled by ResourceLoader.CollectDependencies;
	/// only the keys are read here.
	/// </summary>
	public static Dictionary<string, bool> dependBundleNameDict;
	public static Dictionary<string, WWW> wwwDependDict;

	/// <summary>
	/// Starts loading only when this is the single queued item across both queues; otherwise the
	/// running head starts the next one when it finishes.
	/// </summary>
	public void ResourceDataQueueAdd()
	{
		if(this.loadMode == LoadingMode.BundleCacheOnly)
		{
			bundleDataQueue.Add(this);
		}
		else
		{
			resourceDataQueue.Add(this);
		}

		if(resourceDataQueue.Count + bundleDataQueue.Count == 1)
		{
			StartLoadBundleAsync();
		}
	}

	/// <summary>
	/// With both queues empty, every held dependency bundle is unloaded with Unload(false) and the
	/// dependency name set is reset.
	/// </summary>
	public void StartLoadBundleAsyncNext()
	{
		if(this.loadMode == LoadingMode.BundleCacheOnly)
		{
			if(bundleDataQueue.Contains(this))
			{
				bundleDataQueue.Remove(this);
			}
		}
		else
		{
			if(resourceDataQueue.Contains(this))
			{
				resourceDataQueue.Remove(this);
			}
		}

		//リソースキューがあるときは、リソースキューを優先して読みに行く
		if(resourceDataQueue.Count >= 1)
		{
			resourceDataQueue[0].StartLoadBundleAsync();
		}
		else if(bundleDataQueue.Count >= 1)
		{
			bundleDataQueue[0].StartLoadBundleAsync();
		}
		else if(wwwDependDict.Count > 0)
		{
			dependBundleNameDict = new Dictionary<string, bool>();
			foreach(KeyValuePair<string , WWW> kvp in wwwDependDict)
			{
				if(kvp.Value.assetBundle)
				{
					kvp.Value.assetBundle.Unload(false);
				}
				else
				{
					Debug.LogError("依存バンドル解放済み:" + kvp.Value.url);
				}
			}
			wwwDependDict.Clear();
		}
	}

	/// <summary>
	/// Kept so QueueStop can invoke the callbacks of a request it cancels.
	/// </summary>
	private Action<ResourceData> loadDelegate1;
	private Action<GameObject , ResourceData> loadDelegate2;
	private GameObject loadDelegate2Obj;
}
