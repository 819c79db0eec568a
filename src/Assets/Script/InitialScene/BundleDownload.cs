/*
 * Collects the bundles of the requested download types that are not yet cached, and downloads them
 * in a coroutine. Only one request runs at a time. Requests are remembered by number, and callers
 * poll the returned DownloadWork for progress and completion. WaitDownLoad holds back any request
 * that has not started until ReStartDownLoad is called. nowWork keeps two requests from running
 * together.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// アセットバンドルの事前ダウンロード
/// m_AbVer のダウンロード種別で指定されたバンドルのうち、キャッシュに無いものを順にダウンロードする
/// </summary>
public class BundleDownload : SingletonMonoBehaviour<BundleDownload>
{
	/// <summary>
	/// ダウンロードの進み具合
	/// </summary>
	public class DownloadWork
	{
		public bool IsStart;		// ダウンロード開始
		public bool IsEnd;			// ダウンロード終了
		public int dlNum;			// ダウンロード済みの数
		public int dlMax;			// ダウンロードする数
		public float loadProgress;	// 全体の進捗 0～1
	}

	// 番号ごとのダウンロード
	Dictionary<int, DownloadWork> dlWorkDict = new Dictionary<int, DownloadWork>();

	// ダウンロード中
	DownloadWork nowWork;

	// 確認待ち（開始しない）
	bool isWait;

	/// <summary>
	/// ダウンロードの要求
	/// 番号ごとに、指定したダウンロード種別でキャッシュされていないバンドルを集める
	/// </summary>
	public DownloadWork DownloadRequest(int no, List<m_AbVer.DlType> dl_type_list)
	{
		if(dlWorkDict.ContainsKey(no))
		{
			// A repeat request with the same number returns the existing work and ignores the new
			// type list.
			return dlWorkDict[no];
		}

		DownloadWork dl_work = new DownloadWork();
		List<m_AbVer> dl_list = new List<m_AbVer>();

		List<int> type_list = dl_type_list.Select(p => (int)p).ToList();
		foreach(m_AbVer m_abver in KotodamaDataManager.getBAbVerDict().Values)
		{
			if(!type_list.Contains(m_abver.dlType))
			{
				continue;
			}
			if(Caching.IsVersionCached(m_abver.bundleUrl, m_abver.ver))
			{
				// Bundles already cached are only marked as used and are not downloaded.
				Caching.MarkAsUsed(m_abver.bundleUrl, m_abver.ver);
				continue;
			}
			dl_list.Add(m_abver);
		}
		// dlMax can be 0. The loop then does nothing, and progress goes straight to 1 with IsEnd
		// set.
		dl_work.dlMax = dl_list.Count;

		dlWorkDict.Add(no, dl_work);
		StartCoroutine(DownLoad(dl_work, dl_list));

		return dl_work;
	}

	/// <summary>
	/// ダウンロードを確認待ちにする（ReStartDownLoad まで始めない）
	/// </summary>
	public void WaitDownLoad()
	{
		isWait = true;
	}

	/// <summary>
	/// 確認待ちのダウンロードを始める
	/// </summary>
	public void ReStartDownLoad()
	{
		isWait = false;
	}

	/// <summary>
	/// 番号のダウンロードを取得する
	/// 要求されていなければ、番号のダウンロード種別(1:初期 2:ユーザー登録後)で要求する
	/// </summary>
	public DownloadWork GetDlWork(int no)
	{
		if(!dlWorkDict.ContainsKey(no))
		{
			List<m_AbVer.DlType> dl_type_list = new List<m_AbVer.DlType>();
			// The number is a bit mask of DlType values. A number with both bits set requests both
			// types.
			if((no & (int)m_AbVer.DlType.First) != 0)
			{
				dl_type_list.Add(m_AbVer.DlType.First);
			}
			if((no & (int)m_AbVer.DlType.AfterUserRegist) != 0)
			{
				dl_type_list.Add(m_AbVer.DlType.AfterUserRegist);
			}
			DownloadRequest(no, dl_type_list);
		}
		return dlWorkDict[no];
	}

	IEnumerator DownLoad(DownloadWork dl_work, List<m_AbVer> dl_list)
	{
		// 要求した後の WaitDownLoad を受けるため次のフレームから
		yield return 0;

		// 確認待ちと、前のダウンロードの終了を待つ
		while(isWait || nowWork != null || !Caching.ready)
		{
			yield return 0;
		}
		nowWork = dl_work;
		dl_work.IsStart = true;

		foreach(m_AbVer m_abver in dl_list)
		{
			bool load_end = false;
			ResourceLoader.BundleCacheState bcs = SingletonMonoBehaviour<ResourceLoader>.instance.BundleCahce(m_abver, (res_data) =>
			{
				load_end = true;
			});
			while(!load_end)
			{
				// The current bundle's partial progress is added to the finished count. With 2 of
				// 5 done and the current one at 0.5, the result is (2+0.5)/5 = 0.5.
				dl_work.loadProgress = (dl_work.dlNum + bcs.loadProgress) / dl_work.dlMax;
				yield return 0;
			}
			dl_work.dlNum++;
			dl_work.loadProgress = (float)dl_work.dlNum / dl_work.dlMax;
		}

		dl_work.loadProgress = 1.0f;
		dl_work.IsEnd = true;
		// Releasing nowWork lets the next waiting request start.
		nowWork = null;
	}
}
