/*
 * Moves a Vector3 value from where it is toward a target over successive frames, with int and
 * float views of its x component for scalar use. A caller passes the target to UpdateParam once
 * per frame. A new target records the start point, restarts the move timer and arms a WaitTime
 * delay. Later calls with the same target count that delay down, then step NowParam by the chosen
 * CalcMode using Time.deltaTime. Distances stored at each change feed Normalized, and ResetTarget
 * jumps straight to a value with no movement.
 */
using System;
using UnityEngine;

public class ParamChange
{
    private Vector3 nowParam = Vector3.zero;
    /// <summary>
    /// In Normal and Abs, Speed is units per second; in the Timer modes it is the total move time
    /// in seconds; Direct jumps in one step.
    /// </summary>
    public enum CalcMode
    {
        Normal,
        Abs,
        Direct,
        Timer,
        Timer2,
        Timer3
    }

    /******************************/
    /*		コンストラクタ		  */
    /******************************/
    public ParamChange(float spd)
    {
        Speed = spd;
    }
    public ParamChange(CalcMode mode, float spd)
    {
        Speed = spd;
        calcMode = mode;
    }
    public ParamChange(CalcMode mode, float spd, float wait)
    {
        Speed = spd;
        calcMode = mode;
        waitTime = wait;
    }

    /******************************/
    /*		現在位置(今の値)	  */
    /******************************/
    public int NowParamI
    {
        get {
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            return ((int)nowParam.x);
        }
        set {
            nowParam.x = value;
        }
    }
    public float NowParamF
    {
        get {
            return (nowParam.x);
        }
        set {
            nowParam.x = value;
        }
    }
    public Vector3 NowParam
    {
        get {
            return(nowParam);
        }
        set {
            nowParam = value;
        }
    }

    /******************************/
    /*		目標地(最終的な値)	  */
    /******************************/
    private Vector3 tgtParam = Vector3.zero;
    public int TgtParamI
    {
        get {
            return((int)tgtParam.x);
        }
    }
    public Vector3 TgtParam
    {
        get {
            return(tgtParam);
        }
        private set {
            tgtParam = value;
        }
    }

    /******************************/
    /*		前回位置(直前の値)	  */
    /******************************/
    private Vector3 oldParam = Vector3.zero;
    private Vector3 OldParam
    {
        get{
            return(oldParam);
        }
        set {
            oldParam = value;
        }
    }

    /******************************/
    /*		増減値				  */
    /******************************/
    Vector3 SubParam
    {
        get{
            // Full change from the start of the move to the target, which the Timer modes scale by
            // elapsed time.
            return(TgtParam - OldParam);
        }
    }

    /******************************/
    /*		移動スピード		  */
    /******************************/
    private CalcMode calcMode;				/*	演算モード	*/
    private float speed = 1.0f;				/*	演算速度	*/
    public float Speed
    {
        get {
            return(speed);
        }
        set {
            speed = value;
        }
    }

    /******************************/
    /*		初期ウェイトタイマー  */
    /******************************/
    private float waitTime = 1.5f;		/*	ウエイト時間	*/
    public float WaitTime
    {
        get {
            return(waitTime);
        }
        set {
            waitTime = value;
        }
    }

    /******************************/
    /*		移動タイマー		  */
    /******************************/
    float moveTimer;
    public float MoveTimer
    {
        get {
            return(moveTimer);
        }
        set {
            moveTimer = value;
        }
    }

    /******************************/
    /*		ウェイトカウント	  */
    /******************************/
    private float waitCount;

    /******************************/
    /*	アクティブマーカー		  */
    /******************************/
    public bool IsActive
    {
        get {
            if( TgtParam != NowParam ){
                return(true);
            }
            return(false);
        }
    }
    public bool IsParamUpdate
    {
        get {
            // True only once the start delay has run out, when the next UpdateParam call will
            // actually move the value.
            if( IsActive && waitCount <= 0 ){
                return(true);
            }
            return(false);
        }
    }

    /******************************/
    /*	移動経過値(正規化)		  */
    /******************************/
    private float norMax;
    private float norNow;
    public float Normalized
    {
        get{
            if(IsActive==false){
                return(1);
            }
            if(norMax==0){
                return(1);
            }
            // Fraction of the start distance already covered: with norMax 10 and norNow 4 this
            // gives 0.6.
            float norNum = 1-(norNow / norMax);
            return( (norNum>1)?1:norNum );
        }
    }

    /******************************/
    /*		目標地を強制初期化	  */
    /******************************/
    public void ResetTarget(int new_tgt)
    {
        ResetTarget(new Vector3(new_tgt,0,0));
    }
    public void ResetTarget(float new_tgt)
    {
        ResetTarget(new Vector3(new_tgt,0,0));
    }
    public void ResetTarget(Vector3 new_tgt)
    {
        // Setting old, target and now alike leaves IsActive false, so Normalized reports 1 and
        // UpdateParam does nothing until a new target arrives.
        OldParam = new_tgt;
        TgtParam = new_tgt;
        NowParam = new_tgt;
        waitCount = 0;
    }

    /******************************/
    /*		移動スピードを変更する*/
    /******************************/
    public void UpdateParamFade( int new_tgt, float fade_time )
    {
        // In the Timer modes this value is the move duration.
        speed = fade_time;
        UpdateParam(new_tgt);
    }

