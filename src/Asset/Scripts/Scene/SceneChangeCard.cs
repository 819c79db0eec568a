/*
 * Holds the context for opening the card gallery from the home, audition or league screens. Each
 * route stores its audition and, for league, the enemy, then switches scene with the origin kept
 * as the return scene. The gallery reads these properties, and Clear resets them.
 */
using UnityEngine;

/// <summary>
/// カードをホームからギャラリーへ 
/// オーディション画面からオーディション編成（ギャラリー）へ
/// リーグアタック・ディフェンス画面からオーディション編成（ギャラリー）へ 
/// オーディション編成（ギャラリー）からオーディションへ
/// リーグ編成（ギャラリー）からリーグへ（敵の情報を送る）
/// </summary>
public class SceneChangeCard : SceneSetting
{
	public SceneChangeCard(){}
	
	public bool FromAudition
	{
		// Derived, not stored: any audition route sets an id above zero, while Home2Card and Clear
		// set it to 0.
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
	
	public void Home2Card()
	{
		// Only the audition fields are reset here, so EnemyId and EnemyData keep whatever an
		// earlier league route stored until Clear runs.
		SelectAuditionId = 0;
		mAudition = null;
		ChangeScene(GameScene.card_general, GameScene.home);
	}
	
	public void Audition2Card(m_Audition ma)
	{
		mAudition = ma;
		SelectAuditionId = ma.id;
		ChangeScene(GameScene.card_general, GameScene.audition);
	}
	
	public void League2Card(m_Audition ma, int enemy_id, LeagueEnemyDataSet enemy_data)
	{
		mAudition = ma;
		SelectAuditionId = ma.id;
		EnemyId = enemy_id;
		EnemyData = enemy_data;
		ChangeScene(GameScene.card_general, GameScene.league);
	}
}
