using UnityEngine;
using System;
using System.Collections.Generic;
using UniLinq;
using Brinotor;

//Http communication module
public static class LeagueHttpAccessor {
	/// <summary>
	/// A cache counts as stale only after the server ranking time plus the master interval plus
	/// these 300 seconds. For example, with rankingTime 1000 and interval 3600, a refetch happens
	/// once now &gt;= 4900.
	/// </summary>
	const int rankingCalcSec = 5 * 60;	//5分

	//behavior when the communication is over 
	static Func<HttpRecvData_league_Top,int> onFinish_league_TopFunc;
	static Func<HttpRecvData_league_Ranking,int> onFinish_league_RankingFunc;

	//判定用変数
	static int checkCharaNo;
	static int topTimeNormal;
	static int topTimeEvent;
	static int rankingTimeNormal;
	static int rankingTimeEvent;
	static int rankingTimeProduction;

	//情報用変数
	static List<u_LeagueRankingMinUserDataSet>	rankingPremium_Top;
	static List<u_LeagueRankingMinUserDataSet>	rankingPremium_Me;
	static List<u_LeagueRankingMinUserDataSet>	rankingPoduction_Top;
	static List<u_LeagueRankingMinUserDataSet>	rankingPoduction_Me;
	static List<u_LeagueRankingMinUserDataSet>	rankingEvent_Top;
	static List<u_LeagueRankingMinUserDataSet>	rankingEvent_Me;
	static List<s_LeaguePrize>					s_LeaguePrizeArr;
	static List<s_LeaguePrize>					s_LeagueRankingPrizeArr;
	static List<s_LeaguePrize>					s_LeaguePrizeEventArr;
	static List<s_LeaguePrize>					s_LeagueRankingPrizeEventArr;

	public static List<s_LeaguePrize> sLeaguePrizeArr{ get { return s_LeaguePrizeArr; } }
	public static List<s_LeaguePrize> sLeagueRankingPrizeArr{ get { return s_LeagueRankingPrizeArr; } }
	public static List<s_LeaguePrize> sLeaguePrizeEventArr{ get { return s_LeaguePrizeEventArr; } }
	public static List<s_LeaguePrize> sLeagueRankingPrizeEventArr{ get { return s_LeagueRankingPrizeEventArr; } }

	//-----------roomTop Communication module 
	public static void league_TopInit(){
		// With both times at zero, the next league_Top refetches whenever now is at least interval
		// plus 300.
		topTimeNormal = 0;
		topTimeEvent = 0;
	}

