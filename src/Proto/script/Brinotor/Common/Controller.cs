/*
 * Keeps one persistent touch and input hub alive across scenes, reading mouse button 0 each frame
 * in Update into up/down/press flags and drag distances, and spawning a short-lived effect
 * wherever a press is released. Awake creates an overlay effect camera on this object and a
 * background camera child. While enabled the object is NGUI's fall-through target, so OnPress
 * records presses that no widget took into the NotNgui flags. The class also schedules the screen
 * sleep timeout and handles the Escape key through a back-key dialog.
 */
using UnityEngine;
using Brinotor;

public class Controller : SingletonMonoBehaviour<Controller>
{
	public GameObject touchEffect;
	public Camera effCamera;
	
	public bool TouchUp;
	public bool TouchDown;
	public bool TouchPress;
	
	/// <summary>
	/// Start is the press-down position; Old is the previous frame's position, used for per-frame
	/// step distance.
	/// </summary>
	private Vector3 TouchStartPosition = new Vector3 (0f,0f,0f);
	private Vector3 TouchOldPosition = new Vector3 (0f,0f,0f);
	/// <summary>
	/// Total path length in pixels since press-down; the One field holds only the last frame's step
	/// and is zeroed on release.
	/// </summary>
	public float PressMoveLength = 0f;
	public float PressMoveLengthOne = 0f;
	
	private float screenSizeW = 640f;
	
	/// <summary>
	/// Time.time at which the system sleep setting is restored; 0 means nothing is pending.
	/// </summary>
	float SleepWait = 0f;
	
	/// <summary>
	/// When true, Update copies the raw flags into the NotNgui flags and OnPress is ignored.
	/// </summary>
	[HideInInspector]
	public bool NotNguiOff;
	
	public bool NotNguiTouchUp;
	public bool NotNguiTouchDown;
	public bool NotNguiPress;
	
	/// <summary>
	/// Suppresses the time check on the next resume only, since it is cleared on every resume.
	/// </summary>
	public bool OneWakeupCheckOff;
	
	/// <summary>
	/// Scales a length measured at 640 pixels wide to the current width, e.g. width 1280 turns 10
	/// into 20.
	/// </summary>
	static public float TouchLengthConvert( float len ) {
		float effectiveScreenWWkbk = (float)Screen.width / 640.0f;
		return len * effectiveScreenWWkbk;
	}
	
	public void Init() {
	}

	public void CameraOff() { effCamera.enabled = false; }
	public void CameraOn() { effCamera.enabled = true; }

	public Vector3 TouchPosition {
		get { return Input.mousePosition; }
	}
	
	public Vector3 TouchWorldPosition {
		// For this orthographic camera the x and y of the result depend only on the screen
		// position.
		get { return effCamera.ScreenToWorldPoint(new Vector3(TouchPosition.x,TouchPosition.y,1f)); }
	}
	
	public Vector3 TouchMovePosSub {
		// Start minus current, so dragging right gives a negative x.
		get { return TouchStartPosition - TouchPosition; }
	}
	
	/// <summary>
	/// Height is scaled by the width ratio too; at width 960 the scale is 1.5, so (10,20,100,50)
	/// becomes (15,30,150,75).
	/// </summary>
	private Rect AdjustRect(float x, float y, float w, float h) {
		float scale = Screen.width / screenSizeW;
		x = x * scale;
		y = y * scale;
		w = w * scale;
		h = h * scale;
		return new Rect(x,y,w,h);
	}
	
