/*
 * Works out from master data which home banners are active now, and which banner story the user
 * has not yet unlocked.
 */
using System.Collections.Generic;
using UniLinq;

/// <summary>
/// ホーム　画面　　計算部分
/// </summary>
public class HomeCalc
{
	//--------------------------------------------------
	//	バナー関係

	/// <summary>
	/// バナー情報取得
	/// </summary>
	public static List<m_InfoListSetting> BannerList
	{
		// Keeps settings whose bannerFromTime–bannerToTime window contains the current time, in
		// master order.
		get
		{
			List<m_InfoListSetting>	ret = new List<m_InfoListSetting>();
			foreach ( m_InfoListSetting mis in KotodamaDataManager.getMst<m_InfoListSetting>())
			{
				if ( KotodamaDataManager.CheckNowTime(mis.bannerFromTime, mis.bannerToTime) )
				{
					ret.Add(mis);
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// バナーからのストーリーIDを取得
	/// </summary>
	/// <value>The banner story identifier.</value>
	public static int BannerStoryId
	{
		// Returns the storyId of the first active banner whose story is not among the user's
		// u_Story records, or 0 if there is none. Each access rebuilds BannerList.
		get
		{
			foreach ( m_InfoListSetting mis in HomeCalc.BannerList )
			{
				if (mis.storyId == 0) continue;
				if (KotodamaDataManager.getUserNow<u_Story>().Any(p => p.storyId == mis.storyId) == false)
				{
					return mis.storyId;
				}
			}
			return 0;
		}
	}
}
