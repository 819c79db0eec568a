/*
 * Starts a work mini-game by keeping the work entry and handing off to the battle helper.
 */
using UnityEngine;

/// <summary>
/// お仕事からミニゲームへ.
/// </summary>
public class SceneChangeMiniGame : SceneSetting
{
	/// <summary>仕事受注したの結果値 </summary>
	public HttpRecvData_work_EndMiniGame workEndResult;

	public SceneChangeMiniGame(){}

	public u_Work uWork
	{
		get; private set;
	}
	
	public void MiniGameAudition(u_Work uw, m_Audition ma)
	{
		uWork = uw;
		// The battle helper sets the mini-game title scene and its return to the work screen.
		GameMain.instance.toBattle.MiniGame2Battle(ma);
	}

}
