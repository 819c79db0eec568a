/*
 * Remembers a home response that carries a login bonus, so the bonus can be shown before the
 * requested scene opens.
 */
using UnityEngine;

/// <summary>
/// ログインボーナスがあった場合に
/// 対象シーンの前にログインボーナスを表示する
/// </summary>
public class SceneChangeLoginBonus : SceneSetting
{
	/// <summary>イベント情報等を持つ </summary>
	public HttpRecvData_home_Regular recvData;
	
	public SceneChangeLoginBonus(){}
	
	public bool CheckLoginBonus(GameScene to_scene)
	{
		// This only records the target in returnScene and does not switch scenes.
		if(recvData != null && recvData.u_loginBonusArr != null) {
			IsSceneChanged = true;
			returnScene = to_scene;
			return true;
		}
		return false;
	}
	
	public void Clear()
	{
		recvData = null;
	}
	
	public void SetLoginBonus(HttpRecvData_home_Regular recv_data)
	{
		
		// A response with no bonus array is ignored, and any earlier kept response stays in place.
		if(recv_data.u_loginBonusArr != null) {
			recvData = recv_data;
		}
	}
}