    public void UpdateParam()
    {
        // Passing the current target takes the stepping branch, so this is the per-frame call once
        // a target is set.
        UpdateParam(TgtParam);
    }
    public void UpdateParam(int new_tgt)
    {
        UpdateParam(new Vector3(new_tgt,0,0));
    }
    public void UpdateParam(float new_tgt)
    {
        UpdateParam(new Vector3(new_tgt,0,0));
    }

    private float deltaTime;
    /// <summary>
    /// Caps the frame time used for stepping; the default of 10000 seconds leaves normal frames
    /// unclamped.
    /// </summary>
    private float FrameRateLimits = 10000;
    public void SetFrameRateLimits(float limit)
    {
        FrameRateLimits = limit;
    }

    public void UpdateParam(Vector3 new_tgt)
    {
        /**************************/
        /*		目標地が変わった  */
        /**************************/
        if( new_tgt != TgtParam ){
            // The move starts from wherever the value is now, even mid-move, and the call returns
            // before stepping, so the frame of a target change never moves.
            OldParam = NowParam;
            TgtParam = new_tgt;
            waitCount = WaitTime;
            MoveTimer = 0;
            /*	移動距離を求める	*/
            norMax = Mathf.Abs(Vector3.Distance( TgtParam, OldParam ));
            // Equals norMax here because NowParam is the new start point.
            norNow = Mathf.Abs(Vector3.Distance( TgtParam, NowParam ));
            return;
        }
        
        /**************************/
        /*		変更なし安定時	  */
        /**************************/
        deltaTime = Time.deltaTime;
        if(deltaTime>FrameRateLimits){
            deltaTime = FrameRateLimits;
        }
        
        /*	初期ウェイト	*/
        if(waitCount>0){
            waitCount -= deltaTime;
            return;
        }
        /*	動作ステータスなのでここで処理	*/
        if(IsActive==false){
            return;
        }
        
        /*************************/
        /*	位置の取得			 */
        /*************************/
        switch( calcMode ){
            case CalcMode.Normal:
                CalcUpdateNormal();
                break;
            case CalcMode.Abs:
                CalcUpdateAbs();
                break;
            case CalcMode.Direct:
                CalcUpdateDirect();
                break;
            case CalcMode.Timer:
                CalcUpdateTimer();
                break;
            case CalcMode.Timer2:
                CalcUpdateTimer2();
                break;
            case CalcMode.Timer3:
                CalcUpdateTimer3();
                break;
        }

        /*	距離情報を更新	 */
        norNow = Mathf.Abs(Vector3.Distance( TgtParam, NowParam ));
    }

    /******************************/
    /*		文字列化			  */
    /******************************/
    public string NowParamString
    {
        get {
            return NowParamI.ToString();
        }
    }

    /******************************/
    /*		Normal型演算		  */
    /******************************/
    private void CalcUpdateNormalAbs( float spd_rate )
    {
        // Step is rate × Speed × deltaTime with a floor of 0.1 so the value cannot stall, snapping
        // to the target once the remaining distance is under one step.
        Vector3 vec = Vector3.Normalize(TgtParam-NowParam);
        float spd = spd_rate*Speed*deltaTime;
        spd = ((spd<0.1f)?0.1f:spd);
        NowParam = ( norNow < spd ) ? TgtParam : (NowParam + vec * spd );
    }
    private void CalcUpdateNormal()
    {
        CalcUpdateNormalAbs( 1 );
    }
    private void CalcUpdateAbs()
    {
        // Scaling by the remaining distance shrinks the step as the target nears; with norNow 10,
        // Speed 2 and deltaTime 0.02 the step is 0.4.
        CalcUpdateNormalAbs( norNow );
    }
    private void CalcUpdateDirect()
    {
        NowParam = TgtParam;
    }
    private bool CalcUpdateTimerCheck()
    {
        // Once elapsed time passes Speed the value is set exactly to the target and false skips
        // the mode's formula.
        MoveTimer += deltaTime;
        if( MoveTimer > Speed ){
            NowParam = TgtParam;
            return false;
        }
        return true;
    }
    private void CalcUpdateTimer()
    {
        if(CalcUpdateTimerCheck()){
            // Linear: with start 0, target 10, Speed 2 and MoveTimer 1 the value is 5.
            NowParam = OldParam + (SubParam * MoveTimer / Speed);
        }
    }
    private void CalcUpdateTimer2()
    {
        if(CalcUpdateTimerCheck()){
            // Quartic ease-out, target minus change × (1 − t/Speed)^4: with the same numbers, 10 −
            // 10 × 1/16 = 9.375.
            float tempX = (Speed-MoveTimer);
            float num1 = (tempX*tempX*tempX*tempX);
            float num2 = Speed * Speed * Speed * Speed;
            NowParam = TgtParam - ( SubParam * num1 / num2 );
        }
    }
    private void CalcUpdateTimer3()
    {
        if(CalcUpdateTimerCheck()){
            // Quartic ease-in, start plus change × (t/Speed)^4: with the same numbers, 10/16 =
            // 0.625.
            float num1 = MoveTimer * MoveTimer * MoveTimer * MoveTimer;
            float num2 = Speed * Speed * Speed * Speed;
            NowParam = OldParam + ((SubParam * num1) / num2);
        }
    }
}