	public static void league_Top (Func<HttpRecvData_league_Top,int> onFinish){

		// The callback is stored first so the server path and the cache path report to the same
		// function.
		onFinish_league_TopFunc = onFinish;
		int now = KotodamaDataManager.nowTime;
		m_League mLeague = KotodamaDataManager.getMst<m_League>()[0];
		// An event is active when startTime <= now < closeTime. The result is null when none is
		// running.
		m_LeagueEvent mLeagueEvent = KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => p.startTime <= now && now < p.closeTime).FirstOrDefault();
		// A refetch happens when the normal cache is stale, when the selected character changed,
		// or when an event is running and its cache is stale.
		if(topTimeNormal + mLeague.rankingInterval + rankingCalcSec <= now ||
			checkCharaNo != KotodamaCommon.NowCharaNo ||
			(mLeagueEvent != null && topTimeEvent + mLeagueEvent.rankingInterval + rankingCalcSec <= now)){
			// It has passed the update time 
			KotodamaHttpAccessor.league_Top(onFinish_league_Top);

		}else{
			// You can use the cache
			returnCacheTop();
		}
	}

	//-----------when the communication is over
	static int onFinish_league_Top(HttpRecvData_league_Top recvData){
		// Times, character, deck and dress, and the prize lists are stored before the caller's
		// callback runs, so the callback sees them.
		topTimeNormal = recvData.rankingTime;
		topTimeEvent = recvData.rankingTimeEvent;
		checkCharaNo = KotodamaCommon.NowCharaNo;
		Brinotor.KotodamaCommon.myCardDeck.SetLeagueReadyDeckNo(recvData.deckNo);
		Brinotor.KotodamaCommon.myDressSetList.SetLeagueReadyDressNo(recvData.coordiNo);
		Brinotor.KotodamaCommon.myCardDeck.SetLeagueReadyDeckIdxServer();
		Brinotor.KotodamaCommon.myDressSetList.SetLeagueReadyDressIdxServer();
		s_LeaguePrizeArr = recvData.s_LeaguePrizeArr;
		s_LeagueRankingPrizeArr = recvData.s_LeagueRankingPrizeArr;
		s_LeaguePrizeEventArr = recvData.s_LeaguePrizeEventArr;
		s_LeagueRankingPrizeEventArr = recvData.s_LeagueRankingPrizeEventArr;

		onFinish_league_TopFunc(recvData);
		return 0;
	}

	//----Resend cache information
	static void returnCacheTop(){
		// A cached reply carries only the success code and u_LeagueMyRanking. Callers read prize
		// lists through the static properties.
		HttpRecvData_league_Top data = new HttpRecvData_league_Top();
		data.r = HttpRecvDataBase.RCode.Success;
		data.u_leagueMyRanking = KotodamaDataManager.getUser<u_LeagueMyRanking>()[0];

		onFinish_league_TopFunc(data);
	}

	//--------------------------- ranking   Communication module 
	static bool mForMe;
	static bool mForEvent;
	static bool mForPremium;

	public static void league_Ranking (bool forEvent, bool forMe, bool forPremium, Func<HttpRecvData_league_Ranking,int> onFinish){

		//The sent information looks one step ahead,
		//leave up to the callback function
		mForMe		= forMe;
		mForEvent	= forEvent;
		mForPremium = forPremium;

		int now = KotodamaDataManager.nowTime;
		m_LeagueEvent mLeagueEvent = KotodamaDataManager.getMst<m_LeagueEvent>().Where(p => p.startTime <= now && now < p.closeTime).FirstOrDefault();
		// When an event ranking is asked for outside any event period, the caller gets OutOfPeriod
		// directly and no request is sent.
		if(mForEvent && mLeagueEvent == null){
			//---Indication and correspondence when the holding period has passed
			HttpRecvData_league_Ranking data = new HttpRecvData_league_Ranking();
			data.r = HttpRecvDataBase.RCode.OutOfPeriod;
			data.forEvent = mForEvent;
			data.forMe = mForMe;
			data.forPremium = mForPremium;
			onFinish(data);	// 実行関数を呼び出し
			return;
		}
		//--正常系
		if(!forEvent){
			m_League mLeague = KotodamaDataManager.getMst<m_League>()[0];
			// A non-premium request uses the production cache, and a premium request uses the
			// normal time with the premium lists.
			if(!forPremium){
				if(rankingTimeProduction + mLeague.rankingInterval + rankingCalcSec <= now){
					// It has passed the update time
					onFinish_league_RankingFunc = onFinish;
					KotodamaHttpAccessor.league_Ranking (forEvent, forPremium, onFinish_league_Ranking);					return;
				}
			}else{
				if(rankingTimeNormal + mLeague.rankingInterval + rankingCalcSec <= now){
					// It has passed the update time
					onFinish_league_RankingFunc = onFinish;
					KotodamaHttpAccessor.league_Ranking (forEvent, forPremium, onFinish_league_Ranking);					return;
				}
			}
		}else{
			// mLeagueEvent is non-null here, because the null case returned above.
			if(rankingTimeEvent + mLeagueEvent.rankingInterval + rankingCalcSec <= now){
				// It has passed the update time
				onFinish_league_RankingFunc = onFinish;
				KotodamaHttpAccessor.league_Ranking (forEvent, forPremium, onFinish_league_Ranking);				return;
			}
		}
		//Use the cache
		onFinish_league_RankingFunc = onFinish;
		returnCacheRanking();	// You can use the cache
	}
		
	//--------------------------------when the communication is over
	static int onFinish_league_Ranking(HttpRecvData_league_Ranking recvData){
		// Only the cache matching the reply's forEvent and forPremium is replaced.
		if(!recvData.forEvent){
			if(!recvData.forPremium){
				rankingTimeProduction = recvData.rankingTime;
				rankingPoduction_Top = recvData.u_leagueRankingTopMinUserDataSetArr;		// Overall top
				rankingPoduction_Me = recvData.u_leagueRankingMeMinUserDataSetArr;		// Max 5 people above and below you 
			}else{
				rankingTimeNormal = recvData.rankingTime;
				rankingPremium_Top = recvData.u_leagueRankingTopMinUserDataSetArr;		// All over the country top 
				rankingPremium_Me = recvData.u_leagueRankingMeMinUserDataSetArr;		// Up and down a maximum of 5 people, including you 
			}
		}else{
			// Event ranking uses rankingTimeEvent rather than rankingTime.
			rankingTimeEvent = recvData.rankingTimeEvent;
			rankingEvent_Top = recvData.u_leagueRankingTopMinUserDataSetArr;			// Event all Japan top 
			rankingEvent_Me = recvData.u_leagueRankingMeMinUserDataSetArr;				// Max 5 people up and down, including self
		}

		returnRankingOnFinish(recvData);
		return 0;
	}

	//----------------------------Give cached information 
	static void returnCacheRanking(){
		HttpRecvData_league_Ranking data = new HttpRecvData_league_Ranking();
		data.r = HttpRecvDataBase.RCode.Success;
		data.forEvent = mForEvent;
		data.forMe = mForMe;
		data.forPremium = mForPremium;
		data.u_leagueMyRanking = KotodamaDataManager.getUser<u_LeagueMyRanking>()[0];

		returnRankingOnFinish(data);
	}

	//-----------------------Function to generate return information
	static void returnRankingOnFinish(HttpRecvData_league_Ranking recvData){
		// forMe is not sent to the server, so the list is picked locally from the cached top or
		// near-me list.
		recvData.forMe = mForMe;
		if(!recvData.forEvent){
			if(!recvData.forPremium){
				//proper: Production ranking
				recvData.u_leagueRankingMinUserDataSetArr = (!recvData.forMe)
					? rankingPoduction_Top
					: rankingPoduction_Me;
			}else{
				//proper: Regular ranking
				recvData.u_leagueRankingMinUserDataSetArr = (!recvData.forMe)
					? rankingPremium_Top
					: rankingPremium_Me;
			}
		}else{
			//Event: Event ranking
			recvData.u_leagueRankingMinUserDataSetArr = (!recvData.forMe)
				? rankingEvent_Top
				: rankingEvent_Me;
		}

		onFinish_league_RankingFunc (recvData);
	}
}
