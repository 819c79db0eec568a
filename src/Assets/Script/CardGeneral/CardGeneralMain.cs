/*
 * Runs the card screen as a step machine. Button handlers and menu selections call RequestStep,
 * which closes the current step's UI and stores the wanted step in requestStep. Update later
 * applies that step through UpdateStep, once cgGameObject is not busy. A step changes only when
 * nowStep and requestStep differ. Leaving goes through EndWork, which records nextScene and
 * requests ScencEnd; handling ScencEnd loads that scene, and when the screen was entered from
 * league setup it first swaps the deck indices back.
 */
using UnityEngine;
using System.Linq;
using Brinotor;
/// <summary>
/// カード画面で使用するシーンのメインクラス
/// </summary>
[RequireComponent(typeof(CardGeneralGameObject))]
[RequireComponent(typeof(CardGeneralProgress))]
public class CardGeneralMain : MonoBehaviour
{
    /// <summary>
    /// ゲームの進行
    /// </summary>
    public enum CardGeneralStep
    {
        /// <summary>
        /// None is the default value of nowStep. Because requestStep starts at Top, the first
        /// UpdateStep always opens a step.
        /// </summary>
        None,
        Top,		    // トップ
		DeckList,		// デッキ詳細
		CardList,		// カードリスト
		DeckMake,		// デッキ編集
        CardSell,       // カード売却
        CardConvert,    // カードエナジー分解
        CardLevelUp,    // レベルアップ
        SendHttp,       // GeneralSceneStep.DeckSetの時だけ出番あり
        ScencEnd,
    }

    #region// シーン用の固有変数
    /// <summary>ゲームオブジェクトのコンポーネント</summary>
    private CardGeneralGameObject cgGameObject;

    /// <summary>ゲームの進行ステップ</summary>
    public CardGeneralStep nowStep;

    /// <summary>ゲームの進行ステップリクエスト</summary>
    public CardGeneralStep requestStep = CardGeneralStep.Top;

    public GameScene nextScene;

    /// <summary>
    /// Deck index handed to the deck list. It is captured in Awake after any switch to the
    /// league-ready deck.
    /// </summary>
    private int step2EditDeckIdx;

    private bool fromAudition = false;

    private bool fromLeagueSetting = false;

    /// <summary>
    /// Current deck index saved in Awake and restored when the scene ends.
    /// </summary>
    private int leagueSetting_old_nowdeckIdx;
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake ()
    {
        // Without the player status, the component removes itself and skips all setup.
        if (KotodamaCommon.myStatus == null){
            Destroy(this);
            return;
        }
        // An audition entry with no enemy and league as the return scene counts as league deck
        // setup. In that case the league-ready deck becomes the current deck while this screen is
        // open.
        if (SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition && 
	    SingletonMonoBehaviour<GameMain>.instance.toCard.EnemyId == 0 &&
	    SingletonMonoBehaviour<GameMain>.instance.toCard.returnScene == GameScene.league){

	    fromLeagueSetting = true;
	    leagueSetting_old_nowdeckIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
	    KotodamaCommon.myCardDeck.ChangeDeckIdx(KotodamaCommon.myCardDeck.LeagueReadyDeckIdx);
	}
	
        step2EditDeckIdx = KotodamaCommon.myCardDeck.NowDeckIdx;
        cgGameObject = GetComponent<CardGeneralGameObject>();
    }

    void OnDestroy(){
        Debug.Log("Destroy");
    }

    void Start ()
    {
	// Start runs before the first Update, so this request replaces Top and an audition entry opens
	// straight on the deck list.
	if (SingletonMonoBehaviour<GameMain>.instance.toCard.FromAudition)
	    {
		fromAudition = true;
		requestStep = CardGeneralStep.DeckList;
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
		Debug.Log("Start");
	    }
	KotodamaSound.PlayVoice(KotodamaSound.VoiceList.Scene020);
    }

    private void EndWork(GameScene next){
	// While cgGameObject reports active, exit requests are ignored.
	if (cgGameObject.IsActive){
	    return;
	}
	nextScene = next;
	// After an audition entry, going home clears the handoff data in toCard. Any other target
	// stops the BGM started in Start.
	if(fromAudition){
	    if(nextScene == GameScene.home){
		SingletonMonoBehaviour<GameMain>.instance.toCard.Clear();
	    }else{
		KotodamaSound.StopBGM();
	    }
	}
	// The end step is requested before EndScene; RequestStep itself does nothing while IsActive is
	// true.
	RequestStep(CardGeneralStep.ScencEnd, true);
	cgGameObject.EndScene();
    }

    public void HomeButtonClick()
    {
        // In the deck screens, an invalid user deck opens a confirmation window instead of
        // leaving, and DeckCancelEndAction handles the answer.
        if(nowStep == CardGeneralStep.DeckList || 
           nowStep == CardGeneralStep.DeckMake)
        {
            if(!KotodamaCommon.myCardDeck.UserDeckCheck())
            {
                cgGameObject.systemWindow.SystemWindowOpen(58002020, DeckCancelEndAction);
                return;
            }
        }
        EndWork(GameScene.home);
    }

    /// <summary>
    /// 戻るボタンイベント
    /// </summary>
    public void BackButtonClick()
    {
        if(nowStep == CardGeneralStep.DeckList)
        {
            if(!cgGameObject.Step2BackCheck())
            {
                return;
            }
        }
        BackButtonAction();
    }

