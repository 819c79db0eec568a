/*
 * Runs a first download screen through two components on one object: FirstDownloadMain steps
 * through a small state machine and FirstDownloadGameObject owns the UI and the download. The
 * static IsSecondDownLoad, read in Main's Awake, picks the start: when set, the check window opens
 * and the flow waits at Step1 until it closes; otherwise Step2 is requested at once. Step2 starts
 * a coroutine that polls a download job and then shows the end button. Clicking it moves to
 * ScencEnd and loads the home scene. While IsActive is true, both Update loops and RequestStep do
 * nothing.
 */
using System.Collections;
using UnityEngine;

public class FirstDownloadGameObject : MonoBehaviour
{
    const string END_BOOL_NAME = "End_bool";
    const int TIPS_TEXT = 50906001;
    const int FIRST_DOWNLOAD_TEXT = 50905010;
    const int UPDATE_DOWNLOAD_TEXT = 50905011;

    FirstDownloadMain fDownloadMain;
    public GameObject uiRootObject;
    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    public UIButton endBtn;
    public SceneChildControll step2Scene;
    public FirstDownloadCheckWindow fdlWindow;
    public UiLabelTextId tipsLabel;
    public ScrollBanner tipsBanner;
    public LoadingAnimation loadingAnim;
    public GameObject BgVer1;
    public GameObject BgVer2;
    /// <summary>
    /// Set by UpdateCheckWindowState(true). Update then waits for the check window to close and
    /// calls StartButtonClick once, clearing the flag so the request is not repeated every frame.
    /// </summary>
    bool fdl_flag;
    /// <summary>
    /// Job index passed to GetDlWork: 3 when the check window is used, 2 otherwise. It must be set
    /// before ChangStep2 starts the coroutine.
    /// </summary>
    int BundleDownloadNo = 2;

    public bool IsDownload { get; private set; }

    /// <summary>
    /// FirstDownloadMain treats true as "hold the current step and drop requests", so an animation
    /// that never settles blocks every transition.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive) {
                Debug.Log("uiRootAnimCtrl.IsActive " + uiRootAnimCtrl.IsActive);
                return true;
            }
            if (fdlWindow.gameObject.activeSelf && fdlWindow.IsOpen) {
                Debug.Log("fdlWindow.IsOpen " + fdlWindow.IsOpen);
                return true;
            }
            if (step2Scene.IsSceneChildActive2) {
                Debug.Log("step2Scene.IsSceneChildActive2 " + step2Scene.IsSceneChildActive2);
                return true;
            }
            return false;
        }
    }

    void Awake()
    {
        fDownloadMain = GetComponent<FirstDownloadMain>();
        // The animator controller is added at runtime, so IsActive and EndScene depend on this
        // Awake having run.
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
        EventDelegate.Add(endBtn.onClick, fDownloadMain.EndButtonClick);
        tipsLabel.SetText(TIPS_TEXT, 1);
        TutorialSystem.WindowBannerSet(tipsBanner, TIPS_TEXT);
        // Kept hidden until AssetBundleLoad finishes, so the end click cannot arrive before the
        // download ends.
        endBtn.gameObject.SetActive(false);
        if (BgVer1) {
            BgVer1.SetActive(true);
        }
        if (BgVer2) {
            BgVer2.SetActive(false);
        }
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Update()
    {
        if (fdl_flag && !fdlWindow.IsOpen) {
            fDownloadMain.StartButtonClick();
            fdl_flag = false;
        }
    }

    public void EndScene()
    {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
        Debug.Log("EndScene");
    }

    public void UpdateCheckWindowState(bool flag)
    {
        fdlWindow.gameObject.SetActive(flag);
        fdl_flag = flag;
        if (fdl_flag) {
            BundleDownloadNo = 3;
        }
        else {
            BundleDownloadNo = 2;
        }
    }

    public void ChangStep2()
    {
        Debug.Log("ChangStep2:");
        step2Scene.StartSceneChild();
        StartCoroutine(AssetBundleLoad());
    }

    public void EndStep2()
    {
        Debug.Log("EndStep2");
        step2Scene.EndSceneChild();
    }

    /// <summary>
    /// Waits one frame, turns auto-sleep off and copies the job's progress into the loading
    /// animation every frame until IsEnd. A null job skips the loop, so the cleanup and the end
    /// button follow at once. Auto-sleep is turned back on with 30f at the end.
    /// </summary>
    IEnumerator AssetBundleLoad()
    {
        yield return 0;
        IsDownload = true;
        SingletonMonoBehaviour<Controller>.instance.AutoSleepOff();
        BundleDownload.DownloadWork dl_work = SingletonMonoBehaviour<BundleDownload>.instance.GetDlWork(BundleDownloadNo);
        if (dl_work != null) {
            while (!dl_work.IsEnd) {
                loadingAnim.loadProgress = dl_work.loadProgress;
                Debug.Log("loadingAnim.loadProgress=" + dl_work.loadProgress);
                yield return 0;
            }
        }
        SingletonMonoBehaviour<BundleDownload>.instance.StonDestroy();
        SingletonMonoBehaviour<ResourceLoader>.instance.ResourceClear();
        Debug.Log("m_AbVer LoadEnd");
        IsDownload = false;
        loadingAnim.gameObject.SetActive(false);
        endBtn.gameObject.SetActive(true);
        SingletonMonoBehaviour<Controller>.instance.AutoSleepOn(30f);
    }
}

