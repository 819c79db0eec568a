/*
 * Singleton front end that caches one ResourceData per file name in resourceDict and runs their
 * loading coroutines. An asynchronous request returns a cached Success entry at once. Otherwise it
 * resolves the bundle's dependencies from the AssetBundleManifest, queues downloads for those not
 * already held, and then creates or reuses an AutoAsync ResourceData and waits on it. Synchronous
 * requests go straight to Resources, entries are released by cache level, and further methods
 * report bundle cache state through Unity's Caching API.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ResourceLoader : SingletonMonoBehaviour<ResourceLoader>
{
	/// <summary>
	/// Instance flag, separate from ResourceData.debug_bundle_unuse_flag; here it only skips
	/// dependency collection.
	/// </summary>
	public bool debug_bundle_unuse_flag = false;

	/// <summary>
	/// One entry per requested file name, reused for as long as it stays in the dictionary.
	/// </summary>
	public Dictionary<string, ResourceData> resourceDict = new Dictionary<string, ResourceData>();

	/// <summary>
	/// Duplicate instances destroy themselves; the survivor persists across scenes and preloads two
	/// loading prefabs synchronously, and element 0 is the spinner used by animated loads.
	/// </summary>
	void Awake()
	{
		if (this != ResourceLoader.instance) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		LoadingObject.Add(LoadResource("Loading0001", CacheLevel.MostImportant) as GameObject);
		LoadingObject.Add(LoadResource("LoadingBar0001", CacheLevel.MostImportant) as GameObject);

	}

	private List<GameObject> LoadingObject = new List<GameObject>();
	void Update()
	{
	}

	/// <summary>
	/// Unloads every entry whatever its level, then lets Resources free assets nothing references.
	/// </summary>
	public void ResourceClear()
	{
		foreach(ResourceData data in resourceDict.Values)
		{
			data.UnLoad();
		}
		resourceDict.Clear();
		Resources.UnloadUnusedAssets();//使われていないアセットをメモリから解放
	}

	/// <summary>
	/// Keys are collected first because the dictionary cannot be modified while it is being
	/// enumerated.
	/// </summary>
	public void QueueStop()
	{
		List<string> deleteList = new List<string>();

		foreach(KeyValuePair<string , ResourceData> kvp in resourceDict)
		{
			if(kvp.Value.QueueStop())
			{
				deleteList.Add(kvp.Key);
			}
		}

		foreach(string n in deleteList)
		{
			resourceDict.Remove(n);
		}
	}
	
	public bool IsLoading()
	{
		foreach(ResourceData data in resourceDict.Values)
		{
			if(data.IsLoading())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes entries whose level compares greater than or equal to c_lv, so the result depends on
	/// CacheLevel's declaration order.
	/// </summary>
	public void ResourceClear(CacheLevel c_lv)
	{
		List<string> rm_keys = new List<string>();

		foreach(KeyValuePair<string, ResourceData> kpb in resourceDict)
		{
			if(c_lv <= kpb.Value.cacheLevel)
			{
				kpb.Value.UnLoad ();
				rm_keys.Add(kpb.Key);
			}
		}

		foreach(string rm_key in rm_keys)
		{
			resourceDict.Remove(rm_key);
		}

		Resources.UnloadUnusedAssets();//使われていないアセットをメモリから解放
	}

	public bool SetResourceLevel(string file_name , CacheLevel c_lv)
	{
		if(resourceDict.ContainsKey(file_name))
		{
			resourceDict[file_name].cacheLevel = c_lv;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Remaps every entry at one level to another, for example to keep a group out of a later
	/// ResourceClear.
	/// </summary>
	public void ChangeSetResourceLevel(CacheLevel before_lv , CacheLevel after_lv)
	{
		foreach(KeyValuePair<string , ResourceData> kpb in resourceDict)
		{
			if(kpb.Value.cacheLevel == before_lv)
			{
				kpb.Value.cacheLevel = after_lv;
			}
		}
	}

	/// <summary>
	/// An existing entry is returned unchanged; load_mode and c_lv apply only when the entry is
	/// created.
	/// </summary>
	private ResourceData GetResourceData(string file_name , LoadingMode load_mode , CacheLevel c_lv = CacheLevel.Normal)
	{
		if(!resourceDict.ContainsKey(file_name))
		{
			resourceDict.Add (file_name , new ResourceData(file_name , load_mode , c_lv) );
		}
		
		return resourceDict[file_name];
	}

	/// <summary>
	/// A cached success invokes the callback synchronously before returning; otherwise dependencies
	/// are queued ahead of the asset's own bundle request.
	/// </summary>
	public void LoadResourceAsync(string file_name , Action<ResourceData> load_delegate , CacheLevel c_lv = CacheLevel.Normal)
	{
		if(ExistLoadedResource(file_name))
		{
			Debug.Log("<color=#4682b4>受付 バンドル優先 リソースキャッシュあり 終了 コールバック呼出 リソース名=" + file_name + "</color>\n");
			load_delegate(resourceDict[file_name]);
			return;
		}
		else
		{
			Debug.Log("<color=#4682b4>受付 バンドル優先 リソースキャッシュ無し リソース名=" + file_name + "</color>\n");

			if(!debug_bundle_unuse_flag)
			{
				List<m_AbVer> dependMAbVerList = GetDependMAbVerList(file_name);
				
				if(dependMAbVerList.Count > 0)
				{
					CollectDependencies(dependMAbVerList);
				}
			}

			ResourceData data = GetResourceData(file_name , LoadingMode.AutoAsync , c_lv);
			StartCoroutine(data.LoadResource(load_delegate));
		}
	}

	/// <summary>
	/// Returns with no callback when target_obj is missing. Otherwise a spinner is created under
	/// the target and handed to the coroutine, which destroys it.
	/// </summary>
	public void LoadResourceAsync(string file_name , Action<GameObject , ResourceData> load_delegate , GameObject target_obj , CacheLevel c_lv = CacheLevel.Normal)
	{
		if(!target_obj)
		{
			return;
		}

		GameObject loading_obj = UnityEngine.Object.Instantiate(LoadingObject[0]) as GameObject;
		loading_obj.name = "LoadingObj";
		NguiSupport.SetParent(loading_obj , target_obj.transform);

		if(ExistLoadedResource(file_name))
		{
			Debug.Log("<color=#4682b4>受付 バンドル優先（アニメ付） リソースキャッシュあり チェックして終了 コールバック呼出 リソース名=" + file_name + "</color>\n");

			if(!target_obj && loading_obj)
			{
				Debug.LogError("<color=#4682b4>RL_ERR load error:target_obj deleted リソース名＝" + file_name + "</color>\n");
			}
			
			if(loading_obj != null)
			{
				UnityEngine.Object.Destroy(loading_obj);
				loading_obj = null;
			}

			load_delegate(target_obj , resourceDict[file_name]);
			return;
		}
		else
		{
			Debug.Log("<color=#4682b4>受付 バンドル優先（アニメ付） リソースキャッシュ無し リソース名=" + file_name + "</color>\n");

			if(!debug_bundle_unuse_flag)
			{
				List<m_AbVer> dependMAbVerList = GetDependMAbVerList(file_name);
				
				if(dependMAbVerList.Count > 0)
				{
					CollectDependencies(dependMAbVerList);
				}
			}

			ResourceData data = GetResourceData(file_name ,LoadingMode.AutoAsync , c_lv);
			StartCoroutine(data.LoadingResource(load_delegate , target_obj , loading_obj));
		}
	}

	/// <summary>
	/// Warms the cache with no callback, so the result is only seen through later requests.
	/// </summary>
	public void LoadResourceRequestAsync(string file_name, CacheLevel c_lv = CacheLevel.Normal)
	{
		if(ExistLoadedResource(file_name))
		{
			Debug.Log("<color=#4682b4>受付 リソースキャッシュ用 リソースキャッシュあり 終了 リソース名=" + file_name + "</color>\n");
			
			return;
		}
		else
		{
			Debug.Log("<color=#4682b4>受付 リソースキャッシュ用 リソースキャッシュキャッシュ無し リソース名=" + file_name + "</color>\n");

			if(!debug_bundle_unuse_flag)
			{
				List<m_AbVer> dependMAbVerList = GetDependMAbVerList(file_name);
				
				if(dependMAbVerList.Count > 0)
				{
					CollectDependencies(dependMAbVerList);
				}
			}

			ResourceData data = GetResourceData(file_name , LoadingMode.AutoAsync , c_lv);
			StartCoroutine(data.LoadResource(null));
		}
	}

	public void LoadResource(string file_name , Action<ResourceData> load_delegate , CacheLevel c_lv = CacheLevel.Normal)
	{
		Debug.Log("<color=#4682b4>受付 Resourcesから同期読み リソース名=" + file_name + "</color>\n");
		ResourceData data = GetResourceData(file_name , LoadingMode.Resource , c_lv);
		
		StartCoroutine(data.LoadResource(load_delegate));
	}
	
	//基本的に同期ロードではコールバックを使わないので戻り値で受け付ける
	public UnityEngine.Object LoadResource(string file_name , CacheLevel c_lv = CacheLevel.Normal)
	{
		Debug.Log("<color=#4682b4>受付 Resourcesから同期読み（戻り値） リソース名=" + file_name + "</color>\n");
		ResourceData data = GetResourceData(file_name , LoadingMode.Resource , c_lv);
		return data.obj;
	}

	//アセットバンドルファイルからキャッシュ
	public BundleCacheState BundleCahce(m_AbVer m_abver , Action<ResourceData> load_delegate)
    {
		Debug.Log("<color=#4682b4>受付 事前ダウンロード バンドルパス=" + m_abver.bundlePath + "</color>\n");

		BundleCacheState bcs = new BundleCacheState(m_abver);
		StartCoroutine(bcs.data.LoadResource(load_delegate));
		return bcs;
	}

	public enum CacheState
	{
		None = 0,
		NoCache,
		IsCache
	}

	public class BundleCacheState
	{
		public ResourceData data{ get; private set;}
		/// <summary>
		/// Reports 0 when constructed without data.
		/// </summary>
		public float loadProgress{ get{if(data != null) return data.loadProgress; return 0.0f;} }
		
		public BundleCacheState()
		{
		}

		public BundleCacheState(m_AbVer m_abver)
		{
			data = new ResourceData(m_abver);
		}
	}



	/// <summary>
	/// An entry retrying after a download error does not count as loaded.
	/// </summary>
	private bool ExistLoadedResource(string file_name)
	{
		//有効なデータがロードされているかどうか
		if(resourceDict.ContainsKey(file_name) &&
		   resourceDict[file_name].loadingState == ResourceData.LoadState.Success &&
		   !resourceDict[file_name].wwwErrorOccured)
		{
			return true;
		}
		return false;
	}
	
	///指定ファイルの依存リストを作成する
	private List<m_AbVer> GetDependMAbVerList(string file_name)
	{
		string bundle = KotodamaDataManager.getAbVer(file_name).bundlePath;
		
		if(bundle == null)
		{
			return new List<m_AbVer>();
		}
		AssetBundleManifest manifest = SingletonMonoBehaviour<ABManifest>.instance.manifest;
		
		
		Dictionary<string, bool> bundlePathDict = null;
		
		bundlePathDict = new Dictionary<string, bool>(){{bundle, false}};		// 対象のファイル名を依存中として登録している
		
		bundlePathDict = GetDependBundlePathDict(bundle, manifest, bundlePathDict);
		
		bundlePathDict.Remove(bundle);
		
		List<string> bundle_path_list = new List<string>(bundlePathDict.Keys);	// 依存中のファイル名リストを作成している
		
		
		List<m_AbVer> mByList = new List<m_AbVer>();
		
		foreach(string b_path in bundle_path_list)
		{
			mByList.Add(KotodamaDataManager.getAbVerByBundlePath(b_path));
		}

		return mByList;
	}
	
	/// <summary>
	/// 依存先を作成するメソッド
	/// manifestより依存情報を取得し、bundlePathDictを使ってbundlePathの最終形を作る
	/// </summary>
	/// <returns>The depend path dict.</returns>
	/// <param name="bundlePath">Bundle path.</param>
	/// <param name="manifest">Manifest.</param>
	/// <param name="bundlePathDict">Bundle path dict.</param>
	private Dictionary<string, bool> GetDependBundlePathDict(string bundlePath, AssetBundleManifest manifest, Dictionary<string, bool> bundlePathDict)
	{
		string[] dependenceBundlePathArray = manifest.GetAllDependencies(bundlePath);
		
		//依存していない場合はここで終了
		if(dependenceBundlePathArray.GetLength(0) == 0)
		{
			return bundlePathDict;
		}
		
		
		foreach(string dependenceBundlePath in dependenceBundlePathArray)
		{
			if(bundlePathDict.ContainsKey(dependenceBundlePath) == false)
			{
				bundlePathDict.Add(dependenceBundlePath, false);
				
				bundlePathDict = GetDependBundlePathDict(dependenceBundlePath, manifest, bundlePathDict);
			}
		}
		
		return bundlePathDict;
	}
	
	
	
	/// <summary>
	/// 依存バンドルのうち未取得のものを読み込む
	/// </summary>
	/// <param name="m_abVerList">依存バンドルのリスト</param>
	private void CollectDependencies(List<m_AbVer> m_abVerList)
	{
		foreach(m_AbVer m_abver in m_abVerList)
		{
			if(ResourceData.wwwDependDict.ContainsKey(m_abver.bundlePath) == true 
			   && ResourceData.wwwDependDict[m_abver.bundlePath].isDone == true 
			   && string.IsNullOrEmpty(ResourceData.wwwDependDict[m_abver.bundlePath].error))
			{
				//データが登録済みのものには何もしないとの事
			}
			else
			{
				if(ResourceData.dependBundleNameDict.ContainsKey(m_abver.bundlePath) == false)
				{
					ResourceData.dependBundleNameDict.Add(m_abver.bundlePath, false);
				}
				
				//待機のための非同期ロードのみ
				ResourceData req = new ResourceData(m_abver , false);
				StartCoroutine(req.LoadResource(null));
			}
		}
	}
	
	//指定バンドルのダウンロードの必要の可否を調べて件数カウントを返す
	public int CountNotCachedBundleNum()
	{
		Dictionary<string, m_AbVer> abveR = KotodamaDataManager.getBAbVerDict();
		
		int count = 0;
		foreach(m_AbVer m_abveR in abveR.Values)
		{
			Debug.Log("m_abveR=" + m_abveR.bundlePath + "/type=" + m_abveR.dlType + "/cache_flag=" + Caching.IsVersionCached(m_abveR.bundleUrl, m_abveR.ver));
			
			if (m_abveR.dlType == 10)
			{
				//未実装プラットフォーム（webgl、windows）向けにシミュレート
				continue;
			}
			
			if(!Caching.IsVersionCached(m_abveR.bundleUrl , m_abveR.ver))
			{
				count++;
			}
			else
			{
				Caching.MarkAsUsed(m_abveR.bundleUrl , m_abveR.ver);
			}
		}
		return count;
	}
	
	/**
	 * アセットバンドルファイルの状態を取得する
	 **/
	public CacheState CacheFileCheck(string resource_name)
	{
		m_AbVer check_data = KotodamaDataManager.getAbVer(resource_name);
		
		if(check_data.readType == 0)
		{
			//バンドル管理では無かった
			return CacheState.None;
		}
		
		if(Caching.IsVersionCached(check_data.bundleUrl , check_data.ver))
		{
			//キャッシュ済み
			return CacheState.IsCache;
		}
		else
		{
			//未キャッシュ
			return CacheState.NoCache;
		}
	}
	
}
