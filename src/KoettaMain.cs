/*
 * Coordinates the chat screen's steps (group list, chat room and return home) over the progress,
 * room UI and view components required on the same object. Button handlers call RequestStep, which
 * ends the current step and records the target. Update applies the target through UpdateStep on a
 * later frame, and both are skipped while the view reports busy. Awake resolves and initialises
 * the components, and destroys only this component when no player status exists.
 */
using UnityEngine;
using Brinotor;

[RequireComponent(typeof(KoettaProgress))]
[RequireComponent(typeof(KoettaUiStep2))]
[RequireComponent(typeof(KoettaGameObject))]
public class KoettaMain : MonoBehaviour {

    public enum KoettaStep
    {
        None,
        Top,
        TalkList,
        SceneChangeHome,
    }

    public KoettaStep nowStep = KoettaStep.None;
    public KoettaStep requestStep = KoettaStep.None;

    [HideInInspector]
    public KoettaGameObject kGameObj
    {
        private set;
        get;
    }

    [HideInInspector]
    public KoettaProgress kProgress
    {
        private set;
        get;
    }

    [HideInInspector]
    public KoettaUiStep2 kUiStep2
    {
        private set;
        get;
    }


    /// <summary>
    /// Initialises the view, then progress, then the room UI, passing this coordinator to the view
    /// and the room UI.
    /// </summary>
    private void Awake()
    {
        if (KotodamaCommon.myStatus == null)
        {
            Destroy(this);
            return;
        }

        kGameObj = GetComponent<KoettaGameObject>();
        kProgress = GetComponent<KoettaProgress>();
        kUiStep2 = GetComponent<KoettaUiStep2>();

        kGameObj.Init(this);
        kProgress.Init();
        kUiStep2.Init(this);
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Starts the music and requests the list. A pending group from a scene change replaces that
    /// request before the first Update, so the room opens directly. nowStep is still None at that
    /// point, so no step is ended.
    /// </summary>
    private void Start()
    {
        this.requestStep = KoettaStep.Top;
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0004);//koettaBGM
        this.selectGroup = KoettaProgress.GetSceneChange2Group();
        if (this.selectGroup != null)
        {
            RequestStep(KoettaStep.TalkList);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (kGameObj.IsActive)
        {
            return;
        }

        this.UpdateStep();
    }

    /// <summary>
    /// Back leaves the scene from the list and returns to the list from a room; other steps ignore
    /// it.
    /// </summary>
    public void BackClick()
    {
        switch (this.nowStep)
        {
            case KoettaStep.Top:
                this.RequestStep(KoettaStep.SceneChangeHome);
                break;
            case KoettaStep.TalkList:
                this.RequestStep(KoettaStep.Top);
                break;
            default:
                break;
        }
    }

    public void EndClick()
    {
        this.RequestStep(KoettaStep.SceneChangeHome);
    }

    public void HelpClick()
    {
        Debug.Log ("HelpClick");
        kGameObj.webViewer.OpenWindow(m_BrowserUrl.Id.KoettaHelp);
    }

    private u_KoettaGroup selectGroup =null;

    /// <summary>
    /// Returns false, leaving the click unhandled, while the view is busy or outside the list step.
    /// Otherwise it stores the tapped item's group and requests the room.
    /// </summary>
    public bool Step1SelectDelegate(GameObject obj)
    {
        if (kGameObj.IsActive)
        {
            return false;
        }

        if (this.nowStep != KoettaStep.Top) { return false; }

        selectGroup = obj.GetComponent<KoettaTopComponent>().ukGroup;
        RequestStep(KoettaStep.TalkList);
        return true;
    }


    /// <summary>
    /// Ignored entirely while the view is busy. The current step is closed first (list items out,
    /// or the room's read update sent), then the target is stored for UpdateStep. Leaving for home
    /// also stops the music and sets the end flag. With se_flag true, home plays FixOk and every
    /// other target plays Ok.
    /// </summary>
    private void RequestStep(KoettaStep change_step,bool se_flag=true)
    {
        if (kGameObj.IsActive)
        {
            return;
        }

        switch (this.nowStep)
        {
            case KoettaStep.Top:
                kGameObj.EndStep1();
                break;
            case KoettaStep.TalkList:
                kGameObj.EndStep2();
                break;
            case KoettaStep.SceneChangeHome:
                break;
            default:
                break;
        }

        this.requestStep = change_step;

        switch (this.requestStep)
        {
            case KoettaStep.SceneChangeHome:
                KotodamaSound.StopBGM();
                kGameObj.EndScene();
                break;
            default:
                break;
        }
        if (!se_flag)
        {
            return;
        }

        if (this.requestStep == KoettaStep.SceneChangeHome)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
            return;
        }
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
    }

    /// <summary>
    /// Applies a stored request once. nowStep is updated before the switch, so a step's setup runs
    /// only on the frame its request differs.
    /// </summary>
    public void UpdateStep()
    {
        if (this.requestStep == this.nowStep)
        {
            return;
        }
        this.nowStep = this.requestStep;

        switch (this.nowStep)
        {
            case KoettaStep.Top:
                this.kGameObj.ChangeStep1();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.KoettaTop);
                break;
            case KoettaStep.TalkList:
                this.kGameObj.ChangeStep2(selectGroup);
                break;
            case KoettaStep.SceneChangeHome:
                SingletonMonoBehaviour<GameMain>.instance.CallScene(GameScene.home);
                break;
            default:
                break;
        }
    }
}
