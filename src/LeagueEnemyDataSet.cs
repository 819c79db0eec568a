/*
 * Presents an opponent entry from either a league enemy list or a league ranking list through one
 * set of read-only properties. Each constructor holds one source and nulls the other, and every
 * property picks its source by checking whether the enemy source is null. SetEnemyData and
 * GetEnemyData build a UserStatus from an enemy entry's full user data. For a ranking entry
 * u_userDataSet is null, so SetEnemyData logs an error and GetEnemyData returns null.
 */
using System.Linq;
using Brinotor;
using UnityEngine;


/// <summary>
/// ランキングと対戦データを統一するために使用します
/// </summary>
public class LeagueEnemyDataSet
{
	private u_LeagueEnemyMinUserDataSet	uLenemy;
	private u_LeagueRankingMinUserDataSet	uLrank;

	/// <summary>
	/// Initializes a new instance of the <see cref="LeagueEnemyDataSet"/> class.
	/// </summary>
	public LeagueEnemyDataSet( u_LeagueEnemyMinUserDataSet uds )
	{
		uLenemy = uds;
		uLrank = null;
	}
	public LeagueEnemyDataSet( u_LeagueRankingMinUserDataSet uds )
	{
		uLenemy = null;
		uLrank = uds;
	}
	
	public u_User		 u_user		{get{ return uLenemy==null?uLrank.u_user        :uLenemy.u_user;}}
	public u_Chara		 u_chara		{get{ return uLenemy==null?uLrank.u_chara       :uLenemy.u_chara;}}
	/// <summary>
	/// For an enemy entry, the line is looked up in the user's serif list by the first deck's
	/// serifId; the result is null when none matches.
	/// </summary>
	public u_Serif		 u_serif		{get{ return uLenemy==null?uLrank.u_serif:
			uLenemy.userDataSet.u_serifArr.Where(p => p.serifId == uLenemy.userDataSet.u_deckArr[0].serifId).FirstOrDefault()
			;}}
	public bool			 isFriend	{get{ return uLenemy==null?uLrank.isFriend      :uLenemy.isFriend;}}
	public s_FriendOffer s_friendOffer	{get{ return uLenemy==null?uLrank.s_friendOffer :uLenemy.s_friendOffer;}}
	public u_League		 u_league		{get{ return uLenemy==null?uLrank.u_league      :uLenemy.u_league;}}

	/// <summary>
	/// These two are each available from only one source and are null for the other.
	/// </summary>
	public u_LeagueRanking	u_leagueRanking		{get{ return uLenemy==null?uLrank.u_leagueRanking     : null;}}
	public UserDataSet		u_userDataSet		{get{ return uLenemy==null? null : uLenemy.userDataSet      ;}}
	
	public leagueRankingLabel l_RankingLabel	{get{ return uLenemy==null? uLrank.rankingLabel : uLenemy.rankingLabel ;}}
	
	//	該当データを敵へ
	public void SetEnemyData()
	{
		if(u_userDataSet==null){
			Debug.LogError("SetEnemyData:u_userDataSet==null");
			return;
		}
		// The first chara's id is copied into the first user record before caching, so both
		// methods change the held data; both need at least one user entry and one chara entry.
		u_userDataSet.u_user[0].charaId = u_userDataSet.u_charaArr[0].charaId;
		KotodamaDataManager.CacheEnemyDataSet( u_userDataSet );
		// This replaces the shared KotodamaCommon.enemyStatus, which GetEnemyData leaves alone.
		KotodamaCommon.enemyStatus = null;
		KotodamaCommon.enemyStatus = new UserStatus(Classification.Enemy);
		KotodamaCommon.enemyStatus.InitCardAndDeck();
	}
	public UserStatus GetEnemyData()
	{
		if(u_userDataSet==null){ return null; }
		u_userDataSet.u_user[0].charaId = u_userDataSet.u_charaArr[0].charaId;
		KotodamaDataManager.CacheEnemyDataSet( u_userDataSet );
		UserStatus enemyStatus = new UserStatus(Classification.Enemy);
		enemyStatus.InitCardAndDeck();
		return enemyStatus;
	}
	
}
