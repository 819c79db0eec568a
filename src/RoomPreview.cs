/*
 * Drives the room preview screen: background selection, screenshot capture, three body sliders and
 * the camera/touch mode toggles for the displayed character model. Awake wires the buttons,
 * sliders and toggles. Start builds one scroll item per background, and Update fills their icons
 * once the base scene state leaves None. prevMode is shared by the background window and the idle
 * check: opening the window needs None, and while it is Bg the idle timer is frozen. Capture runs
 * as a coroutine that hides UI, waits for the animator to reach the Close tag, captures, then
 * restores what it hid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

public class RoomPreview : SceneChildControll {
	/// <summary>
	/// None is the idle state, Bg means the background list window is open, and Visible is entered
	/// after VisibleTime seconds without a touch.
	/// </summary>
	private enum PreviewMode {
		None,
		Bg,
		Visible,
	};
	/// <summary>
	/// Sentinel for NowSelectBgIdx meaning no background icon is marked yet, so SetBusyIcon skips
	/// clearing a previous one.
	/// </summary>
	private const int FIRST_SELECT_IDX = -1;
	private const string TAG_CLOSE = "Close";

	public UIButton BgOpenBtn;
	public UIButton BgCloseBtn;
	public UIButton CaptureBtn;

	public ScrollViewItemControll BgScrollView;

	public KotodamaBG kotodamaBG;

	public GameObject ReactionText;

	public UIButtonOnOff CameraControllOnOff;
	public UIButtonOnOff TargetStopOnOff;

	/// <summary>
	/// Seconds without a touch before the Visible state is set; with the default 5 at 60 frames a
	/// second, about 300 untouched frames.
	/// </summary>
	public float VisibleTime = 5f;

	public CardModelView cdModelView;
	

	
	private int CaptureSize = 1;
	
	private PreviewMode prevMode;
	private string TOUCH_BOOL = "Touch_Mode_bool";
	
	private string WINDOW_BOOL = "Window_bool";
	private string VISIBLE_BOOL = "Visible_bool";
	private string UIVISIBLE_BOOL = "UIVisible_bool";
	
	private float visibleCount;
	
	private bool setIcon;
	
	private System.Collections.Generic.List<RoomComponentIcon> iconList = new System.Collections.Generic.List<RoomComponentIcon>();
	
	private int NowSelectBgIdx = FIRST_SELECT_IDX;
	
	public System.Collections.Generic.List<SliderLabel> SliderLabel = new System.Collections.Generic.List<SliderLabel>();
	
	/// <summary>
	/// Built on each read from the current local time to the second.
	/// </summary>
	private string CaptureFileName
	{
		get { return "koesta" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png"; }
	}
	
	/// <summary>
	/// Read through kotodamaBG on every access; the scroll items, iconList and NowSelectBgIdx all
	/// index into it by position.
	/// </summary>
	private System.Collections.Generic.List<m_Bg> myBgList
	{
		get { return kotodamaBG.GetRoomPreviewBgList(); }
	}

	/// <summary>
	/// Scale slider; while the model is loading the value is dropped rather than stored, which
	/// holds for all three sliders.
	/// </summary>
	private void Slider1( float value )
	{
		if (cdModelView.IsLoading)
		{
			return;
		}
		
		ScaleSlider ss = cdModelView.activeCharaObj.GetComponent<ScaleSlider>();
		if (ss != null)
		{
			cdModelView.pressedHitEx = true;
			// The range is rewritten on every call: 0.7 to 1.25 on x and z, 0.65 to 1.3 on y.
			ss.minScale = new Vector3 (0.7f, 0.65f, 0.7f);
			ss.maxScale = new Vector3 (1.25f, 1.3f, 1.25f);
			ss.sizeSlider = value;
		}
	}
	
	private void Slider2( float value )
	{
		if (cdModelView.IsLoading)
		{
			return;
		}
		
		ScaleSlider ss = cdModelView.activeCharaObj.GetComponent<ScaleSlider>();
		// ブレンドシェイプに太さを与える
		if (ss != null)
		{
			ss.SetFatSlider(value);
		}
	}
	
	/// <summary>
	/// -999 marks that the bust's starting delay_max has not been read yet.
	/// </summary>
	private int delay_base = -999;
	private void Slider3( float value )
	{
		if (cdModelView.IsLoading)
		{
			return;
		}
		
		if(cdModelView.activeChara)
		{
			GameObject bust = cdModelView.activeChara.GetModelBornObject(KotodamaModel.ModelBornList.Bust);
			if(bust)
			{
				ScaleSlider ss = bust.GetComponent<ScaleSlider>();
				if(ss)
				{
					ss.sizeSlider = value;
					
					LateUpdateTrans lut = bust.GetComponent<LateUpdateTrans>();
					lut.IsActive = true;
					lut.delay = true;
					// Captured only on the first call, so later calls add to the starting delay
					// instead of to an already raised one.
					if(delay_base == -999)
					{
						delay_base = lut.delay_max;
					}
					
					// The offset is value doubled and truncated: with a base of 10, value 0.5
					// gives 11 and value 1.4 gives 12, since 2.8 truncates to 2.
					lut.delay_max = delay_base + (int)(value * 2f);
				}
			}
		}
	}
		
	
	void Awake()
    {
        InitSceneChildControll();

        EventDelegate.Add(BgOpenBtn.onClick, BgOpenDelegate );
		EventDelegate.Add(BgCloseBtn.onClick, BgCloseDelegate );
        EventDelegate.Add(CaptureBtn.onClick, CaptureDelegate );
		
		// Each handler is bound only if the list is long enough, so a list with fewer than three
		// labels leaves the later handlers unbound.
		if (SliderLabel.Count > 0)
		{
			SliderLabel[0].SetSliderUpdateAction(Slider1);
		}
		if (SliderLabel.Count > 1)
		{
			SliderLabel[1].SetSliderUpdateAction(Slider2);
		}
		if (SliderLabel.Count > 2)
		{
			SliderLabel[2].SetSliderUpdateAction(Slider3);
		}
		
		// The toggle starts from the current static flag and the handler is run once, so the
		// camera and model touch modes match the toggle from the first frame.
		CameraControllOnOff.SetAction(CameraControllOnOffAction, !CameraController.TouchControllOff);
		CameraControllOnOffAction(!CameraController.TouchControllOff);
		
		if(TargetStopOnOff != null)
		{
			TargetStopOnOff.SetAction(SetCameraTargetStopFlag, false );
		}
		
		if (KotodamaDataManager.m_general.touchEnableAndroud == 0)//タッチ反応無効【0:有効・1：無効】
		{
			SetBoolNoCheck(TOUCH_BOOL, false );
		}
		else
		{
			SetBoolNoCheck(TOUCH_BOOL, true );
		}
    }
	
	// Use this for initialization
	void Start()
	{
		BgScrollView.CreateScrollViewItem("RoomPreviewBG", myBgList.Count, BgListSelectDelegate);
	}

	/// <summary>
	/// Runs once; it waits for the base scene state to leave None, then pairs each scroll item with
	/// the background at the same index and stores the icons in iconList in that order.
	/// </summary>
	private void SetIcon()
	{
		if (setIcon)
		{
			return;
		}
		
		if (scState == SceneChildControll.SceneChildState.None)
		{
			return;
		}
		
		setIcon = true;
		
		System.Collections.Generic.List<GameObject> gameObjectList = BgScrollView.ItemList;
		int i = 0;
		foreach (GameObject obj in gameObjectList)
		{
			m_Bg bg = myBgList[i];
			RoomComponentIcon rcp = obj.GetComponent<RoomComponentIcon>();
			rcp.SetIcon(bg.textId, KotodamaCommon.BGThumbnailFileName(bg.imgId));
			iconList.Add(rcp);
			i++;
		}
	}
	

    // Update is called once per frame
    void Update()
    {
        UpdateSceneChild();
		
		ViisibleCheck();
		
		SetIcon();
    }

    #region Capture
    /// <summary>
    /// Turns the camera off, sets UIVISIBLE_BOOL and hides ReactionText, remembering whether it was
    /// shown so the coroutine can restore it.
    /// </summary>
    private void CaptureDelegate()
    {
		SingletonMonoBehaviour<Controller>.instance.CameraOff();
		
		KotodamaSound.PlaySE( KotodamaSound.SeList.FixOk );
		
		SetBool(UIVISIBLE_BOOL, true );
		
		reactionTextBool = ReactionText.activeSelf;
		ReactionText.SetActive(false);
		
        StartCoroutine( CaptureScreenCoroutine(CaptureFileName) );
    }
	
    IEnumerator CaptureScreenCoroutine( string file_name )
	{
		// Polls each frame until the animator reports the Close tag, so the capture waits for that
		// transition.
		while(!TagCheck(tagClose))
		{
			yield return 0;
		}
		
		// Reset before Capture so a callback that fires during the call is not overwritten
		// afterwards.
		capture_flag = false;
		GetComponent<CaptureScreenShot>().Capture( file_name, callback );
		while(!capture_flag)
		{
			yield return 0;
		}
		// One extra second after the capture callback before the UI, reaction text and camera are
		// restored.
		yield return new WaitForSeconds(1.0f);
		
		SetBool(UIVISIBLE_BOOL, false );
		
		ReactionText.SetActive(reactionTextBool);
		
		SingletonMonoBehaviour<Controller>.instance.CameraOn();
		
	}
	
	private bool capture_flag;
	
	private int tagClose = Animator.StringToHash(TAG_CLOSE);
	private bool reactionTextBool;
	
	private void callback()
	{
		capture_flag = true;
	}

    #endregion

    /// <summary>
    /// Ignored unless in None, so it does nothing while the window is open or Visible is on; it
    /// marks the background in use before sliding the list in.
    /// </summary>
    private void BgOpenDelegate()
	{
		if(prevMode != PreviewMode.None)
		{
			return;
		}
		
		for(int i = 0; i < myBgList.Count; i++)
		{
			if(myBgList[i].id == kotodamaBG.NowBgId)
			{
				// Also reapplies that background through BGSetting and sets NowSelectBgIdx to
				// match it.
				SetBusyIcon(i);
				break;
			}
		}
		
		KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
		
		prevMode = PreviewMode.Bg;
		SetBool(WINDOW_BOOL, true );
		BgScrollView.ItemIn();
	}

    /// <summary>
    /// Only acts in Bg; returning to None lets the idle timer run again.
    /// </summary>
    private void BgCloseDelegate()
	{
		if(prevMode != PreviewMode.Bg)
		{
			return;
		}
		
		KotodamaSound.PlaySE( KotodamaSound.SeList.Ok );
		
		prevMode = PreviewMode.None;
		SetBool(WINDOW_BOOL, false );
		BgScrollView.ItemOut();
	}

    // BG一覧生成時に登録される関数
    private bool BgListSelectDelegate(GameObject obj)
    {
		
		// The item's MagicNumber is used as the index into myBgList and iconList.
		ScrollViewItemMove svi = obj.GetComponent<ScrollViewItemMove>();
		SetBusyIcon(svi.MagicNumber);
		KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
		
		return true;
	}
	
	/// <summary>
	/// Re-selecting the marked index does nothing; otherwise it clears the old busy mark, sets the
	/// new one, applies that background by id and stores the index. Example: with index 2 marked,
	/// selecting 4 clears icon 2, marks icon 4 and applies myBgList[4].
	/// </summary>
	private void SetBusyIcon(int select_idx)
	{
		if(NowSelectBgIdx == select_idx)
		{
			return;
		}
		
		Debug.Log("select_idx=" + select_idx);
		
		if(NowSelectBgIdx != FIRST_SELECT_IDX)
		{
			iconList[NowSelectBgIdx].BusyIcon(false);
		}
		
		iconList[select_idx].BusyIcon(true);
		
		kotodamaBG.BGSetting(myBgList[select_idx].id, null);
		
		NowSelectBgIdx = select_idx;
	}
	
	/// <summary>
	/// Skipped while the background window is open. A touch resets the timer and leaves Visible;
	/// otherwise the timer grows by frame time and, once it exceeds VisibleTime in None, switches
	/// to Visible.
	/// </summary>
	private void ViisibleCheck()
	{
		if(prevMode == PreviewMode.Bg)
		{
			return;
		}
		
		if(SingletonMonoBehaviour<Controller>.instance.TouchPress)
		{
			visibleCount = 0f;
			
			if(prevMode == PreviewMode.Visible)
			{
				prevMode = PreviewMode.None;
				SetBool(VISIBLE_BOOL, false );
			}
		}
		
		visibleCount += Time.deltaTime;
		
		if((prevMode == PreviewMode.None) && (VisibleTime < visibleCount))
		{
			prevMode = PreviewMode.Visible;
			SetBool(VISIBLE_BOOL, true );
		}
	}

	/// <summary>
	/// true gives touch control to the camera and stops model touch reactions; false locks camera
	/// touch control and routes touches on the model to TouchReaction.
	/// </summary>
	public void CameraControllOnOffAction( bool flag )
	{
		if(flag == true)
		{
			CameraController.TouchControllOff = false;
			cdModelView.TouchReactionModeOff();
		}
		else
		{
			CameraController.TouchControllOff = true;
			cdModelView.TouchReactionModeOn(TouchReaction);
		}
	}
	
	private void TouchReaction(int touch_pos) {
		Debug.Log("touch!"+touch_pos);
	}

    public void SetCameraTargetStopFlag( bool flag )
    {
        cdModelView.SetCameraTargetStopFlag( flag );
    }
	
	/// <summary>
	/// Clears the static flag so camera touch control is not left off once this view is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		CameraController.TouchControllOff = false;
	}
}
