/*
 * Routes the result flow to one of three result screens (audition, league or tutorial). Each Chang
 * method activates a screen's GameObject, hands it the stored BattleResultMain and starts its
 * first step, and each End method asks that screen to finish. Init has to run before any Chang
 * call, or the screens receive a null owner.
 */
using UnityEngine;

public class BattleResultGameObject : MonoBehaviour {
	public BattleResultAudition resultAudition;
	public BattleResultLeague resultLeague;
	public BattleResultTutorial resultTutorial;

	private BattleResultMain bResultMain;

	private bool isInit;

	/// <summary>
	/// Busy while any of the three screens is busy. BattleResultMain polls this to hold off step
	/// changes.
	/// </summary>
	public bool IsActive{
		get{
			if(resultAudition.IsActive)return true;
			if(resultLeague.IsActive)return true;
			if(resultTutorial.IsActive)return true;
			return false;
		}
	}

	// Use this for initialization
	public void Init(BattleResultMain b_result_main) {
		//------------------------------------
		if(isInit)return;
		isInit=true;
		bResultMain=b_result_main;
		//------------------------------------
	}
	
	public void ChangAudition() {
		resultAudition.gameObject.SetActive(true);
		resultAudition.Init(bResultMain);
		resultAudition.ChangStep1();
	}
	public void EndAudition() {
		resultAudition.EndScene();
	}

	public void ChangLeague() {
		resultLeague.gameObject.SetActive(true);
		resultLeague.Init(bResultMain);
		resultLeague.ChangStep1();
	}
	public void EndLeague() {
		resultLeague.EndScene();
	}
	
	public void ChangTutorial() {
		resultTutorial.gameObject.SetActive(true);
		resultTutorial.Init(bResultMain);
		resultTutorial.ChangStep1();
	}
	public void EndTutorial() {
		resultTutorial.EndScene();
	}


}
