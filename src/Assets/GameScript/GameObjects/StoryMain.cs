/*
 * Drives the story selection screen as a small step machine: Top, then chapter list, then part
 * list, then exit. Button handlers and list callbacks only record requestStep through RequestStep,
 * which also closes the list currently shown. Update then applies the request to nowStep and
 * builds that step's UI. Nothing moves on while storyGameObject reports IsActive. The exit step
 * either hands the chosen story to the adventure or loads nextScene.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

/// <summary>
/// Both required components are fetched in Awake and used by every step.
/// </summary>
[RequireComponent(typeof(StoryGameObject))]
[RequireComponent(typeof(StoryProgress))]
public class StoryMain : MonoBehaviour {

	public enum StoryStep
	{
		None,
		Top,		//メイン・サブの選択
		StoryList,	//章の選択
		PartList,	//話の選択
		ScencEnd,
	}
	public StoryStep nowStep = StoryStep.None;
	/// <summary>
	/// Whenever requestStep differs from nowStep, the next UpdateStep switches the screen to the
	/// requested step.
	/// </summary>
	public StoryStep requestStep = StoryStep.None;

	public GameScene nextScene = GameScene.home;

	//Step2
	public StoryKind selectKind = StoryKind.Main;
	public List<m_Story> step2StoryList = new List<m_Story>();
	//Step3
	public List<m_Story> step3PartList = new List<m_Story>();
	//アドベンチャーへ渡すストーリー
	private m_Story advStory;

	private StoryGameObject storyGameObject;
	private StoryProgress storyProgress;

	#region Unity event

	void Awake () {
		// Without a loaded player status the component removes itself, so no step ever runs.
		if(KotodamaCommon.myStatus == null){
			Destroy(this);
			return;
		}

		storyGameObject = GetComponent<StoryGameObject>();
		storyProgress = GetComponent<StoryProgress>();
	}

	void OnDestroy()
	{
		Debug.Log("Destroy");
	}

	void Start () {
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

		// 遷移してきた場所によって開始ページを分ける
		switch(SingletonMonoBehaviour<GameMain>.instance.changeSceneStep){
		case GameSceneStep.StoryStepMain:
			SetStoryKind(StoryKind.Main);
			// requestStep is set directly here rather than through RequestStep, so no sound plays
			// and no list is closed while nowStep is still None.
			requestStep = StoryStep.StoryList;
			break;
		case GameSceneStep.StoryStepSub:
			SetStoryKind(StoryKind.Sub);
			requestStep = StoryStep.StoryList;
			break;
		default:
			requestStep = StoryStep.Top;
			break;
		}

		storyGameObject.SetCharaImage(KotodamaDataManager.u_user.charaId);
	}

	void Update () {
		// While storyGameObject is busy, the pending request is held until it is free.
		if(storyGameObject.IsActive){
			return;
		}

		UpdateStep();
	}

	#endregion

	#region ボタン

	//戻るボタン
	public void BackStoryClick()
	{
		// Back moves up one level, and from Top it leaves for home. In the None and ScencEnd steps
		// it does nothing.
		switch(nowStep){
		case StoryStep.Top:
			EndStory(GameScene.home);
			break;
		case StoryStep.StoryList:
			RequestStep(StoryStep.Top);
			break;
		case StoryStep.PartList:
			RequestStep(StoryStep.StoryList);
			break;
		}
	}

	//ホームボタン
	public void EndStoryClick()
	{
		EndStory(GameScene.home);
	}

	//メインストーリー
	public void MainStoryClick()
	{
		if(nowStep != StoryStep.Top){
			return;
		}
		if(storyGameObject.IsActive){
			return;
		}
		SetStoryKind(StoryKind.Main);
		RequestStep(StoryStep.StoryList);
	}

	//サブストーリー
	public void SubStoryClick()
	{
		if(nowStep != StoryStep.Top){
			return;
		}
		if(storyGameObject.IsActive){
			return;
		}
		SetStoryKind(StoryKind.Sub);
		RequestStep(StoryStep.StoryList);
	}

	//Step2 章の選択
	public bool Step2SelectDelegate(GameObject obj)
	{
		if(nowStep != StoryStep.StoryList){
			return false;
		}
		if(storyGameObject.IsActive){
			return false;
		}
		// The item's MagicNumber is used as an index into step2StoryList, so the item order must
		// match the list given to SetStoryList.
		int magicNum = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
		m_Story ms = step2StoryList[magicNum];
		// The part list is built before the step changes, so UpdateStep can show it right away.
		step3PartList = storyProgress.StoryPartList(selectKind, ms.storyNo);

		RequestStep(StoryStep.PartList);
		return true;
	}

	//Step3 話の選択
	public bool Step3SelectDelegate(GameObject obj)
	{
		if(nowStep != StoryStep.PartList){
			return false;
		}
		if(storyGameObject.IsActive){
			return false;
		}
		int magicNum = obj.GetComponent<ScrollViewItemMove>().MagicNumber;
		m_Story ms = step3PartList[magicNum];

		//まだ読めない(条件を表示)
		if(!StoryCalc.CheckStoryRead(ms.id)){
			KotodamaSound.PlaySE(KotodamaSound.SeList.Error);
			storyGameObject.NotReadWindowOpen(ms.id);
			return true;
		}

		//アドベンチャーへ
		advStory = ms;
		RequestStep(StoryStep.ScencEnd);
		return true;
	}

	#endregion

	void SetStoryKind(StoryKind kind)
	{
		selectKind = kind;
		// The chapter list is rebuilt each time a kind is chosen.
		step2StoryList = storyProgress.StoryList(kind);
	}

	//ストーリー終了
	void EndStory(GameScene next)
	{
		nextScene = next;
		// Clearing advStory sends ScencEnd to nextScene.
		advStory = null;
		RequestStep(StoryStep.ScencEnd);
	}

	void RequestStep(StoryStep change_step, bool se_flag = true)
	{
		// While the screen is busy, the request is dropped, not queued.
		if(storyGameObject.IsActive){
			return;
		}
		// The current list closes before the request is recorded. Top needs no close here.
		switch(nowStep){
		case StoryStep.StoryList:
			storyGameObject.CloseStoryList();
			break;
		case StoryStep.PartList:
			storyGameObject.CloseStoryPartList();
			break;
		}

		requestStep = change_step;

		if(requestStep == StoryStep.ScencEnd){
			// SetStoryEnd is called at request time, before UpdateStep applies the step.
			storyGameObject.SetStoryEnd();
		}
		// se_flag only suppresses the sounds. The step is recorded either way.
		if(!se_flag){
			return;
		}

		if(requestStep == StoryStep.ScencEnd){
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}
		else {
			KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		}
	}

	public void UpdateStep()
	{
		// UpdateStep only acts on a change, so repeated calls from Update do nothing until a new
		// request arrives.
		if(requestStep == nowStep){
			return;
		}
		nowStep = requestStep;

		switch(nowStep){
		case StoryStep.Top:
			storyGameObject.SetStoryTop();
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.StoryTop);
			break;
		case StoryStep.StoryList:
			if(selectKind == StoryKind.Main){
				storyGameObject.SetStoryTitleMain();
				storyGameObject.SetStoryList(step2StoryList, Step2SelectDelegate);
				KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.StoryStepMain);
			}
			else {
				storyGameObject.SetStoryTitleSub();
				storyGameObject.SetStoryList(step2StoryList, Step2SelectDelegate);
				KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.StoryStepSub);
			}
			break;
		case StoryStep.PartList:
			storyGameObject.SetStoryPartList(step3PartList, Step3SelectDelegate);
			KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.StoryStepPart);
			break;
		case StoryStep.ScencEnd:
			KotodamaSound.StopBGM();
			if(advStory != null){
				// Whether the story was already cleared is passed along with it.
				SingletonMonoBehaviour<GameMain>.instance.toAdv.Story2Adv(advStory, StoryCalc.StoryUserClear(advStory.id));
			}
			else {
				SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
			}
			break;
		}
	}
}
