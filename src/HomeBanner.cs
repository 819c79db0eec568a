/*
 * On Awake, outside the tutorial, fills the scroll banner with the currently active notices and
 * attaches a HomeBannerComponent to each item, passing the web viewer. The same list feeds the
 * text list returned by GetBannerTextStringList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ホーム　画面　　お知らせ
/// 
/// ホーム画面の最前面
/// </summary>
public class HomeBanner : MonoBehaviour {

	public ScrollBanner								scrBanner;
	public KotodamaWebViewer				webViewer;

	private List<m_InfoListSetting>	mInfoListSetting = new List<m_InfoListSetting>();

	void Awake()
	{
		// チュートリアルの場合、ホーム画面の作成をしない
		if (TutorialSystem.TutorialFlag)
		{
			return;
		}

		mInfoListSetting = HomeCalc.BannerList;
		scrBanner.SetBannerList(mInfoListSetting.Count);

		List<GameObject> bannerObjs = scrBanner.GetBannerItemObjects();

		// Item i is paired with setting i, so the scroller is expected to create no more items
		// than there are settings.
		for ( int i=0; i<bannerObjs.Count ; ++i )
		{
			GameObject	obj = bannerObjs[i];
			m_InfoListSetting mis = mInfoListSetting[i];
			HomeBannerComponent	hbc = obj.AddComponent<HomeBannerComponent>();
			hbc.Init( mis, webViewer );
		}

	}

	/// <summary>
	/// Returns non-empty notice texts in banner order; during the tutorial the list is empty.
	/// </summary>
	public List<string> GetBannerTextStringList()
	{
		List<string>	ret = new List<string>();
		foreach ( m_InfoListSetting mis in mInfoListSetting )
		{
			if ( mis.text.CompareTo(string.Empty) != 0 )
			{
				ret.Add(mis.text);
			}
		}
		return ret;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
