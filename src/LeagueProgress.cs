/*
 * Static read helpers over KotodamaDataManager's user and master tables for the league screens;
 * the component holds no state of its own. Most lookups return the first match, or null or an
 * empty list when nothing matches. GetAudition instead logs an error and returns the first
 * league-category audition when the user's audition is missing.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リーグ進捗用データの表示まわり
/// </summary>
public class LeagueProgress : MonoBehaviour 
{
	//	現在のマイランキングデータ
	public static u_LeagueMyRanking GetUserLeagueRanking()	{
		return KotodamaDataManager.getUser<u_LeagueMyRanking>().FirstOrDefault();
	}
	//	現在のマイリーグデータ
	public static u_League GetUserLeague()	{
		return KotodamaDataManager.getUser<u_League>().FirstOrDefault();
	}
	
	//	現在のランク情報
	public static m_LeagueRank GetUserMLeagueRank()	{
		u_League ulg = GetUserLeague();
		// This needs the user league record; its rank is matched against master rank ids, and
		// GetUserMLeagueRankPrizeList uses the same rank as a prize number.
		return KotodamaDataManager.getMst<m_LeagueRank>().Where(p => p.id == ulg.rank).FirstOrDefault();
	}
	
	//	現在のランク情報から、賞品リストを拾ってくる
	public static List<m_LeaguePrize> GetUserMLeagueRankPrizeList()	{
		u_League ulg = GetUserLeague();
		return GetMasterLeaguePrizeList(ulg.rank);
	}
	
	//	マスターリーグから一般的なものを
	public static m_League GetMasterLeagueGeneral()	{
		return KotodamaDataManager.getMst<m_League>().FirstOrDefault();
	}
	//	リーグ開催中か
	public static bool IsLeagueEvent()	{
		return KotodamaDataManager.getMst<m_LeagueEvent>().Any(p => {
			// An event whose startTime is 0 never counts. IsLeagueEvent and GetMasterLeagueEvent
			// check the window ending at closeTime, while IsLeagueEventNow checks the window
			// ending at endTime.
			return ((p.startTime)!=0 && (KotodamaDataManager.CheckNowTime(p.startTime,p.closeTime)) );
			});
	}
	//	リーグ戦中か
	public static bool IsLeagueEventNow()	{
		return KotodamaDataManager.getMst<m_LeagueEvent>().Any(p => {
			return ((p.startTime)!=0 && (KotodamaDataManager.CheckNowTime(p.startTime,p.endTime)) );
		});
	}
	//	マスターリーグから現在のもの
	public static m_LeagueEvent GetMasterLeagueEvent()	{
		return KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => {
				return ((p.startTime)!=0 && (KotodamaDataManager.CheckNowTime(p.startTime,p.closeTime)) );
			}).FirstOrDefault();
	}
	//	マスターリーグから指定のもの
	public static m_LeagueEvent GetMasterLeagueEvent( int event_id ){
		return KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => ( p.id == event_id )).FirstOrDefault();
	}
	//	マスターランクから該当クラスのものをリストアップ
	public static List<m_LeagueRank> GetMasterLeagueRankClassList( int class_no ){
		return KotodamaDataManager.getMst<m_LeagueRank>().Where(p => ( p.leagueClass == class_no )).ToList();
	}
	//	マスター賞品から該当順位のものをリストアップ
	public static List<m_LeaguePrize> GetMasterLeaguePrizeList( int rank_no ){
		return KotodamaDataManager.getMst<m_LeaguePrize>().Where(p => ( p.no == rank_no )).ToList();
	}
	//	該当オーディションID
	public static m_Audition GetAudition()	{
		u_League u_league = LeagueProgress.GetUserLeague();
		if(u_league!=null){
			// This falls back to the first league-category audition when the user league or its
			// audition is missing, and that fallback can itself be null.
			m_Audition obj = AuditionCalc.mAudition2Id(u_league.auditionId) ;
			if( obj!=null ){
				return obj;
			}
		}
		Debug.LogError("対象のオーディションがありません、ダミーを返します");
		return KotodamaDataManager.getMst<m_Audition>().Where(p=>p.showCate==(int)m_Audition.ShowCate.SHOW_CATE_LEAGUE).FirstOrDefault();
	}
	
}
