/*
 * Animates one scroll-list item in and out along one axis and forwards its clicks. A controller
 * calls SetInitPosition to record the rest position, then StartTarget, EndTarget or WaitTarget.
 * With a ScrollViewItemControl_LR the y axis moves; otherwise x moves. Update steps a ParamChange
 * timer, copies its value to the moving axis and fades alpha with its progress. StartMove becomes
 * Wait on arrival and EndMove becomes None after leaving, and only StartMove counts as active.
 * While idle, extra_add_x sets x directly and decays by 0.85 per frame.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView))]
[RequireComponent(typeof(UIWidget))]
public class ScrollViewItemMove : MonoBehaviour 
{
    public enum ScrollViewItemMoveState
    {
        None,
        StartMove,
        Wait,
        EndMove
    }


    #region Member

    private ScrollViewItemControll svCtrl;
    private ScrollViewItemControl_LR svCtrlLR;

    /// <summary>
    /// True only when the ScrollViewItemControl_LR overload of SetInitPosition was used; it selects
    /// y as the moving axis.
    /// </summary>
    private bool IsScrLR
    {
        get { return this.svCtrlLR == null ? false : true; ; }
    }

    /// <summary>
    /// Starts as StartMove, so a fresh item reports active until a target call replaces the state.
    /// </summary>
    private ScrollViewItemMoveState svState = ScrollViewItemMoveState.StartMove;

    private Vector3 initPos;
    private UIWidget uiWidget = null;
    private UIDragScrollView uiDragScrView = null;

    private float moveTime = 0.5f;
    private float startPosX = 320.0f;
    private float endPosX = -320.0f;

    private ParamChange paramChange = new ParamChange(ParamChange.CalcMode.Timer, 0.5f, 0.0f);

    public System.Func<GameObject, bool> selectDelegate = null;
    public System.Action<int> selectIntDelegate = null;
    public System.Action tutorialExDelegate = null;

    private bool _isClickAction = true;

    public bool IsScroll
    {
        get { return this.uiDragScrView.enabled; }
        set { this.uiDragScrView.enabled = value; }
    }
    #endregion
    /// <summary>
    /// NGUI click handler. IsClickAction is checked only when a tutorial callback is set, and a
    /// false value blocks the whole click. Otherwise selectDelegate receives this object, or
    /// selectIntDelegate receives MagicNumber when only that one is set.
    /// </summary>
    void OnClick()
    {
        if (tutorialExDelegate != null)
        {
            if (!IsClickAction)
                return;
            tutorialExDelegate();
        }

        if (selectDelegate != null)
            selectDelegate(this.gameObject);
        else if (selectIntDelegate != null)
            selectIntDelegate(this.MagicNumber);

    }
	/// <summary>
	/// Item index assigned by the controller. It is passed to selectIntDelegate and used as the
	/// centre in ExtraPositionMove.
	/// </summary>
	public int MagicNumber { get; set; }

	public bool IsClickAction
	{
		get{ return _isClickAction;}
		set{ _isClickAction = value; }
	}

	/// <summary>
	/// Set by NGUI's OnPress. ItemActiveChange reads it to keep a held item active.
	/// </summary>
	public bool IsOnPress {get;private set;}

	void OnPress(bool isDown)
	{
		IsOnPress = isDown;
	}

    public bool IsActive
    {
        get { return !(this.svState == ScrollViewItemMoveState.None || this.svState == ScrollViewItemMoveState.Wait || this.svState == ScrollViewItemMoveState.EndMove); }
    }

    /// <summary>
    /// Sets the timer's delay before movement. A positive delay also calls SetFrameRateLimits with
    /// 1/30.
    /// </summary>
    public void SetWait(float wait)
    {
        this.paramChange.WaitTime = wait;
        if (wait > 0.0f)
        {
            this.paramChange.SetFrameRateLimits(1.0f / 30.0f);
        }
    }

    public void SetInitPosition(ScrollViewItemControl_LR sv_ctrl_lr, float move_time,float start_pos_x,float end_pos_x)
    {
        this.svCtrlLR = sv_ctrl_lr;

        this.uiDragScrView.scrollView = this.transform.parent.GetComponent<UIScrollView>();
        this.uiWidget.alpha = 1.0f;
        this.initPos = this.transform.localPosition;
        this.paramChange.Speed = move_time;
        this.moveTime = move_time;
        this.startPosX = start_pos_x;
        this.endPosX = end_pos_x;
    }

    /// <summary>
    /// Both overloads differ only in the controller kept. They must run after the item is parented
    /// under a UIScrollView and placed, because both of those are read here.
    /// </summary>
    public void SetInitPosition(ScrollViewItemControll sv_ctrl, float move_time, float start_pos_x, float end_pos_x)
    {
        this.svCtrl = sv_ctrl;

        this.uiDragScrView.scrollView = this.transform.parent.GetComponent<UIScrollView>();
        this.uiWidget.alpha = 1.0f;
        this.initPos = this.transform.localPosition;
        this.paramChange.Speed = move_time;
        this.moveTime = move_time;
        this.startPosX = start_pos_x;
        this.endPosX = end_pos_x;
    }

    /// <summary>
    /// With zero moveTime, the item is shown at rest at once in Wait. Otherwise the timer is reset
    /// to initPos shifted by startPosX and aimed at initPos, so 320 starts the item 320 units off.
    /// SetPosition applies that offset immediately, which keeps the first frame from showing the
    /// item at rest.
    /// </summary>
    public void StartTarget()
    {
        if (this.moveTime == 0.0f)
        {
            this.uiWidget.alpha = 1.0f;
            this.svState = ScrollViewItemMoveState.Wait;
            return;
        }
        Vector3 startTargetPos;
        startTargetPos = this.initPos;
        if(IsScrLR)
            startTargetPos.y += startPosX;
        else
            startTargetPos.x += startPosX;
        this.paramChange.ResetTarget(startTargetPos);

        this.paramChange.UpdateParam(this.initPos);


        this.SetPosition();
        this.svState = ScrollViewItemMoveState.StartMove;
    }
    /// <summary>
    /// With zero moveTime, the state goes straight to None. Otherwise the timer restarts at initPos
    /// and heads for its current value shifted by endPosX, so -320 slides the item 320 units away
    /// while Update fades alpha out.
    /// </summary>
    public void EndTarget()
    {
        if (this.moveTime == 0.0f)
        {
            this.svState = ScrollViewItemMoveState.None;
            return;
        }
        Vector3 endTargetPos;

        endTargetPos = this.paramChange.NowParam;
        if (IsScrLR)
            endTargetPos.y += endPosX;
        else
            endTargetPos.x += endPosX;
        this.paramChange.ResetTarget(this.initPos);
        this.paramChange.UpdateParam(endTargetPos);
        this.svState = ScrollViewItemMoveState.EndMove;
    }
    /// <summary>
    /// Copies only the moving axis from the timer, so the other axis keeps its scrolled layout
    /// value.
    /// </summary>
    private void SetPosition()
    {
        Vector3 p = this.transform.localPosition;
        if (IsScrLR)
        {
            p.y = this.paramChange.NowParam.y;
        }
        else
        {
            p.x = this.paramChange.NowParam.x;
        }
        this.transform.localPosition = p;
    }

    /// <summary>
    /// Puts the item in Wait with full alpha, resets the timer with 0 and copies its value onto the
    /// moving axis.
    /// </summary>
    public void WaitTarget()
    {
        this.uiWidget.alpha = 1.0f;
        this.svState = ScrollViewItemMoveState.Wait;
        this.paramChange.ResetTarget(0);
        this.paramChange.UpdateParam(0);
        this.SetPosition();
    }

    void Awake()
    {
        this.uiWidget = this.GetComponent<UIWidget>();
        this.uiDragScrView = this.GetComponent<UIDragScrollView>();
    }

    // Use this for initialization
    void Start () 
    {
	}

    public float extra_add_x = 0.0f;     //追加分移動用変数
	// Update is called once per frame
    void Update()
    {
        // Alpha follows the timer's progress: it rises during StartMove and falls during EndMove.
        // The state advances once the timer stops.
        if (this.paramChange.IsActive)
        {
            this.paramChange.UpdateParam();
            this.SetPosition();
            if (this.svState == ScrollViewItemMoveState.StartMove)
            {
                this.uiWidget.alpha = this.paramChange.Normalized;

                if (!this.paramChange.IsActive)
                    this.svState = ScrollViewItemMoveState.Wait;
            }
            else if (this.svState == ScrollViewItemMoveState.EndMove)
            {
                this.uiWidget.alpha = 1.0f - this.paramChange.Normalized;
                if (!this.paramChange.IsActive)
                    this.svState = ScrollViewItemMoveState.None;
            }
        }

        //■追加ボタン移動用
        else if(this.extra_add_x != 0.0f)
        {
            // The offset replaces x rather than adding to initPos, then decays each frame: 20
            // becomes 17, then 14.45, and it snaps to 0 once below 0.01.
            Vector3 pos = this.transform.localPosition;
            pos.x = this.extra_add_x;
            this.transform.localPosition = pos;
            this.extra_add_x = this.extra_add_x * 0.85f;
            if (this.extra_add_x < 0.01f)
                this.extra_add_x = 0.0f;
        }
	}

    #region 追加ボタン移動処理

    /// <summary>
    /// Moves this item by add_x and has the controller give neighbours halved shares. This needs
    /// the ScrollViewItemControll overload of SetInitPosition, because svCtrl is used.
    /// </summary>
    public void ExtraAddPos(float add_x)
    {
        extra_add_x = add_x;
        this.svCtrl.ExtraPositionMove(this.MagicNumber, add_x);
    }

    #endregion

}
