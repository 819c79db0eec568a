/*
 * Runs the friend screen as a step machine. RequestStep ends the page currently shown and records
 * the requested step. UpdateStep is called from Update whenever FriendGameObject is not active,
 * and starts the page for that step. Start picks the first step: the page saved when the player
 * left for a manager screen, or else Top. ScencEnd loads the scene stored by EndWork instead of
 * starting a page.
 */
using UnityEngine;
using Brinotor;

/// <summary>
/// フレンド画面
/// トップ、フレンド一覧、申請待ち、申請中、検索
/// </summary>
[RequireComponent(typeof(FriendGameObject))]
public class FriendMain : MonoBehaviour {

    public enum FriendStep
    {
        None = 0,
        Top,            // トップ
        FriendList,     // フレンド一覧
        Pending,        // 申請待ち（申請されている）
        Request,        // 申請中（申請している）
        Search,         // 検索
        ScencEnd,
    }

    FriendGameObject friendGameObject;

    /// <summary>
    /// nowStep is the page shown and requestStep is the page wanted; they differ between a
    /// RequestStep call and the next UpdateStep.
    /// </summary>
    FriendStep nowStep = FriendStep.None;
    FriendStep requestStep = FriendStep.None;

    GameScene nextScene;

    void Awake()
    {
        Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();

        friendGameObject = GetComponent<FriendGameObject>();
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);

        // マネージャー画面から戻ってきた時は元のページへ
        SceneChangeManager toManager = SingletonMonoBehaviour<GameMain>.instance.toManager;
        // A step saved on leaving for a manager screen is used once and then cleared.
        if (toManager.FriendStep != FriendStep.None)
        {
            requestStep = toManager.FriendStep;
            toManager.Clear();
        }
        else
        {
            requestStep = FriendStep.Top;
        }
    }

    void Update()
    {
        // No step changes while FriendGameObject reports active, so a pending change waits until
        // it is not.
        if (friendGameObject.IsActive)
        {
            return;
        }

        UpdateStep();
    }

    public void UpdateStep()
    {
        if (requestStep == nowStep)
        {
            return;
        }

        nowStep = requestStep;

        // None has no case here, so it only sets nowStep.
        switch (nowStep)
        {
            case FriendStep.Top:
                friendGameObject.TopStepStart();
                break;
            case FriendStep.FriendList:
                friendGameObject.FriendListStepStart();
                break;
            case FriendStep.Pending:
                friendGameObject.PendingStepStart();
                break;
            case FriendStep.Request:
                friendGameObject.RequestStepStart();
                break;
            case FriendStep.Search:
                friendGameObject.SearchStepStart();
                break;
            case FriendStep.ScencEnd:
                // This case runs once, because later calls find requestStep equal to nowStep and
                // return.
                SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
                break;
        }
    }

    void RequestStep(FriendStep change_step)
    {
        // Requests made while busy, or for the step already requested, are dropped and play no
        // sound.
        if (friendGameObject.IsActive)
        {
            return;
        }

        if (requestStep == change_step)
        {
            return;
        }

        // ステップ終了処理
        switch (nowStep)
        {
            // The end call is made for nowStep, the page shown, not for a requested step that has
            // not started yet.
            case FriendStep.Top:
                friendGameObject.TopStepEnd();
                break;
            case FriendStep.FriendList:
                friendGameObject.FriendListStepEnd();
                break;
            case FriendStep.Pending:
                friendGameObject.PendingStepEnd();
                break;
            case FriendStep.Request:
                friendGameObject.RequestStepEnd();
                break;
            case FriendStep.Search:
                friendGameObject.SearchStepEnd();
                break;
        }

        requestStep = change_step;

        if (requestStep == FriendStep.ScencEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }
    }

    // 今のステップと違うか
    public bool IsDifferStep(FriendStep _step)
    {
        // Returns true when either the shown or the requested step differs, so a step that is
        // still switching counts as different.
        if (nowStep != _step || requestStep != _step)
        {
            return true;
        }
        return false;
    }

    // トップのメニューから各ページへ
    public void TopChangeStep(int _int)
    {
        // Menu indexes 0 to 3 map to FriendList, Pending, Request and Search; any other value does
        // nothing.
        switch (_int)
        {
            case 0:
                RequestStep(FriendStep.FriendList);
                break;
            case 1:
                RequestStep(FriendStep.Pending);
                break;
            case 2:
                RequestStep(FriendStep.Request);
                break;
            case 3:
                RequestStep(FriendStep.Search);
                break;
        }
    }

    // 相手のマネージャー画面へ
    public void ChangeScene(int friend_id)
    {
        KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        // nowStep is saved so that Start can return to this page.
        SingletonMonoBehaviour<GameMain>.instance.toManager.Friend2Manager(friend_id, nowStep);
    }

    void EndWork(GameScene next)
    {
        if (friendGameObject.IsActive)
        {
            return;
        }

        // The end animation flag is set before the switch to ScencEnd, whose UpdateStep then calls
        // the stored scene.
        friendGameObject.uiRootAnimCtrl.SetBool("End_bool", true);

        nextScene = next;
        RequestStep(FriendStep.ScencEnd);
    }

    public void BackButtonClick()
    {
        // Back leaves the screen from Top, and from any other page it returns to Top.
        if (nowStep == FriendStep.Top)
        {
            EndWork(GameScene.home);
        }
        else
        {
            RequestStep(FriendStep.Top);
        }
    }

    public void HomeButtonClick()
    {
        EndWork(GameScene.home);
    }
}
