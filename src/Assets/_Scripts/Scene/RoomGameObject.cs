/*
 * Drives the room screen's visuals for RoomMain. It wires the on-screen buttons to RoomMain's
 * handlers, and for each of five steps offers a ChangStepN/EndStepN pair that sets the root
 * animator's step and help-bar parameters, the scrolling text, the child scene and the character
 * camera. RoomMain calls EndStepN for the step being left before ChangStepN for the next, and
 * reads IsActive to hold input while anything is busy. RequestCamera is shared between the step
 * methods and the character load in SetCharactor, so a step opened before the model finishes
 * loading still gets its camera. Update switches every collected camera off while the card detail
 * scene is shown.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Brinotor;
using Ionic.Zlib;

public class RoomGameObject : MonoBehaviour
{

    /// <summary>
    /// Parameter names on the AnimatorPlayController added to uiRootObject; the step integer takes
    /// 1 to 5, matching ChangStep1 to ChangStep5.
    /// </summary>
    private const string STEP_INT_NAME = "Step_int";
    private const string END_BOOL_NAME = "End_bool";
    private const string HELP_BAR_BOOL_NAME = "HelpBar_bool";
    /// <summary>
    /// Base for room text IDs; RoomTextId adds the per-step offset, so 2001 gives 50572001.
    /// </summary>
    private const int BASE_TEXT_ID = 50570000;

    /// <summary>
    /// Camera selectors passed to cdModelView.CameraMotion. The Room_int value picks the view for
    /// each step, with Status and Profile both using 1, and Room_trg is fired when the character is
    /// placed and when leaving preview.
    /// </summary>
    private const string CAMERA_ROOM_TRG = "Room_trg";
    private const string CAMERA_ROOM_INT = "Room_int";
    private const int CAMERA_ROOM_STATUS = 1;
    private const int CAMERA_ROOM_COSTUME = 2;
    private const int CAMERA_ROOM_PRESENT = 3;

    private RoomMain roomMain;

    public GameObject uiRootObject;

    [HideInInspector]
    public AnimatorPlayController uiRootAnimCtrl;
    
    // ReSharper disable InconsistentNaming
    public UIButton homeButton;
    public UIButton backButton;
    public UIButton statusBtn;
    public UIButton profileBtn;
    public UIButton costumeChangeBtn;
    public UIButton presentBtn;
    public UIButton previewBtn;
    public CardModelView cdModelView;
    public KotodamaBG kotodamaBG;
    public RoomStatus uiStatusScene;
    public RoomProfile uiProfileScene;
    public RoomCostumeChange uiCostumeChangeScene;
    public RoomPresent uiPresentScene;
    public RoomPreview uiPreviewScene;
    public UiLabelScroll scrollLabel;
    public SystemWindowController systemWindow;
    // ReSharper restore InconsistentNaming
    private int RequestCamera = CAMERA_ROOM_STATUS;

    /// <summary>
    /// Last seen value of CardModelMain.IsSceneDisp; Update compares against it so the cameras are
    /// toggled only on a change.
    /// </summary>
    public bool isCardDetail = false;

    /// <summary>
    /// Every Camera and UICamera under uiRootObject, gathered in Awake and switched off together
    /// while the card detail scene is displayed.
    /// </summary>
    public List<Camera> cameraList = new List<Camera>();
    public List<UICamera> uiCameraList = new List<UICamera>();

    /// <summary>
    /// ルーム共通文言ID
    /// </summary>
    /// <param name="ex_id"></param>
    /// <returns></returns>
    private int RoomTextId( int ex_id) { return BASE_TEXT_ID + ex_id; }

    /// <summary>
    /// True while the root animator or any child scene reports activity; RoomMain drops button
    /// requests and postpones step changes while this holds.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (uiRootAnimCtrl.IsActive) return true;
            if (uiStatusScene.IsSceneChildActive2) return true;
            if (uiProfileScene.IsSceneChildActive2) return true;
            if (uiCostumeChangeScene.IsSceneChildActive2) return true;
            if (uiPresentScene.IsSceneChildActive2) return true;
            if (uiPreviewScene.IsSceneChildActive2) return true;
            if (uiStatusScene.IsSceneChildActive2) return true;
            return false;
        }
    }
    
    /// <summary>
    /// Needs RoomMain on the same GameObject, since every button and the costume, present and
    /// preview end actions call into it. Those three end actions go through BackButtonClick, which
    /// returns to Status, or leaves the room when the player arrived from an audition and is in
    /// costume change.
    /// </summary>
    private void Awake() {

        roomMain = GetComponent<RoomMain>();

        // Added here rather than assigned in the inspector, so IsActive and the step methods can
        // only be used after Awake.
        uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();

        homeButton.onClick.Add(new EventDelegate(roomMain.HomeButtonClick));
        backButton.onClick.Add(new EventDelegate(roomMain.BackButtonClick));
        statusBtn.onClick.Add(new EventDelegate(roomMain.StatusButtonClick));
        profileBtn.onClick.Add(new EventDelegate(roomMain.ProfileButtonClick));
        costumeChangeBtn.onClick.Add(new EventDelegate(roomMain.CostumeChangeButtonClick));
        presentBtn.onClick.Add(new EventDelegate(roomMain.PresentButtonClick));
        previewBtn.onClick.Add(new EventDelegate(roomMain.PreviewButtonClick));

        // Starts loading the background and character now; the camera view applied when the load
        // finishes is read from RequestCamera at that time.
        SetCharactor();

        uiCostumeChangeScene.endSceneAction = roomMain.BackButtonClick;
        uiPresentScene.endBtnAction         = roomMain.BackButtonClick;
        uiPreviewScene.endBtnAction         = roomMain.BackButtonClick;

        // The true argument includes inactive children, so cameras under panels hidden at startup
        // are still collected.
        foreach (var camera in uiRootObject.transform.GetComponentsInChildren<Camera>(true).ToList()) {
            cameraList.Add(camera);
        }

        foreach (var camera in uiRootObject.transform.GetComponentsInChildren<UICamera>(true).ToList()) {
            uiCameraList.Add(camera);
        }
    }

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

    private void Update()
    {
        // Acts only on a change. With both values false at start nothing is touched; when the card
        // detail scene opens every collected camera is disabled, and they are re-enabled when it
        // closes.
        if (isCardDetail == CardModelMain.IsSceneDisp) {
            return;
        }
        isCardDetail = CardModelMain.IsSceneDisp;

        foreach (var camera in cameraList) {
            camera.enabled = !isCardDetail;
        }
        foreach (var camera in uiCameraList) {
            camera.enabled = !isCardDetail;
        }
    }

    /// <summary>
    /// Sets the End flag on the root animator; RoomMain then waits for IsActive to clear before
    /// calling the next scene.
    /// </summary>
    public void EndScene()
    {
        uiRootAnimCtrl.SetBool(END_BOOL_NAME, true);
        Debug.Log("EndScene");
    }

    /// <summary>
    /// The step's own button is disabled so it cannot be requested again until EndStep1 re-enables
    /// it. RequestCamera is recorded before moving the camera so that a later character load uses
    /// the same view.
    /// </summary>
    public void ChangStep1()
    {
        Debug.Log("ChangStep1");
        uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 1);
        uiRootAnimCtrl.SetBool(HELP_BAR_BOOL_NAME, true);
        scrollLabel.SetText(RoomTextId(2001));
        uiStatusScene.StartSceneChild();
        uiStatusScene.UpdateSceneDisp();
        uiStatusScene.BaseParamDisp();
        RequestCamera = CAMERA_ROOM_STATUS;
        cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_STATUS);
        statusBtn.isEnabled = false;
    }

    /// <summary>
    /// Each EndStepN undoes its ChangStepN by re-enabling that step's button and ending its child
    /// scene; RoomMain calls it for the step being left before starting the next one.
    /// </summary>
    public void EndStep1()
    {
        statusBtn.isEnabled = true;
        uiStatusScene.EndSceneChild();
        Debug.Log("EndStep1");
    }

    public void ChangStep2()
    {

        Debug.Log("ChangStep2");
        uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 2);
        uiRootAnimCtrl.SetBool(HELP_BAR_BOOL_NAME, true);
        scrollLabel.SetText(RoomTextId(1001));
        uiProfileScene.StartSceneChild();
        RequestCamera = CAMERA_ROOM_STATUS;
        cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_STATUS);
        profileBtn.isEnabled = false;
    }

    public void EndStep2()
    {
        profileBtn.isEnabled = true;
        uiProfileScene.EndSceneChild();
        Debug.Log("EndStep2");
    }

    /// <summary>
    /// The costume and present steps hide the help bar and use their own camera values; the present
    /// step leaves the scrolling text as it was.
    /// </summary>
    public void ChangStep3()
    {

        Debug.Log("ChangStep3");
        uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 3);
        uiRootAnimCtrl.SetBool(HELP_BAR_BOOL_NAME, false);
        scrollLabel.SetText(RoomTextId(4001));
        uiCostumeChangeScene.StartSceneChild();
        RequestCamera = CAMERA_ROOM_COSTUME;
        cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_COSTUME);
        costumeChangeBtn.isEnabled = false;
    }

    public void EndStep3()
    {
        costumeChangeBtn.isEnabled = true;
        uiCostumeChangeScene.EndSceneChild();
        Debug.Log("EndStep3");
    }

    public void ChangStep4()
    {

        Debug.Log("ChangStep4");
        uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 4);
        uiRootAnimCtrl.SetBool(HELP_BAR_BOOL_NAME, false);
        uiPresentScene.StartSceneChild();
        RequestCamera = CAMERA_ROOM_PRESENT;
        cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_PRESENT);
        presentBtn.isEnabled = false;
    }

    public void EndStep4()
    {
        presentBtn.isEnabled = true;
        uiPresentScene.EndSceneChild();
        Debug.Log("EndStep4");
    }

    /// <summary>
    /// Preview runs behind a background fade. The character's motion is ended before fading out,
    /// the preview UI and trace camera are set while hidden, and camera touch control and the
    /// default motion return only once fade-in finishes. The button is disabled at once rather than
    /// in the callback, so it cannot be pressed again during the fade.
    /// </summary>
    public void ChangStep5()
    {
        cdModelView.MotionEndBool(true);
        cdModelView.ExMotionStop();
        kotodamaBG.FadeOut(() => {
            Debug.Log("ChangStep5");
            uiRootAnimCtrl.SetInteger(STEP_INT_NAME, 5);
            uiRootAnimCtrl.SetBool(HELP_BAR_BOOL_NAME, false);
            scrollLabel.SetText(RoomTextId(2002));
            uiPreviewScene.StartSceneChild();
            cdModelView.CameraTraceMode();
            kotodamaBG.FadeIn(() => {
                Debug.Log("kotodamaBG.FadeIn");
                uiPreviewScene.CameraControllOnOffAction(!CameraController.TouchControllOff);
                cdModelView.MotionEndBool(false);
                cdModelView.DefaultMotion();
            });
        });
        previewBtn.isEnabled = false;
    }

    /// <summary>
    /// The preview child is ended immediately. The camera goes back to normal mode and the status
    /// view behind a fade-out, and then the background fades in again.
    /// </summary>
    public void EndStep5()
    {
        previewBtn.isEnabled = true;
        Debug.Log("EndStep5");
        uiPreviewScene.EndSceneChild();
        kotodamaBG.FadeOut(() => {
            cdModelView.CameraNormalMode();
            cdModelView.TouchReactionModeOff();
            cdModelView.CameraMotion(CAMERA_ROOM_TRG);
            cdModelView.CameraMotion(CAMERA_ROOM_INT, CAMERA_ROOM_STATUS);
            kotodamaBG.FadeIn();
        });
    }

    private void TouchReaction(int touch_pos)
    {
        Debug.Log("touch!" + touch_pos);
    }

    /// <summary>
    /// The character number is read before the background setup, so the callback uses the value
    /// current when loading began. In the callback the background is hidden without waiting, the
    /// character is entered and the camera placed on RequestCamera. Only after the model finishes
    /// loading is the room background's reaction applied, when a background is set, and the
    /// background faded back in.
    /// </summary>
    private void SetCharactor()
    {
        int seiyu_no = KotodamaCommon.NowCharaNo;
        Debug.Log("seiyu_no="+seiyu_no);
        kotodamaBG.PlaceBGSetting(GameSceneStep.RoomTop, () =>
        {
            kotodamaBG.FadeOutNoWait();
            cdModelView.EnterCharacter(seiyu_no);
            cdModelView.CameraMotion(CAMERA_ROOM_TRG, true);
            cdModelView.CameraMotion(CAMERA_ROOM_INT, RequestCamera);

            cdModelView.LoadFinishOneAction(() =>
            {
                if (kotodamaBG.Now_mRoomBg != null)
                {
                    cdModelView.ReactionSet (kotodamaBG.Now_mRoomBg.reactionId);
                }
                kotodamaBG.FadeIn();
            });
        });
    }
}
