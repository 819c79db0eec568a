/*
 * A single persistent instance that, on Awake, fetches the manifest bundle through the cache at
 * the version given by the bundle version data. It loads the AssetBundleManifest asset into
 * manifest and then unloads the bundle. manifest stays null while loading, on failure, or when no
 * bundle entry exists.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アセットバンドルのマニフェスト保持
/// マニフェストバンドル（os1）をダウンロードして依存情報を引けるようにする
/// </summary>
public class ABManifest : SingletonMonoBehaviour<ABManifest>
{
	const string MANIFEST_BUNDLE = "os";
	const string MANIFEST_ASSET = "AssetBundleManifest";

	public AssetBundleManifest manifest;

	void Awake()
	{
		// A duplicate instance destroys its whole GameObject, leaving the first one in charge.
		if (this != ABManifest.instance) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		StartCoroutine(LoadManifest());
	}

	IEnumerator LoadManifest()
	{
		m_AbVer m_abver = KotodamaDataManager.getAbVerByBundlePath(MANIFEST_BUNDLE + 1);
		if (m_abver.bundlePath == null)
		{
			yield break;	// バンドル管理無し
		}

		WWW www = WWW.LoadFromCacheOrDownload(m_abver.bundleUrl, m_abver.ver);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("<color=#4682b4>マニフェスト読込失敗 URL=" + m_abver.bundleUrl + " エラーメッセージ=" + www.error + "</color>\n");
			yield break;
		}

		AssetBundleRequest req = www.assetBundle.LoadAssetAsync(MANIFEST_ASSET, typeof(AssetBundleManifest));
		yield return req;

		manifest = req.asset as AssetBundleManifest;
		// Unload(false) frees the bundle but keeps the loaded manifest object usable.
		www.assetBundle.Unload(false);
	}
}
