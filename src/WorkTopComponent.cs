/*
 * Draws one slot of the work list in one of three modes, showing only that mode's object. Clicks
 * and long presses on the UiButtonPressed of the same object are forwarded to the delegates given
 * to Init, along with the mode and the u_Work. A locked slot shows the unlock price from the
 * general master. A slot with work shows its frame and title and is refreshed every frame, and
 * labels are rewritten only when its state or remaining time changes.
 */
using UnityEngine;

/// <summary>
/// お仕事一覧（ステップ１）の枠
/// お仕事あり・空き枠・ロック中を表示して、押した時と長押しした時に知らせる
/// </summary>
public class WorkTopComponent : MonoBehaviour
{
	const int STATE_TEXT_ID = 120001;	// 状態(1:完了 2:受付中 3:実行中)
	const int TIME_TEXT_ID = 120002;	// 残り時間の書式

	public GameObject workObj;			// お仕事あり
	public GameObject tempObj;			// 空き枠
	public GameObject lockObj;			// ロック中

	public UiLabelTextId titleLabel;	// お仕事名
	public UiLabelTextId stateLabel;	// 状態(1:完了 2:受付中 3:実行中)
	public UiLabelTextId timeLabel;		// 残り時間
	public GameObject endIconObj;		// 完了（報酬受け取りがある）
	public UISprite baseWakuSpr;		// ベースの枠
	public UiLabelTextId lockPriceLabel;	// 枠の開放に必要なコイン

	private WorkListMode listMode;
	private u_Work uWork;
	private m_Work mWork;

	private System.Action<WorkListMode, u_Work> clickDelegate;
	private System.Action<WorkListMode, u_Work> pressedDelegate;
	private UiButtonPressed uiBtnPressed;

	private WorkCalc.State dispState;
	private int dispTime;

	public void Init( WorkListMode mode, u_Work uw, m_Work mw, System.Action<WorkListMode, u_Work> click_delegate, System.Action<WorkListMode, u_Work> pressed_delegate = null )
	{
		listMode = mode;
		uWork = uw;
		mWork = mw;
		clickDelegate = click_delegate;
		pressedDelegate = pressed_delegate;

		// Requires a UiButtonPressed component on this object.
		uiBtnPressed = GetComponent<UiButtonPressed>();
		uiBtnPressed.clickAction = ButtonClick;
		uiBtnPressed.pressedAction = ButtonPressed;

		workObj.SetActive( listMode == WorkListMode.Work );
		tempObj.SetActive( listMode == WorkListMode.Temp );
		lockObj.SetActive( listMode == WorkListMode.Lock );

		switch( listMode )
		{
			case WorkListMode.Work:
				SetWork();
				break;
			case WorkListMode.Lock:
				lockPriceLabel.LabelReplaceP1ReWrite( KotodamaDataManager.m_general.scheduleLimitUpPrice );
				break;
		}
	}

	private void SetWork()
	{
		// The frame sprite depends on mWork.color: values 1 to 3 pick their own frame, and any
		// other value keeps the default.
		string waku_name = "uiList0001";
		switch( mWork.color )
		{
			case 1:
				waku_name = "uiList1001";
				break;
			case 2:
				waku_name = "uiList1002";
				break;
			case 3:
				waku_name = "uiList1003";
				break;
		}
		baseWakuSpr.spriteName = waku_name;

		titleLabel.SetTextId( mWork.textId );

		// Resets the cached state and time before the first UpdateWork, so the comparisons do not
		// use values left from an earlier Init.
		dispState = WorkCalc.State.None;
		dispTime = -1;
		UpdateWork();
	}

	private void Update()
	{
		if( listMode != WorkListMode.Work )
		{
			return;
		}
		UpdateWork();
	}

	/// <summary>
	/// 状態と残り時間（変わった時だけ書き換える）
	/// </summary>
	private void UpdateWork()
	{
		WorkCalc.State state = WorkCalc.GetState( uWork, mWork );
		// Stays 0 for any state other than Wait or Now, since no time is shown then.
		int time = 0;
		if( state == WorkCalc.State.Wait )
		{
			time = WorkCalc.Now2StartTime( uWork, mWork );
		}
		else if( state == WorkCalc.State.Now )
		{
			time = WorkCalc.Now2EndTime( uWork );
		}

		if( state != dispState )
		{
			dispState = state;
			switch( state )
			{
				case WorkCalc.State.Wait:	// お仕事待ち
					stateLabel.SetText( STATE_TEXT_ID, 2 );
					break;
				case WorkCalc.State.Now:	// お仕事中
					stateLabel.SetText( STATE_TEXT_ID, 3 );
					break;
				// Any state other than Wait or Now counts as completed, and the time label is
				// emptied once on entering it.
				default:					// 完了
					stateLabel.SetText( STATE_TEXT_ID, 1 );
					timeLabel.SetLabelText( string.Empty );
					break;
			}
			endIconObj.SetActive( state != WorkCalc.State.Wait && state != WorkCalc.State.Now );
		}

		// The time label is written only when the value changes, so while the count stays the
		// same, only the first frame writes it.
		if( ( state == WorkCalc.State.Wait || state == WorkCalc.State.Now ) && time != dispTime )
		{
			dispTime = time;
			timeLabel.SetTextMode( UiLabelTextId.TextMode.TimeSpan );
			timeLabel.SetTextId( TIME_TEXT_ID );
			timeLabel.LabelDateTime( time );
		}
	}

	private void ButtonClick()
	{
		if( clickDelegate != null )
		{
			clickDelegate( listMode, uWork );
		}
	}

	private void ButtonPressed()
	{
		if( pressedDelegate != null )
		{
			pressedDelegate( listMode, uWork );
		}
	}
}
