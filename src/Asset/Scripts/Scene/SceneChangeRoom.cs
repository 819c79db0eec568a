/*
 * Holds the context for opening the room from the home, audition or league screens, in the same
 * way as the card gallery routes. The room reads these properties.
 */
using UnityEngine;

/// <summary>
/// ホームからルームへ 
/// オーディション画面からルームへ
/// リーグ画面からルームへ（敵の情報を送る）
/// </summary>
public class SceneChangeRoom : SceneSetting
{
	public SceneChangeRoom(){}
	
	public bool FromAudition
	{
		// True only when a route supplied an audition, since Home2Room and Clear reset the id to
		// 0.
		get {return SelectAuditionId > 0;}
	}
	
	public int SelectAuditionId
	{
		get; private set;
	}
	
	public m_Audition mAudition
	{
		get; private set;
	}
	
	public int EnemyId
	{
		get; private set;
	}
	
	/// <summary>Attackの場合はnullが入る </summary>
	public LeagueEnemyDataSet EnemyData
	{
		get; private set;
	}
	
	public void Clear()
	{
		IsSceneChanged = false;
		SelectAuditionId = 0;
		mAudition = null;
		EnemyId = 0;
		EnemyData = null;
	}
	
	public void Home2Room()
	{
		// The enemy fields are left untouched and are reset only by Clear.
		SelectAuditionId = 0;
		mAudition = null;
		ChangeScene(GameScene.room, GameScene.home);
	}
	
	public void Audition2Room(m_Audition ma)
	{
		mAudition = ma;
		SelectAuditionId = ma.id;
		ChangeScene(GameScene.room, GameScene.audition);
	}
	
	public void LeagueRoom(m_Audition ma, int enemy_id, LeagueEnemyDataSet enemy_data)
	{
		mAudition = ma;
		SelectAuditionId = ma.id;
		EnemyId = enemy_id;
		EnemyData = enemy_data;
		ChangeScene(GameScene.room, GameScene.league);
	}
}