	private void Awake() {
		// Later duplicates destroy themselves, so the first instance survives scene loads.
		if (this != SingletonMonoBehaviour<Controller>.instance) {
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
		
		//EffectCamera
		effCamera = gameObject.AddComponent<Camera>();
		// Clearing nothing at depth 100 draws the effect layer over every lower-depth camera's
		// image.
		effCamera.clearFlags = CameraClearFlags.Nothing;
		effCamera.orthographic = true;
		effCamera.depth = 100f;
		effCamera.cullingMask = 16384; //lay14
		touchEffect = SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource("TouchEffect",CacheLevel.MostImportant) as GameObject;

		
		//BgCamera
		GameObject o = new GameObject();
		KotodamaCommon.SetParent(o,this.transform);
		Camera BgCam = o.AddComponent<Camera>();
		// At depth -100 with an empty culling mask, this camera only fills the screen with dark
		// blue beneath all others.
		BgCam.clearFlags = CameraClearFlags.SolidColor;
		BgCam.backgroundColor = new Color(0.0f,0.0f,0.10f);
		BgCam.depth = -100f;
		BgCam.cullingMask = 0;
		//BgCamera end

		gameObject.AddComponent<GUILayer>();
	}

	private void OnApplicationQuit() {
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
		
	public void AutoSleepOff() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SleepWait = 0;
	}

	/// <summary>
	/// A wait of 0 restores the system setting at once; otherwise the current timeout is kept until
	/// Update reaches the deadline, e.g. a call at Time.time 12 gives 42.
	/// </summary>
	public void AutoSleepOn(float wait = 30f) {
		if ( wait == 0 ) {
			SleepWait = 0;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			SleepWait = Time.time+wait;
		}
	}
	
	private void Update()
	{
		if ( SleepWait > 0 && SleepWait <= Time.time ) {
			SleepWait = 0f;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}

		TouchUp = Input.GetMouseButtonUp(0);
		TouchDown = Input.GetMouseButtonDown(0);
		TouchPress = Input.GetMouseButton(0);
		if(TouchUp) {
			PressMoveLengthOne = 0.0f;
			CreateTouchEffect();
		}
		// Up and down fall back to false on any frame without the matching raw event, so they stay
		// set for one frame.
		if (!TouchUp) NotNguiTouchUp = false;
		if (!TouchDown) NotNguiTouchDown = false;

		EscapeKeyCheck();

		if(TouchPress) {
			// The down frame anchors and resets; later held frames add their step, e.g.
			// (0,0)→(3,4)→(3,10) gives steps 5 and 6, total 11.
			if(TouchDown) {
				PressMoveLength = 0.0f;
				PressMoveLengthOne = 0.0f;
				TouchOldPosition = TouchPosition;
				TouchStartPosition = TouchPosition;
			} else {
				PressMoveLengthOne = Vector3.Distance(TouchOldPosition,TouchPosition);
				PressMoveLength += PressMoveLengthOne;
				TouchOldPosition = TouchPosition;
			}
		}
		if(NotNguiOff) {
			NotNguiTouchUp = TouchUp;
			NotNguiTouchDown = TouchDown;
			NotNguiPress = TouchPress;
		}
	}
	
	private void CreateTouchEffect()
	{
		GameObject go = (GameObject)Instantiate(touchEffect);
		go.transform.parent = this.transform;
		go.transform.localPosition = TouchWorldPosition;
		go.SetActive(true);
		// Parented to this object and destroyed after two seconds.
		Destroy(go,2.0f);
	}

	/// <summary>
	/// NGUI sends this to the fall-through object when a press hits no widget.
	/// </summary>
	private void OnPress(bool flag) {
		if(NotNguiOff) return;
		NotNguiPress = flag;
		if (flag) {
			NotNguiTouchDown = true;
		} else {
			NotNguiTouchUp = true;
		}
	}

	private void OnEnable() {
		UICamera.fallThrough = this.gameObject;
	}
	
	private void OnDisable() {
		UICamera.fallThrough = null;
	}

	//タブレット専用、アプリケーションがアクティブ状態になったとき
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			//非アクティブ時
		}
		else
		{
			//アクティブ時
			if (!OneWakeupCheckOff) {
				// Runs on resume unless OneWakeupCheckOff was set; the callback is empty.
				KotodamaDataManager.updateNowTime(() => {});	//スリープ復帰の時刻チェック
			}
			OneWakeupCheckOff = false;	//フラグの初期リセット
		}
	}


	bool EscOpen = false;
	void EscapeKeyCheck() {
		// GetKey stays true while the key is held, so EscOpen blocks repeat calls until the dialog
		// answers.
		if (Input.GetKey(KeyCode.Escape)&&!EscOpen) {
			OnEscapeKey();
		}
	}
	
	public void OnEscapeKey() {
		Debug.Log("WEBVIEWTEST OnEscapeKey()");
		KotodamaWebViewer.WebViewDispOff = true;
		EscOpen = true;
		DebugSettingButton(true);

		// The callback undoes each flag set above; a result of 1 quits the application.
		KotodamaCommon.uiTutorial.SystemWindowBackKey((prm) =>
		{	//プラットフォームごとに若干挙動が違うので対応
			DebugSettingButton(false);
			EscOpen = false;
			KotodamaWebViewer.WebViewDispOff = false;
			if (prm == 1) {
				Application.Quit();
			}
		});
}

	/////////////////////////////////////////////////////////////////////////////////////
	/// DEBUG Scene change
	/////////////////////////////////////////////////////////////////////////////////////
	static bool isGui = false;
	static System.Action yg;
	
	public static void DebugSettingButton(bool flag) {
		isGui = flag;
	}
}
