/*
 * Base for the scene change helpers: ChangeScene records the scene to go back to and sets
 * IsSceneChanged before calling GameMain, and ReturnScene clears the flag and goes back.
 */
using UnityEngine;

public class SceneSetting
{
	public bool IsSceneChanged;
	public GameScene returnScene;
	
	public SceneSetting(){}
	
	public void ChangeScene(GameScene go, GameScene back)
	{
		IsSceneChanged = true;
		returnScene = back;
		GameMain.instance.CallScene(go);
	}
	
	public virtual void ReturnScene()
	{
		IsSceneChanged = false;
		GameMain.instance.CallScene(returnScene);
	}
}
