/*
 * Runs the room screen as a step machine over RoomStep. Button clicks go to RequestStep, which
 * ends the current step through RoomGameObject and stores requestStep. Once
 * RoomGameObject.IsActive is false, Update calls UpdateStep, which adopts requestStep as nowStep
 * and opens it, or for ScencEnd loads nextScene. Arriving from an audition starts in costume
 * change and makes Back leave to the audition's return scene.
 */
using UnityEngine;

using Brinotor;

[RequireComponent(typeof(RoomGameObject))]
public class RoomMain : MonoBehaviour
{	
    // ReSharper disable InconsistentNaming
    public enum RoomStep
    {
		None = 0,
        Status = 1,
        Profile = 2,
        CostumeChange = 3,
        Present = 4,
        Preview = 5,
        SendHttp = 6,
        ScencEnd = 7
	};
    // ReSharper restore InconsistentNaming

    private RoomGameObject roomGameObject;
	public RoomStep nowStep;
	public RoomStep requestStep = RoomStep.Status;
    public GameScene nextScene;
	
    private bool fromAudition = false;

	/// <summary>
	/// Without the player's status the component removes itself and the room never runs. Otherwise
	/// an audition arrival replaces the first step, Status, with CostumeChange.
	/// </summary>
	void Awake()
	{
	    if (KotodamaCommon.myStatus == null)
	    {
	        Destroy(this);
	        return;
	    }
	    roomGameObject = GetComponent<RoomGameObject>();
        if (GameMain.instance.toRoom.FromAudition) {
            fromAudition = true;
            requestStep  = RoomStep.CostumeChange;
        }
	}

    void OnDestroy()
    {
        Debug.Log("Destroy");
    }

	void Start()
	{
        KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0005);
	}

    /// <summary>
    /// Ignored while RoomGameObject is busy. The audition hand-off data is cleared only when
    /// leaving for home. The end is requested before EndScene so the current step is closed first,
    /// and the scene switch itself happens in UpdateStep on a later frame.
    /// </summary>
    private void EndWork(GameScene next)
    {
        if (roomGameObject.IsActive)
        {
            return;
        }

        nextScene = next;
        if (fromAudition && nextScene == GameScene.home) {
            GameMain.instance.toRoom.Clear();
        }
        RequestStep(RoomStep.ScencEnd);
        roomGameObject.EndScene();
        KotodamaSound.StopBGM();
    }

	public void HomeButtonClick()
	{
        EndWork(GameScene.home);
	}

	/// <summary>
	/// From an audition in costume change, Back leaves to the audition's return scene; in Status it
	/// leaves for home; in any other step it returns to Status.
	/// </summary>
	public void BackButtonClick()
	{
        Debug.Log("BackButtonClick");
        if (fromAudition && nowStep == RoomStep.CostumeChange) {
            EndWork(GameMain.instance.toRoom.returnScene);
        } else if (nowStep == RoomStep.Status) {
			EndWork(GameScene.home);
		}
		else {
			RequestStep(RoomStep.Status);
		}
	}

	/// <summary>
	/// Selecting the step already shown is ignored, so it is neither ended nor restarted; the other
	/// step buttons follow the same rule.
	/// </summary>
	public void StatusButtonClick()
	{
		if (nowStep != RoomStep.Status)
		{
            RequestStep(RoomStep.Status);
		}
	}

	public void ProfileButtonClick()
	{
		if (nowStep != RoomStep.Profile)
		{
            RequestStep(RoomStep.Profile);
        }
	}

	public void CostumeChangeButtonClick()
	{
		if (nowStep != RoomStep.CostumeChange)
		{
            RequestStep(RoomStep.CostumeChange);
		}

	}

	public void PresentButtonClick()
	{
		if (nowStep != RoomStep.Present)
		{
            RequestStep(RoomStep.Present);
		}
	}

	public void PreviewButtonClick()
	{
		if (nowStep != RoomStep.Preview)
		{
            RequestStep(RoomStep.Preview);
		}
	}

	/// <summary>
	/// Step changes wait while RoomGameObject is busy, so a step requested during an animation
	/// opens only once the animation settles.
	/// </summary>
	void Update()
	{
        if (roomGameObject.IsActive)
        {
            return;
        }
        UpdateStep();
	}

	/// <summary>
	/// Requests made while busy are dropped, not queued. None, SendHttp and ScencEnd have no end
	/// handler, so leaving them ends nothing. ScencEnd plays the confirm sound and every other step
	/// plays the normal OK sound.
	/// </summary>
	void RequestStep(RoomStep change_step)
	{
        if (roomGameObject.IsActive)
        {
            return;
        }

	    switch (nowStep)
	    {
            case RoomStep.Status:
	            roomGameObject.EndStep1();
	            break;
            case RoomStep.Profile:
                roomGameObject.EndStep2();
                break;
            case RoomStep.CostumeChange:
                roomGameObject.EndStep3();
                break;
            case RoomStep.Present:
                roomGameObject.EndStep4();
                break;
            case RoomStep.Preview:
                roomGameObject.EndStep5();
                break;
	    }
		requestStep = change_step;

        if (requestStep == RoomStep.ScencEnd)
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
        }
        else
        {
            KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
        }

	}

	/// <summary>
	/// Runs once per change; while requestStep equals nowStep nothing happens. Status, costume
	/// change and preview also open their tutorial step, and ScencEnd hands over to the nextScene
	/// set in EndWork.
	/// </summary>
	public void UpdateStep()
	{
		if (requestStep == nowStep)
			return;
		nowStep = requestStep;
		switch (nowStep)
		{
			case RoomStep.Status:
				roomGameObject.ChangStep1();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomTop, null);
				break;
		    case RoomStep.Profile:
		        roomGameObject.ChangStep2();
		        break;
		    case RoomStep.CostumeChange:
                roomGameObject.ChangStep3();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomDressCategory, null);
		        break;
		    case RoomStep.Present:
		        roomGameObject.ChangStep4();
		        break;
		    case RoomStep.Preview:
		        roomGameObject.ChangStep5();
                KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomPreview, null);
		        break;
		    case RoomStep.ScencEnd:
                GameMain.instance.CallScene(nextScene);
		        break;
		}
	}
}
