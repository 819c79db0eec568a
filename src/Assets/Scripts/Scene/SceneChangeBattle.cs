/*
 * Prepares a battle from an audition, a league match or a work mini-game. SetAuditionParam stores
 * the audition, changes the player's outfit and can rebuild the NPC enemy, and then the route
 * switches scene. ReturnScene puts the normal outfit back before going back.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// 授業画面からBattleへ 
/// </summary>
public class SceneChangeBattle : SceneSetting
{
	/// <summary>オーディションで呼ばれた場合のバトル結果値 </summary>
	public HttpRecvData_audition_End auditionEndResult;
	/// <summary>リーグで呼ばれた場合のバトル結果値 </summary>
	public HttpRecvData_league_BattleEnd leagueEndResult;
	
	public SceneChangeBattle()
	{
	}
	
	public int mAuditionId
	{
		get; private set;
	}
	
	public m_Audition mAudition
	{
		get; private set;
	}
	
	public void Clear()
	{
		IsSceneChanged = false;
		mAuditionId = 0;
		mAudition = null;
		
		// The result fields are not reset here, and only leagueEnemyUserId is reset besides the
		// audition.
		leagueEnemyUserId = 0;
	}
	
	public void SetAuditionParam(m_Audition ma, bool enemy_init = true, bool isMiniGame = false)
	{
		mAudition = ma;
		mAuditionId = ma.id;
		Debug.Log("SetAuditionParam" + ma.id);
		// The NPC id is computed on every call, but it is used only when enemy_init is true.
		int npc_id = AuditionCalc.mAuditionNpcId(ma);

		if(isMiniGame) {
			//ミニゲームの場合は業務中な服にてバトル可能
			KotodamaCommon.myStatus.GetSeiyu().DressSetChange(KotodamaCommon.myDressSetList.WorkDressSet);
		}
		else {
			// Audition and league battles use the battle outfit, while mini-games use the work
			// outfit.
			KotodamaCommon.myStatus.GetSeiyu().DressSetChange(KotodamaCommon.myDressSetList.BattleDressSet);
		}
		
		//敵情報をセット
		if(enemy_init)
		{
			// Replaces any previous enemy with a new NPC built from the audition, then loads its
			// cards and deck.
			KotodamaCommon.enemyStatus = null;
			KotodamaCommon.enemyStatus = new Brinotor.UserStatus(npc_id);
			KotodamaCommon.enemyStatus.InitCardAndDeck();
		}
		Debug.Log("SetAuditionParamFinish" + ma.id);
	}
	
	public void Audition2Battle(m_Audition ma)
	{
		Clear();
		SetAuditionParam(ma);
		ChangeScene(GameScene.battle_title, GameScene.audition);
	}
	
	public int leagueEnemyUserId
	{
		get; private set;
	}
	
	public bool IsLeagueMode
	{
		get { return leagueEnemyUserId > 0; }
	}
	
	public void League2Battle(m_Audition ma, int league_enemy_id)
	{
		Clear();
		// This must come after Clear, which sets the id to 0. Passing false next keeps the current
		// league enemyStatus instead of replacing it with the NPC.
		leagueEnemyUserId = league_enemy_id;
		SetAuditionParam(ma, false);
		ChangeScene(GameScene.battle_title, GameScene.league);
	}
	
	public void MiniGame2Battle(m_Audition ma)
	{
		Clear();
		SetAuditionParam(ma, true, true);
		// A mini-game opens its own title scene and returns to the work screen.
		ChangeScene(GameScene.minigame_title, GameScene.oshigoto);
	}
	
	/// <summary>
	/// The outfit change is done before the base call changes the scene.
	/// </summary>
	public override void ReturnScene()
	{
		//元の衣装に変更する
		KotodamaCommon.myStatus.GetSeiyu().DressSetChange(KotodamaCommon.myDressSetList.NowDressSet);
		
		base.ReturnScene();
	}
}
