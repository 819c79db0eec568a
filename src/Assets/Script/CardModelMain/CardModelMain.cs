/*
 * Shows a card's 3D model together with its detail panel. Awake picks the card and starts a
 * fade-out. The Start coroutine waits for the fade, loads the model, initialises CardDetail, and
 * waits for the model and the card's first playback; it then fades in and sets IsStart. Update
 * waits for the detail panel to close, fades out and destroys the object, and OnDestroy reports
 * the end to GameMain unless the application is quitting.
 */
using UnityEngine;
using System.Collections;
using Brinotor;

/// <summary>
/// カードモデル画面メインクラス
/// </summary>
public class CardModelMain : SingletonMonoBehaviour<CardModelMain>
{

    const float CAMERA_DEPTH = 19f;
    const float CAMERA_FVIEW = 23f;

    /// <summary>
    /// Static flag that is true from the end of the opening fade until closing begins.
    /// </summary>
    public static bool IsSceneDisp = false;
    /// <summary>自殺トリガー</summary>
    public bool SuicideTrigger = false;
    /// <summary>モデルビュー</summary>
    [SerializeField]
    public CardModelView cdModelView;
    /// <summary>カード詳細</summary>
    [SerializeField]
    public CardDetail cdDetail;

    /// <summary>選択カード</summary>
    Brinotor.Card SceneCard;

    /// <summary>開始フラグ</summary>
    public bool IsStart = false;
    /// <summary>フェードアウトセットフラグ</summary>
    private bool SetFadeOutFlag = false;
    /// <summary>モデルロードフラグ</summary>
    private bool ModelLoadFlag = false;

    /// <summary>フェード時間</summary>
    float fadeTime = 1f;

    //共通処理
    /// <summary>
    /// アプリケーション終了フラグ。trueの場合はOnDestroyでシーン終了処理を呼ばない。
    /// </summary>
    private static bool isQuitting = false;
    /// <summary>
    /// 初期化
    /// </summary>
    void Awake(){
        // Only the registered singleton instance continues; a duplicate destroys its whole
        // GameObject.
        if (this != instance){
            Destroy(gameObject);
            return;
        }
        Brinotor.Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
        Debug.Log(seiyu.Name);
        int cardId = SingletonMonoBehaviour<GameMain>.instance.addCard.cardId;
        // A nonzero cardId builds a new Card from the handoff card's character, id and level. A
        // cardId of zero shows the first card in the CSV list.
        if (cardId != 0){
            Brinotor.Card card = SingletonMonoBehaviour<GameMain>.instance.addCard.card;
            SceneCard = new Brinotor.Card(card.CardCharaNo, card.CardId, card.Level);
        }else{
            SceneCard = SingletonMonoBehaviour<AllCsvList>.instance.GetCardInfo2Idx(0);
        }
	//モデルデータの読み込みが完了するまでCardDetail(情報表示関係)を非活性にする
	cdDetail.gameObject.SetActive(false);
	// Lesson entries use a fixed 0.25 s fade and other entries a random 1 s fade. Both set
	// SetFadeOutFlag when done, which Start waits on, and the closing fade reuses the same
	// fadeTime.
	if (SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson)
	    {
		fadeTime = 0.25f;
		SingletonMonoBehaviour<Fadecontroller>.instance.FadeOut(Fadecontroller.FadeOutName.FadeOut0002_trg, fadeTime, () => { SetFadeOutFlag = true; });
	    }else{
	    fadeTime = 1f;
	    SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime, () => { SetFadeOutFlag = true; }, 7);
	}
    }

    void OnApplicationQuit()
    {
        isQuitting = true;
    }

    void OnDestroy(){
        // Runs even during application quit; only the GameMain end call is skipped then.
        Brinotor.KotodamaSpringManager.IsActiveSystem = true;
        if (!isQuitting)
        {
            SingletonMonoBehaviour<GameMain>.instance.addCard.EndScene();
        }
        Debug.Log("Destroy:CardModelView");
    }

    IEnumerator Start()
    {
        while (!SetFadeOutFlag)
        {
            yield return 0;
        }
        IsSceneDisp = true;

        cdModelView.SetCameraDepth(CAMERA_DEPTH, CAMERA_FVIEW);
        // CardDetail is activated and initialised while the model is still loading. ModelLoadFlag
        // is set by the LoadFinishOneAction callback.
        cdModelView.EnterCharacter(SceneCard.CardCharaNo);
        cdModelView.LoadFinishOneAction(() => { ModelLoadFlag = true; });
        cdDetail.gameObject.SetActive(true);
        cdDetail.InitCardDetail(SceneCard, VoicePlayButton);
        while (!ModelLoadFlag)
        {
            // モデルの読み込みを待つ
            yield return 0;
        }
	yield return 0;
        cdModelView.activeChara.SetCard(SceneCard);

	//カードの初回再生が終わるまで表示を遅らせる
	while (cdModelView.activeChara.IsCardPlayActive)
	    {
		yield return 0;
	    }
        yield return 0;
        // IsStart lets Update act; before it is set, close checks are skipped.
        IsStart = true;
        SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(fadeTime);
	cdDetail.StartSceneChild();
    }

    /// <summary>
    /// ボイス再生ボタンの処理。デリゲート
    /// </summary>
    void VoicePlayButton()
    {
        // Plays the card's burst motion and voice on the loaded character.
        cdModelView.activeChara.SetExMotionLimitation(SceneCard.ExMotionScriptBurst, SceneCard.VoiceBurst);
    }

    /// <summary>
    /// カードモデル画面更新
    /// </summary>
    void Update(){
        if (!IsStart) return;
        Brinotor.KotodamaSpringBone.InitializeExtraForce = true;
        // 戻るボタンが押されたらシーン遷移
        if(cdDetail.scChangeTrg && cdDetail.scState == SceneChildControll.SceneChildState.ClosePlay){
            // The closing fade uses the same style and fadeTime as the opening, and its callback
            // sets SuicideTrigger.
            KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
	    if (SingletonMonoBehaviour<GameMain>.instance.addCard.isLesson)
		{
		    SingletonMonoBehaviour<Fadecontroller>.instance.FadeOut(Fadecontroller.FadeOutName.FadeOut0002_trg, fadeTime, () => { SuicideTrigger = true; });
		}else{
		SingletonMonoBehaviour<Fadecontroller>.instance.RandFadeOut(fadeTime, () => { SuicideTrigger = true; }, 7);
	    }
	    IsSceneDisp = false;
        }
        if(SuicideTrigger){
            Debug.Log("SuicideTrigger!");
            SuicideTrigger = false;
            // The screen fades back in while the object is destroyed.
            SingletonMonoBehaviour<Fadecontroller>.instance.FadeIn(fadeTime);
            Suicide();
        }
    }


    /// <summary>
    /// 自殺マネージャ
    /// </summary>
    public void Suicide()
    {
        Suicide(0);
    }

    /// <summary>
    /// 自殺マネージャ
    /// </summary>
    public void Suicide(float t)
    {
        //ボイスモデル再生後に戻るボタンを押すと再生中、プレイヤーの揺れものが
        //ゴミとして残ってしまうためスキップ
        Brinotor.KotodamaSpringBone.InitializeExtraForce = false;

        // t is the delay in seconds before Destroy. Suicide() passes 0, which removes the object
        // at the end of the current frame.
        Destroy(gameObject, t);
    }
}
