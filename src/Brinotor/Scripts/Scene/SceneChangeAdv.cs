/*
 * Opens the adventure scene from the story list, the home screen, a work event, or another
 * adventure. Each route stores the story, its clear flag and any work event before the scene
 * loads. Adv2Adv reloads the current level instead of changing scene, so the return scene stays
 * the same.
 */
using UnityEngine;
using UniLinq;

/// <summary>
/// ストーリー選択画面からアドベンチャー画面へ
/// ホーム画面からアドベンチャー画面へ
/// お仕事（イベント）からアドベンチャ画面へ
/// アドベンチャー画面からアドベンチャー画面へ
/// </summary>
public class SceneChangeAdv : SceneSetting
{
	public SceneChangeAdv(){}
	
	public bool AdvClearFlag
	{
		get; private set;
	}
	
	public m_Story AdvStory
	{
		get; private set;
	}
	
	public u_Work WorkEvent
	{
		get; private set;
	}
	
	public int AdvStoryId
	{
		get; private set;
	}
	
	public int WorkEventId
	{
		get; private set;
	}
	
	public int WorkToDayInt
	{
		get; private set;
	}
	
	/// <summary>
	/// イベント選択画面のイベントを選択
	/// </summary>
	/// <param name="ms">Ms.</param>
	/// <param name="clear_flag">If set to <c>true</c> clear_flag.</param>
	public void Story2Adv(m_Story ms, bool clear_flag)
	{
		AdvStoryId = ms.id;
		AdvStory = ms;
		AdvClearFlag = clear_flag;
		WorkEvent = null;
		WorkEventId = 0;
		
		ChangeScene(GameScene.adv, GameScene.story);
	}
	
	public void Work2Adv(u_Work uw, int time_date)
	{
		AdvStoryId = uw.storyId;
		// FirstOrDefault gives null when no story has this id.
		AdvStory = KotodamaDataManager.getMst<m_Story>().Where(p=>p.id == AdvStoryId).FirstOrDefault();
		// Work event stories always start with the clear flag false.
		AdvClearFlag = false;
		WorkEvent = uw;
		WorkEventId = uw.id;
		// WorkToDayInt is set only on this route, and the other routes leave it as it was.
		WorkToDayInt = time_date;
		
		ChangeScene(GameScene.adv, GameScene.oshigoto);
	}
	
	/// <summary>
	/// ホーム画面からアドベンチャー画面へ
	/// </summary>
	public void Home2Adv(m_Story ms)
	{
		AdvStoryId = ms.id;
		AdvStory = ms;
		AdvClearFlag = false;
		WorkEvent = null;
		WorkEventId = 0;
		
		ChangeScene(GameScene.adv, GameScene.home);
	}
	
	/// <summary>
	/// AdvからAdvシーンへ
	/// </summary>
	public void Adv2Adv(int story_id)
	{
		// The story and its clear state are looked up from the id, while the other routes get them
		// from the caller.
		m_Story ms = StoryCalc.mStory2Id(story_id);
		bool clear_flag = StoryCalc.StoryUserClear(story_id);
		
		AdvStoryId = ms.id;
		AdvStory = ms;
		AdvClearFlag = clear_flag;
		WorkEvent = null;
		WorkEventId = 0;
		
		// Reloading the loaded level replays the scene with the new story, and IsSceneChanged and
		// returnScene are left unchanged.
		Application.LoadLevel(Application.loadedLevel);
	}
}
