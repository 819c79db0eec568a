using UnityEngine;
using Brinotor;

/// <summary>
/// シーン追加でカードモデルを呼び出す
/// ギャラリー
/// ホーム画面
/// 授業画面
/// バトル結果画面
/// 衣装選択画面
/// </summary>
public class SceneAddCardModel : SceneSetting
{
	public SceneAddCardModel(){}
	
	public int cardId
	{
		get; private set;
	}
	
	public Card card
	{
		get; private set;
	}
	
	public bool isLesson
	{
		get; private set;
	}
	
	/// <summary>
	/// カードモデルのシーンをを開く
	/// </summary>
	/// <param name="card_id"></param>
	public void AddScene(int card_id)
	{
		isLesson = false;
		IsSceneChanged = true;
		cardId = card_id;
		card = KotodamaCommon.myCardDeck.GetCard2Id(cardId);
		
		GameMain.instance.AdditiveScene(GameScene.card_model);
	}
	
	/// <summary>
	/// カードモデルのシーンを開く＠授業扱い
	/// ※カットイン演出用
	/// </summary>
	/// <param name="card_id"></param>
	public void AddSceneLesson(int card_id)
	{
		// Set after AddScene, because AddScene always resets isLesson to false.
		AddScene(card_id);
		isLesson = true;
	}
	
	/// <summary>
	/// 自動抹殺トリガー
	/// </summary>
	public void AddClear()
	{
		IsSceneChanged = false;
		CardModelMain.instance.SuicideTrigger = true;
		cardId = 0;
	}
	
	/// <summary>
	/// 呼び出し、抹殺でのみ使用
	/// </summary>
	public void EndScene()
	{
		IsSceneChanged = false;
		cardId = 0;
	}
}
