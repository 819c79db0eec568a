/*
 * Runs an animator-driven window with open and close commands, sound effects and a state that
 * observers can watch. Open and Close set the Open_bool animator parameter, move windowState to
 * OpenPlay or ClosePlay and play the chosen sound. UpdateWindowController runs each frame after
 * the base animator update. It advances those states to Open or Close once IsActive turns false,
 * and from Close to None once IsWaitCheck holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WindowController : AnimatorPlayController {

	[Tooltip("使用する効果音を指定.None=無し")]
	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;

	[Tooltip("使用する効果音を指定.None=無し")]
	public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Ok;

	//サウンド付きでアウトゲームのみ
	const string OPEN_BOOL = "Open_bool";
	const string BUTTON_NUM = "ButtonVisible_int";

	public enum WindowMode
	{
		None,
		Single,
		Double,
		Triple
	}

	//ウィンドウの状態
	public enum WindowState
	{
		None,
		OpenPlay,
		Open,
		ClosePlay,
		Close,
	}

	/**閉じる時に使うボタン */
	public UIButton closeButton;

	public WindowMode mode = WindowMode.Single;

	public List<UIButton> closeButtonList = new List<UIButton>();

	public WindowState windowState = WindowState.None;

	private WindowState oldState = WindowState.None;
	/// <summary>
	/// True only during the frame in which windowState changed.
	/// </summary>
	public bool WindowStateChangeTrg = false;
	public Action<WindowState> WindowStateChange;
	//ウィンドウ状態を見る。監視側Update　：　if (this.WindowStateChangeTrg) { this.WindowState... }


	 private bool isInitWindowController = false;

	protected void InitWindowController()
	{
		//デバック用に重複する可能性のある対策
		if (this.isInitWindowController) { return; }
		this.isInitWindowController = true;

		//AnimatorPlayController初期化
		this.InitAnimatorPlayController();

		// Folds the single closeButton into the list without adding a duplicate.
		if( closeButton && !closeButtonList.Contains(closeButton) )
		{
			closeButtonList.Add(closeButton);
		}
		
		foreach( var button in closeButtonList)
		{
			// Close is virtual, so an override in a subclass is what the buttons call.
			EventDelegate.Add(button.onClick,Close);
		}
	}

	protected void UpdateWindowController()
	{
		this.UpdateAnimatorPlayController();

		//オープン完了
		if( windowState == WindowState.OpenPlay && IsActive == false )
		{
			windowState = WindowState.Open;
		}

		//クローズ完了.
		if( windowState == WindowState.ClosePlay && IsActive == false )
		{
			windowState = WindowState.Close;
		}

		//何も起こっていない時に実行( IsPlayingCheck.に対して( 無効(ただし無効になるタイミングが命令直後 同フレーム) )　( 命令直前( これが再生命令より後なら)前フレームで再生命令が出されて無効と判定され優先される ) )
		if( this.windowState == WindowState.Close && this.IsWaitCheck ){
			this.windowState = WindowState.None;
		}

		this.WindowStateChangeTrg = false;
		// Compares against the state at the end of the last update, so only the final state of
		// this frame is reported.
		if (oldState != windowState)
		{
			oldState = windowState;
			WindowStateChangeTrg = true;
			if (WindowStateChange != null)
			{
				WindowStateChange(windowState);
			}
		}
	}

	// Use this for initialization
	void Awake () {
		InitWindowController();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateWindowController();
		
	}

	void Open( int num ){
		// Sets the ButtonVisible_int animator parameter before the open animation starts.
		SetInteger (BUTTON_NUM, num);
		Open ();
	}

	public void Open(){
		SetBool (OPEN_BOOL, true);
		windowState = WindowState.OpenPlay;
		KotodamaSound.PlaySE(OpenSE);
	}

	public virtual void Close(){
		SetBool (OPEN_BOOL, false);
		windowState = WindowState.ClosePlay;
		KotodamaSound.PlaySE(CloseSE);
	}

	public void OpenSingle(){
		Open (1);
	}

	public void OpenDouble(){
		Open (2);
	}

	public void OpenTriple(){
		Open (3);
	}
}