    /// <summary>
    /// デッキのユーザを変更して保存
    /// </summary>
    /// <param name="prm"></param>
    void DeckCancelEndAction(int prm)
    {
        // A window result of 0 keeps the scene open. Any other value calls UserSet and then leaves
        // for home.
        if (prm == 0) return;
        KotodamaCommon.myCardDeck.UserSet();
        EndWork(GameScene.home);
    }

    /// <summary>
    /// デッキのユーザを変更して保存
    /// </summary>
    /// <param name="prm"></param>
    void DeckCancelAction(int prm)
    {
        if (prm == 0) return;
        KotodamaCommon.myCardDeck.UserSet();
        BackButtonAction();
    }

    /// <summary>
    /// 汎用戻るボタンアクション
    /// </summary>
    void BackButtonAction()
    {
	// After an audition entry the deck list is the first screen, so back returns to
	// toCard.returnScene. Otherwise, Top goes home, DeckMake goes to DeckList, and every other
	// step goes to Top.
	if(fromAudition && nowStep == CardGeneralStep.DeckList){
	    EndWork(SingletonMonoBehaviour<GameMain>.instance.toCard.returnScene);
	}
	else if(nowStep == CardGeneralStep.Top)
	    {
		EndWork(GameScene.home);
	    }
        else if (nowStep == CardGeneralStep.DeckMake)
        {
            RequestStep(CardGeneralStep.DeckList);
        }else
        {
            RequestStep(CardGeneralStep.Top);
        }
    }

    /// <summary>
    /// シーン１のデリゲート
    /// </summary>
    /// <param name="sel_no">GameObject</param>
    /// <returns></returns>
    public void Step1SelectDelegate(int sel_no)
    {
        //シーン遷移
        Debug.Log("Step1SelectDelegate="+sel_no);
        // sel_no 0 to 4 maps to the five sub-screens; any other value is ignored.
        switch (sel_no)
        {
	case 0:
	    RequestStep(CardGeneralStep.DeckList);
	    break;
	case 1:
	    RequestStep(CardGeneralStep.CardList);
	    break;
        case 2:
            RequestStep(CardGeneralStep.CardSell);
            break;
        case 3:
            RequestStep(CardGeneralStep.CardConvert);
            break;
        case 4:
            RequestStep(CardGeneralStep.CardLevelUp);
            break;
        }

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // No step change is applied while the screen objects are busy; the request stays waiting
        // in requestStep.
        if(cgGameObject.IsActive){
            return;
        }
        UpdateStep();
    }

    /// <summary>
    /// シーンリクエスト関数
    /// </summary>
    /// <param name="change_step">リクエストパラメータ</param>
    void RequestStep(CardGeneralStep change_step,bool se_flag = true)
    {
        if(cgGameObject.IsActive){
            return;
        }
        // Closes the UI of the step being left before the new one is stored; None and ScencEnd
        // close nothing. CardSell, CardConvert and CardLevelUp share one screen, so they share
        // EndStep4.
        switch (nowStep)
        {
            case CardGeneralStep.Top:
                cgGameObject.EndStep1();
                break;
            case CardGeneralStep.DeckList:
                cgGameObject.EndStep2();
                break;
            case CardGeneralStep.CardList:
                cgGameObject.EndStep3();
                break;
            case CardGeneralStep.CardSell:
            case CardGeneralStep.CardConvert:
            case CardGeneralStep.CardLevelUp:
                cgGameObject.EndStep4();
                break;
            case CardGeneralStep.DeckMake:
                cgGameObject.EndStep5();
                break;
        }
        requestStep = change_step;
        if(se_flag){
            // Ending the scene plays the confirm sound and any other move plays the select sound.
            // Passing se_flag false silences both.
            if(requestStep == CardGeneralStep.ScencEnd){
                KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
            }else{
                KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
            }
        }
    }

    /// <summary>
    /// シーンステップ更新
    /// </summary>
    public void UpdateStep()
    {
        if (requestStep == nowStep) return;
        System.GC.Collect();
        nowStep = requestStep;
        switch (nowStep)
        {
            case CardGeneralStep.Top:
                cgGameObject.ChangStep1();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardTop);
                break;
            case CardGeneralStep.DeckList:
                cgGameObject.ChangStep2(step2EditDeckIdx);
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardDeck2);
                break;
            case CardGeneralStep.CardList:
                cgGameObject.ChangStep3();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardList);
                break;
            case CardGeneralStep.CardSell:
                // The three card operations open the same screen, told apart by the number: 2 for
                // sell, 3 for convert and 4 for level up. These match their sel_no values in
                // Step1SelectDelegate.
                cgGameObject.ChangStep4(2);
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardMoney);
                break;
            case CardGeneralStep.CardConvert:
                cgGameObject.ChangStep4(3);
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardCrystal);
                break;
            case CardGeneralStep.CardLevelUp:
                cgGameObject.ChangStep4(4);
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.CardLevelUp);
                break;
            case CardGeneralStep.ScencEnd:
		// The deck current at exit is stored as the league-ready deck, and the index saved in
		// Awake is restored and its lock list checked. Example: enter with current deck 0 and
		// league deck 2; if NowDeckIdx is 3 at exit, the league deck becomes 3 and the current
		// deck returns to 0.
		if(fromLeagueSetting){
		    KotodamaCommon.myCardDeck.ChangeLeagueReadyDeckIdx(KotodamaCommon.myCardDeck.NowDeckIdx);
		    KotodamaCommon.myCardDeck.ChangeDeckIdx(leagueSetting_old_nowdeckIdx);
		    KotodamaCommon.myCardDeck.CheckAndSaveDeckLockList(leagueSetting_old_nowdeckIdx);
		}
		SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                break;
            default:
        	break;
        }
    }
}
