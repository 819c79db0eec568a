/*
 * Holds the context for opening the shop from the home, audition, league or work screens. Every
 * route calls Clear first, so only the fields for the current route are set. FromAudition,
 * FromWork and FromLeague are derived from the stored ids.
 */
using UnityEngine;

/// <summary>
/// ホームからショップへ 
/// オーディション画面からショップへ 
/// リーグ画面からショップへ
/// お仕事画面からショップへ
/// </summary>
public class SceneChangeShop : SceneSetting
{
	public SceneChangeShop()
	{
		// Starts with home as the return scene, so ReturnScene has a target even before any route
		// runs. Clear sets it again.
		returnScene = GameScene.home;
	}
	
	public bool FromAudition
	{
		get {return SelectAuditionId > 0;}
	}
	
	public bool FromWork
	{
		get {return SelectWorkId > 0;}
	}
	
	public int SelectAuditionId
	{
		get; private set;
	}
	
	public m_Audition mAudition
	{
		get; private set;
	}
	
	public int SelectWorkId
	{
		get; private set;
	}
	
	public m_Work mWork
	{
		get; private set;
	}
	
	/// <summary>リーグからの場合はtrue</summary>
	public bool FromLeague
	{
		// League is detected from a positive EnemyId, because League2Shop sets an audition id as
		// well, so FromAudition is also true on that route.
		get { return EnemyId > 0; }
	}
	
	/// <summary>Attackの場合はnullが入る </summary>
	public LeagueEnemyDataSet EnemyData
	{
		get; private set;
	}
	
	public int EnemyId
	{
		get; private set;
	}
	
	public void Clear()
	{
		IsSceneChanged = false;
		returnScene = GameScene.home;
		SelectAuditionId = 0;
		mAudition = null;
		SelectWorkId = 0;
		mWork = null;
		EnemyData = null;
		EnemyId = 0;
	}
	
	public void Home2Shop()
	{
		Clear();
		ChangeScene(GameScene.shop, GameScene.home);
	}
	
	public void Audition2Shop(m_Audition ma)
	{
		Clear();
		mAudition = ma;
		SelectAuditionId = ma.id;
		ChangeScene(GameScene.shop, GameScene.audition);
	}
	
	/// <summary>
	/// Auditionから、リーグに関わるものならこれ
	/// </summary>
	/// <param name="ma"></param>
	/// <param name="enemy_id"></param>
	/// <param name="enemy_data"></param>
	public void League2Shop(m_Audition ma, int enemy_id, LeagueEnemyDataSet enemy_data)
	{
		// Clear runs before the new values are set, so nothing from an earlier route carries over.
		Clear();
		mAudition = ma;
		SelectAuditionId = ma.id;
		EnemyId = enemy_id;
		EnemyData = enemy_data;
		ChangeScene(GameScene.shop, GameScene.league);
	}
	
	/// <summary>
	/// Workから
	/// </summary>
	/// <param name="mw"></param>
	public void Work2Shop(m_Work mw)
	{
		Clear();
		mWork = mw;
		SelectWorkId = mw.id;
		ChangeScene(GameScene.shop, GameScene.oshigoto);
	}
	
	public void Work2ShopTimeItem()
	{
		Clear();
		// No work is stored on this route, so FromWork is false even though the return scene is
		// the work screen.
		ChangeScene(GameScene.shop, GameScene.oshigoto);
	}
	
}
