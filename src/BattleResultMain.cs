/*
 * Runs the battle result scene as a small step machine. Awake picks which result screen to show
 * from the battle hand-off, and Update applies a requested step only once no screen is busy.
 * Ending is done in two phases: RequestStep tells the current screen to finish, and UpdateStep
 * later acts on the new step. The end step refreshes friend card data and returns from the battle
 * scene.
 */
using UnityEngine;
using Brinotor;

[RequireComponent(typeof (BattleResultGameObject))]
public class BattleResultMain : MonoBehaviour {
	public enum BresultStep{
		None=0,
		rAudition=1,
		rLeague =2,
		rTutorial=3,
		ScencEnd=4
	}
	private BattleResultGameObject bResultGameObject;
	//現在のSTEP
	public BresultStep nowStep;
	//変更STEP
	public BresultStep requestStep=BresultStep.rAudition;
	//変更予定のシーンインデックス
	public GameScene nextScene;

	void Awake() {
		//-------------------------------
		if(KotodamaCommon.myStatus==null){
			// Without a player status only this component is removed, so no result screen ever
			// starts.
			Destroy(this);
			return;
		}
		bResultGameObject = GetComponent<BattleResultGameObject>();
		bResultGameObject.Init (this);
		//パスで分ける
		if (SingletonMonoBehaviour<GameMain>.instance.toBattle.IsSceneChanged) {
			// Solo categories show the audition result unless league mode is set, Vs categories
			// show the league result, and Tutorial shows the tutorial result. Any other category
			// keeps the default rAudition.
			m_Audition.ShowCate ma_show_cate=(m_Audition.ShowCate)SingletonMonoBehaviour<GameMain>.instance.toBattle.mAudition.showCate;
			switch(ma_show_cate){
				
			case m_Audition.ShowCate.Solo:
			case m_Audition.ShowCate.SoloEvent:
			case m_Audition.ShowCate.SoloBattle:
				requestStep=BresultStep.rAudition;
				if(SingletonMonoBehaviour<GameMain>.instance.toBattle.IsLeagueMode){
					requestStep=BresultStep.rLeague;
				}
				break;
			case m_Audition.ShowCate.Vs:
			case m_Audition.ShowCate.VsEvent:
				requestStep=BresultStep.rLeague;
				break;
				
			case m_Audition.ShowCate.Tutorial:
				requestStep=BresultStep.rTutorial;
				break;
			}
		}
	//-------------------------------
	}

	void OnDestroy()
	{
		Debug.Log ("Destroy");
	}

	// Use this for initialization
	void Start () {
		KotodamaSound.PlayBGM (KotodamaSound.BgmList.BGM0004);
	}
	
	// Update is called once per frame
	void Update () {
		// nowStep starts at None, so on the first frame with no screen busy it differs from
		// requestStep and the chosen screen starts.
		if(bResultGameObject.IsActive)return;
		UpdateStep();
	}

	private void EndWork(GameScene next)
	{
		if(bResultGameObject.IsActive)return;
		nextScene=next;
		RequestStep (BresultStep.ScencEnd);
		KotodamaSound.StopBGM();
	}

	public void EndButtonClick()
	{
		EndWork(GameScene.home);
	}

	/// <summary>
	/// Requests are ignored while a screen is busy, so extra end clicks during an animation change
	/// nothing. Otherwise the new step is stored and the current screen is told to end.
	/// </summary>
	private void RequestStep(BresultStep change_step)
	{
		//フェードアクティブ中は変更リクエストを受け付けない
		if(bResultGameObject.IsActive)return;
		//前のシーンを終わらせておく
		requestStep=change_step;
		switch(nowStep){
		case BresultStep.rAudition:
			bResultGameObject.EndAudition();
			break;
		case BresultStep.rLeague:
			bResultGameObject.EndLeague();
			break;
		case BresultStep.rTutorial:
			bResultGameObject.EndTutorial();
			break;
		}
	}

	public void UpdateStep()
	{
		//変更が無ければ何もしない
		if(requestStep==nowStep)return;
		nowStep=requestStep;
		//次のシーンを始める
		switch(nowStep){
		case BresultStep.rAudition:
			bResultGameObject.ChangAudition();
			break;
		case BresultStep.rLeague:
			bResultGameObject.ChangLeague();
			break;
		case BresultStep.rTutorial:
			bResultGameObject.ChangTutorial();
			break;
		case BresultStep.ScencEnd:
			//---------------------------------
			//フレンド情報CP
			UserStatus.UpdateFriendCardList();
			//---------------------------------
			SingletonMonoBehaviour<GameMain>.instance.toBattle.ReturnScene();
			break;
		}
	}
}
