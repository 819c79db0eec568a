/*
 * Turns home button presses into a scene change. Each button handler passes its target scene to
 * EndHome, which plays a sound, may stop the music, starts the end animation and marks the step
 * ScencEnd. Update then waits until HomeGameObject.IsActive is false, meaning the animation has
 * finished, before calling GameMain.CallScene. The other button instead opens an in-place menu.
 */
using UnityEngine;
using Brinotor;

[RequireComponent(typeof(HomeGameObject))]
public class HomeMain : MonoBehaviour {

    public enum HomeStep
    {
        None,
        Step1,
        ScencChange,
        ScencEnd,
    }

    private HomeGameObject homeGameObject;

    /// <summary>
    /// Awake sets Step1, and only ScencEnd triggers any action in Update.
    /// </summary>
    private HomeStep nowStep;
    private GameScene nextScene;

    void Awake()
    {
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
        Debug.Log(seiyu.Name);

        homeGameObject = GetComponent<HomeGameObject>();
        nowStep = HomeStep.Step1;
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

        KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.HomeTop);
    }

    void Update()
    {
        // Nothing advances while the home UI animation is playing, which holds the scene change
        // until the end animation completes.
        if (homeGameObject.IsActive == true)
        {
            return;
        }

        switch (nowStep)
        {
            case HomeStep.ScencEnd:
                GameMain.instance.CallScene(nextScene);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ホーム画面終了
    /// </summary>
    /// <param name="next">次の状態</param>
    public void EndHome(GameScene next)
    {
        if (homeGameObject.IsActive == true)
        {
            return;
        }

        // Requesting the same scene again is ignored, so a double press does not restart the sound
        // and animation.
        if (nextScene == next)
        {
            //２回押下されてまずい
            return;
        }
        nextScene = next;

        KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);

        // Music keeps playing for the listed scenes and stops for every other scene.
        if (nextScene == GameScene.card_general
                  || nextScene == GameScene.shop
                  || nextScene == GameScene.report
                  || nextScene == GameScene.item_list
                  || nextScene == GameScene.code_issue
                  || nextScene == GameScene.serial
                  || nextScene == GameScene.manager
                  || nextScene == GameScene.friend
                  || nextScene == GameScene.loginbonus)
        {

        }
        else
        {
            KotodamaSound.StopBGM();
        }

        // End_Bool starts the end animation. IsActive stays true while it plays, which blocks
        // further input.
        homeGameObject.uiRootAnimCtrl.SetBool("End_Bool", true);

        nowStep = HomeStep.ScencEnd;
    }

    private void OpenOtherMenu()
    {
        if (homeGameObject.IsActive == true)
        {
            return;
        }

        // Opens the menu window over home without changing scene.
        homeGameObject.otherWindowCtrl.Open();
        homeGameObject.otherObject.OpenOtherMenu();
    }

    public void StoryButtonClick()
    {
        EndHome(GameScene.story);
    }

    public void AuditionButtonClick()
    {
        EndHome(GameScene.audition);

    }

    public void LeagueButtonClick()
    {
        EndHome(GameScene.league);
    }

    public void WorkButtonClick()
    {
        EndHome(GameScene.oshigoto);
    }

    public void RoomButtonClick()
    {
        EndHome(GameScene.room);
    }

    public void CardButtonClick()
    {
        EndHome(GameScene.card_general);
    }

    public void ShopButtonClick()
    {
        EndHome(GameScene.shop);
    }

    public void GachaButtonClick()
    {
        EndHome(GameScene.gacha);
    }

    public void ReportButtonClick()
    {
        EndHome(GameScene.report);
    }

    public void FriendButtonClick()
    {
        EndHome(GameScene.friend);
    }

    public void OtherButtonClick()
    {
        OpenOtherMenu();
    }

    public void KoettaButtonClick()
    {
        EndHome(GameScene.koetta);
    }
}
