/*
 * Drives the manager (profile) screen as a small step machine. Start chooses the player's own
 * page, or another user's page when a scene change led here. Update copies requestStep into
 * nowStep only while ManagerGameObject is idle. Back and home record the next scene and request
 * ScencEnd, which returns to the previous scene or loads the chosen one. Other buttons forward to
 * ManagerGameObject.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// マネージャー画面
/// 自分のページ、またはフレンド・リーグ・Web から来た相手のページ
/// </summary>
[RequireComponent(typeof(ManagerGameObject))]
[RequireComponent(typeof(ManagerProgress))]
public class ManagerMain : MonoBehaviour {

	public enum ManagerStep{
		None,
		Top,		// 自分のページ
		FriendTop,	// 相手のページ
		ScencEnd,
	}

	private ManagerGameObject managerGameObject;

	[HideInInspector]
	public ManagerProgress managerProgress;

	[HideInInspector]
	public ManagerStep nowStep;

	public ManagerStep requestStep = ManagerStep.None;

	public GameScene nextScene;

	// 来たシーンへ戻る
	private bool isReturnScene = false;

	/// <summary>
	/// Scene-change state shared through GameMain. It decides IsEnemyPage and is used to return or
	/// clear on exit.
	/// </summary>
	private SceneChangeManager toManager
	{
		get{ return SingletonMonoBehaviour<GameMain>.instance.toManager; }
	}

	// 相手のページか（フレンド・リーグ・Web から来た）
	private bool IsEnemyPage
	{
		get{ return toManager.IsSceneChanged; }
	}

	// Use this for initialization
	void Awake () {

		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();

		managerGameObject = GetComponent<ManagerGameObject>();
		managerProgress = GetComponent<ManagerProgress>();

		// The invite-off state is read once here, at setup.
		managerGameObject.Init( this , managerProgress.IsInviteOff );
	}

	void OnDestroy(){
		Debug.Log("Destroy");
	}

	void Start(){
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

		// The tutorial step opens only on the player's own page.
		if( IsEnemyPage ){
			requestStep = ManagerStep.FriendTop;
		}else{
			requestStep = ManagerStep.Top;
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.ManagerTop);
		}
	}

	// Update is called once per frame
	void Update () {
		// Steps do not switch while animations or windows are active, so a request waits until the
		// screen is idle.
		if( managerGameObject.IsActive ){
			return;
		}
		UpdateStep();
	}

	public void UpdateStep(){
		// Each step's work runs once, on the frame requestStep first differs from nowStep.
		if( requestStep == nowStep ){
			return;
		}
		nowStep = requestStep;
		switch( nowStep ){
		case ManagerStep.Top:
			managerGameObject.SetCharactor();
			managerGameObject.TopStepStart();
			break;
		case ManagerStep.FriendTop:
			managerGameObject.SetEnemyCharactor();
			managerGameObject.FriendTopStepStart();
			break;
		case ManagerStep.ScencEnd:
			// Returning goes back to the scene that opened this page. Otherwise the scene-change
			// data is cleared and its flag reset before nextScene is called.
			if( isReturnScene ){
				// フレンド・リーグ・Web へ戻る
				toManager.ReturnScene();
			}else{
				toManager.Clear();
				toManager.IsSceneChanged = false;
				SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			}
			break;
		}
	}

	void RequestStep(ManagerStep change_step){
		// Ignored while busy or when this step is already requested, so the sound plays once per
		// change.
		if( managerGameObject.IsActive ){
			return;
		}

		if( requestStep == change_step ){
			return;
		}

		requestStep = change_step;

		if( requestStep == ManagerStep.ScencEnd ){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}else{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}

	void EndWork(GameScene next, bool return_scene){

		if( managerGameObject.IsActive ){
			return;
		}

		// Starts the end animation. Update applies ScencEnd only after managerGameObject stops
		// reporting active.
		managerGameObject.uiRootAnimCtrl.SetBool("End_bool", true );

		nextScene = next;
		isReturnScene = return_scene;
		RequestStep(ManagerStep.ScencEnd);
	}

	public void BackButtonClick(){
		if( IsEnemyPage ){
			// Another user's page goes back to the recorded returnScene; the own page goes home.
			EndWork(toManager.returnScene, true);
		}else{
			EndWork(GameScene.home, false);
		}
	}

	public void HomeButtonClick(){
		EndWork(GameScene.home, false);
	}

	// プロフィール編集
	public void EditButtonClick(){
		managerGameObject.OpneEditWindow();
	}

	public void EditCompButtonClick(){
		managerGameObject.ChangeUserData();
	}

	// 招待コード
	public void CodeButtonClick(){
		managerGameObject.OpenCodeWindow( managerProgress.IsInviteOff );
	}

	public void CopyButtonClick(){
		managerGameObject.CopyInviteCode();
	}

	// 招待コード入力
	public void CodeInputButtonClick(){
		managerGameObject.OpenCodeInputWindow();
	}

	public void CodeCehckButtonClick(){
		managerGameObject.CheckInputCode();
	}

	// フレンド申請
	public void RivalButtonClick(){
		managerGameObject.OpenRivalWindow();
	}

	// フレンド解除
	public void ReleaseButtonClick(){
		managerGameObject.OpenReleaseWindow();
	}

	// フレンド承認
	public void ApprovalButtonClick(){
		managerGameObject.OpenApprovalWindow();
	}

	// フレンド拒否
	public void DenialButtonClick(){
		managerGameObject.OpenDenialWindow();
	}

	// フレンド申請取消
	public void CancelButtonClick(){
		managerGameObject.OpenCancelWindow();
	}
}
