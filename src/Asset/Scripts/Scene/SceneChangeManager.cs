/*
 * Opens the manager screen for another user from the friend, league or web view screens. Each
 * route stores the user id and origin, fetches that user's data through GameMain, and changes
 * scene only when the fetch callback runs.
 */
using UnityEngine;

/// <summary>
/// フレンドからマネージャーへ
/// リーグからマネージャーへ
/// Web 画面からマネージャーへ
/// </summary>
public class SceneChangeManager : SceneSetting
{
	public SceneChangeManager(){}
	
	public int FriendUserId
	{
		get; private set;
	}
	
	public FriendMain.FriendStep FriendStep
	{
		get; private set;
	}

	public LeagueMain.LeagueStep LeagueStep
	{
		get; private set;
	}

	public void Clear()
	{
		FriendUserId = 0;
		FriendStep = FriendMain.FriendStep.None;
		LeagueStep = LeagueMain.LeagueStep.None;
		// FromWebView has a private setter and is set only by WebView2Manager, so Clear is the
		// only way to turn it off.
		FromWebView = false;
	}
	
	public void Friend2Manager(int friend_user_id, FriendMain.FriendStep _step)
	{
		// Only the friend step is set, so a LeagueStep from an earlier league route stays until
		// Clear.
		FriendUserId = friend_user_id;
		FriendStep = _step;
		// The scene switch is deferred into the callback, so nothing changes until GetEnemyData
		// reports completion.
		GameMain.instance.GetEnemyData(FriendUserId, delegate()
		                          {
									ChangeScene(GameScene.manager, GameScene.friend);
								});
	}
	
	public void League2Manager(int enemy_user_id, LeagueMain.LeagueStep _step)
	{
		FriendUserId = enemy_user_id;
		LeagueStep = _step;
		GameMain.instance.GetEnemyData(FriendUserId, delegate()
		                          {
									ChangeScene(GameScene.manager, GameScene.league);
								});
	}
	
	public bool FromWebView
	{
		get; private set;
	}
	
	public void WebView2Manager(int enemy_user_id)
	{
		FromWebView = true;
		FriendUserId = enemy_user_id;
		// The current scene is read before the fetch starts, so the return scene is the screen
		// active when this was called.
		GameScene now_scene = GameMain.instance.nowScene;
		GameMain.instance.GetEnemyData(FriendUserId, delegate()
		                          {
									ChangeScene(GameScene.manager, now_scene);
								});
	}
}