/// <summary>
/// GetComponent in Awake relies on this sibling being present.
/// </summary>
[RequireComponent(typeof(FirstDownloadGameObject))]
public class FirstDownloadMain : MonoBehaviour
{
    public  static bool IsSecondDownLoad = false;
    public enum DlStep
    {
        None = 0,
        Step1,
        Step2,
        ScencEnd,
    }

    FirstDownloadGameObject fDownLoadGameObject;
    public DlStep nowStep;
    public DlStep requestStep;
    public GameScene nextScene;

    void Awake()
    {

        Brinotor.Seiyu seiyu = Brinotor.KotodamaCommon.myStatus.GetSeiyu();
        Debug.Log(seiyu.Name);
        
        fDownLoadGameObject = GetComponent<FirstDownloadGameObject>();
        if ( IsSecondDownLoad ) {
            fDownLoadGameObject.UpdateCheckWindowState(true);
            requestStep = DlStep.Step1;
        }
        else {
            fDownLoadGameObject.UpdateCheckWindowState(false);
            requestStep = DlStep.Step2;
        }
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    void Start()
    {
    }

    /// <summary>
    /// Records the destination, starts the end animation and requests ScencEnd. The scene change
    /// itself happens later, in UpdateStep.
    /// </summary>
    void EndWork(GameScene next)
    {
        if (fDownLoadGameObject.IsActive) {
            return;
        }

        nextScene = next;
        fDownLoadGameObject.EndScene();
        RequestStep(DlStep.ScencEnd);
        KotodamaSound.StopBGM();
    }

    public void StartButtonClick()
    {
        Debug.Log("StartButtonClick");
        RequestStep(DlStep.Step2);
    }

    public void EndButtonClick()
    {
        // Clicks in any step other than Step2 are dropped.
        if (nowStep == DlStep.Step2) {
            EndWork(GameScene.home);
        }
    }

    void Update()
    {
        if (fDownLoadGameObject.IsActive) {
            return;
        }

        UpdateStep();
    }

    /// <summary>
    /// Only stores the request, which UpdateStep applies on a later frame. Leaving Step2 ends its
    /// child scene first. Example: from Step2, a ScencEnd request calls EndStep2, stores ScencEnd
    /// and plays FixOk.
    /// </summary>
    void RequestStep(DlStep change_step)
    {
        if (fDownLoadGameObject.IsActive) {
            return;
        }
        switch (nowStep) {
        case DlStep.Step1:
            break;
        case DlStep.Step2:
            fDownLoadGameObject.EndStep2();
            break;
        }

        requestStep = change_step;
        if (requestStep == DlStep.ScencEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        }
    }

    /// <summary>
    /// Applies requestStep once; afterwards nowStep equals it and later calls return early. Step1
    /// does nothing, so the flow waits there for StartButtonClick.
    /// </summary>
    public void UpdateStep()
    {
        if (requestStep == nowStep) {
            return;
        }

        nowStep = requestStep;
        switch (nowStep) {
        case DlStep.Step1:
            break;
        case DlStep.Step2:
            fDownLoadGameObject.ChangStep2();
            break;
        case DlStep.ScencEnd:
            SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
            break;
        }
    }
}
