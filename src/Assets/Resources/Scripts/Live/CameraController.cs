/*
 * Orbits the camera around targetObj using touch: a one-finger drag rotates, a two-finger pinch
 * zooms, and moving the pinch center up or down shifts the camera and target in height together.
 * Input only sets momentum values (rotateXpow, rotateYpow, zoompow, udpow). UpdatePosition applies
 * them each frame with per-frame limits, decays them by ATTENUATION_RATE, and places the camera at
 * its rotation times the offset original plus the target position. InitPosition, called from
 * Start, must run first, since it sets the offset, the angles and the camera component. After each
 * move, the paired AutoTargetting object gets the same target and its UpdateLookAt is called.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// When set, touch input is ignored, but remaining momentum and target moves are still applied.
    /// </summary>
    public static bool TouchControllOff = false;
    public GameObject targetObj;
    public bool traceFlag = false;

    public GameObject initCameraObj;
    public AutoTargetting cameraObj;

    private Camera cameraComponent;
    private float initCameraNear;
    private float initCameraFar;

    // ローテーションの限界値
    private const float MAX_ROTATION_SPEED_X = 12f;
    private const float MAX_ROTATION_SPEED_Y = 6f;

    // ローテーション横移動速度
    private const float ROTATION_SPEED_X = 0.25f;
    // ローテーション縦移動速度
    private const float ROTATION_SPEED_Y = 0.1f;

    // ローテーション縦アングル最大値
    private const float ANGLE_Y_MAX = 30.0f;
    // ローテーション縦アングル最小値
    private const float ANGLE_Y_MIN = 0.0f;
    // ピンチ動作時の最大速度
    private const float MAX_ZOOM_SPEED = 6f;
    // ピンチでの移動倍率
    private const float ZOOM_SPEED = 25f;
    // ピンチ時のカメラ位置の最小値
    private const float LENGTH_Z_MIN = -80f;
    // ピンチ時のカメラ位置の最大値
    private const float LENGTH_Z_MAX = -15f;
    // 上下移動動作時の最大速度
    private const float MAX_UPDOWN_SPEED = 0.75f;
    // 上下移動移動倍率
    private const float UPDOWN_SPEED = 100f;
    // 上下移動限界最下点
    private const float LENGTH_Y_MIN = -9f;
    // 上下移動限界最上点
    private const float LENGTH_Y_MAX = 2.7f;
    // 画面の動きが止まる減衰力
    private const float ATTENUATION_RATE = 0.9f;

    private Vector3 original;
    private Vector2 angleTouchBegin;
    private float angle_x;
    private float angle_y;
    private bool isDragging = false;
    private bool isDragged = false;
    private bool isPinched = false;
    private float interval = 0;
    private float touch2center_y = 0;
    private float addcenter_y = 0;

    private Vector3 initThisPos;
    private Vector3 initTargetPos;

    private float zoompow = 0;
    private float udpow = 0;
    private float rotateXpow = 0;
    private float rotateYpow = 0;

    public float d_frame = 0;

    private float old_original_z = 0;
    private float old_tgt_pos_y = 0;

    /// <summary> 最小角度は位置に同期 </summary>
    private float ANGLE_Y_MIN_CAlC
    {
        get
        {
            // 縦位置の絶対値
            float len;
            // 絶対値から求める角度
            float angle;
            // 縦方向の位置
            float oya_len;
            // 最終的な適正値
            float final_len = 0;

            // The lower pitch limit depends on target height and zoom: at target y 12 and
            // original.z -30, len = 4.51 - (14.51 - 12) = 2, angle = -80 / 4.51 ≈ -17.7, oya_len =
            // 20, and the result ≈ -10.1; at y ≤ 10 or z ≤ -50 it is 0.
            float tgt_pos_y = targetObj.transform.position.y;
            if (tgt_pos_y <= 10)
            {
                // 下方カメラのみ固定0
                return 0.0f;
            }
            // 絶対値
            len = 4.51f - (14.51f - targetObj.transform.position.y);
            // 30度あたり
            angle = (-40 * len) / 4.51f;

            // ズームの影響
            if(original.z <= -50)
            {
                return 0f;
            }

            oya_len = original.z + 50;

            final_len = (angle * oya_len)/35;

            return final_len;
        }
    }

    void Start()
    {
        InitPosition();
    }

    // Camera位置を初期化
    public void InitPosition()
    {
        // Takes the reference camera's pose, then moves to the target's height before LookAt, so
        // the initial view is level.
        this.transform.position = this.initCameraObj.transform.position;
        this.transform.rotation = this.initCameraObj.transform.rotation;
        this.transform.position = new Vector3(
            this.transform.position.x,
            this.targetObj.transform.position.y,
            this.transform.position.z);
        this.transform.LookAt(this.targetObj.transform.position);

        // Euler y (yaw) feeds angle_x and Euler x (pitch) feeds angle_y; both are later rebuilt
        // into the rotation with Quaternion.Euler.
        Vector3 angle = this.transform.eulerAngles;
        this.angle_x = angle.y;
        this.angle_y = angle.x;

        this.initThisPos = this.transform.position;
        this.initTargetPos = this.targetObj.transform.position;
        // Offset from target to camera, reapplied in UpdatePosition as rotation * original +
        // target position.
        this.original = this.initThisPos - this.initTargetPos;

        this.cameraComponent = this.cameraObj.GetComponent<Camera>();
        // Base clip planes at the closest zoom; UpdatePosition shifts both outward as the camera
        // backs away.
        this.initCameraNear = 1.0f;
        this.initCameraFar = 30.0f;
    }

    void Update()
    {
        // 追跡光の更新
        this.cameraObj.targetObj = this.targetObj;
        this.cameraObj.traceFlag = this.traceFlag;

        if (CameraController.TouchControllOff)
        {
            this.UpdatePosition();
            this.cameraObj.UpdateLookAt();
            return;
        }

        // After a pinch, single-touch input is ignored until all fingers lift (isPinched clears at
        // touchCount 0), so the finger left from a pinch does not start a rotation.
        if ((Input.touchCount == 1) && !this.isPinched)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                this.angleTouchBegin = Input.touches[0].position;
            }
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                this.isDragging = true;
                this.isDragged = true;
            }
            else
            {
                this.isDragging = false;
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    // A tap counts only if the touch ended without any Moved frame; otherwise
                    // isDragged is reset for the next touch.
                    if (!this.isDragged)
                    {
                        this.Tap(Input.mousePosition);
                    }
                    else
                    {
                        this.isDragged = false;
                    }
                }
            }
        }
        // ピンチ
        else if (Input.touchCount == 2)
        {
            // Baselines reset when either finger lands, so the first frame of a pinch gives zero
            // change.
            if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began)
            {
                // ピンチ開始
                this.interval = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
                this.touch2center_y = (Input.touches[0].position.y + Input.touches[1].position.y) / 2;
            }
            float interval2 = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            // Fingers moving together make zoompow positive, e.g. 50 px closer gives 50 / 25 = 2;
            // frames with no change keep the previous momentum instead of zeroing it.
            if ((interval - interval2) != 0)
            {
                zoompow = (interval - interval2) / CameraController.ZOOM_SPEED;
            }

            // ピンチ中(縦移動)
            float touch2center_y2 = (Input.touches[0].position.y + Input.touches[1].position.y )/2;
            if ((touch2center_y2 - touch2center_y) != 0)
            {
                // Center moving up 50 px gives udpow 0.5, which UpdatePosition subtracts from
                // addcenter_y.
                udpow = (touch2center_y2 - touch2center_y) / CameraController.UPDOWN_SPEED;
            }

            // 初期化
            interval = interval2;
            touch2center_y = touch2center_y2;

            this.isPinched = true;
        }

        // ドラッグ
        if ((Input.touchCount == 1) && this.isDragging)
        {
            Vector2 pos = Input.touches[0].position;

            // Per-frame finger travel: 40 px right gives rotateXpow 10, and 40 px up gives
            // rotateYpow 4, which lowers angle_y.
            float rot1 = pos.x - this.angleTouchBegin.x;
            float rot2 = pos.y - this.angleTouchBegin.y;

            if (rot1 != 0)
                this.rotateXpow = rot1 * CameraController.ROTATION_SPEED_X;
            if (rot2 != 0)
                this.rotateYpow = rot2 * CameraController.ROTATION_SPEED_Y;

            this.angleTouchBegin = pos;
        }

        if (Input.touchCount == 0)
        {
            this.isPinched = false;
        }

        this.UpdatePosition();
        this.cameraObj.UpdateLookAt();
    }

    /// <summary>
    /// Clamps to -limit..limit; limit is expected to be positive.
    /// </summary>
    float mvLimit(float now, float limit)
    {
        // 上限をクランプ
        if (now > limit)
        {
            return limit;
        }

        // 下限をクランプ
        if (now < -limit)
        {
            return -limit;
        }

        // リミット内なら現在値を返す
        return now;
    }

    private void UpdatePosition()
    {
        // While Controller's NotNguiPress is set, d_frame is held at 1; after it clears, movement
        // keeps being applied until d_frame falls below zero about one second later, and then all
        // momentum stays frozen until the next press.
        if (SingletonMonoBehaviour<Controller>.instance.NotNguiPress)
        {
            this.d_frame = 1.0f;
        }
        else
        {
            if (this.d_frame < 0)
            {
                return;
            }

            this.d_frame -= Time.deltaTime;
        }

        if (zoompow != 0)
        {
            // 移動速度を制限
            float ms = mvLimit(zoompow, CameraController.MAX_ZOOM_SPEED);

            // A positive zoompow makes original.z more negative, moving the camera away, clamped
            // to -80..-15.
            original.z -= ms;
            if (original.z < LENGTH_Z_MIN)
            {
                original.z = LENGTH_Z_MIN;
            }
            if (original.z > LENGTH_Z_MAX)
            {
                original.z = LENGTH_Z_MAX;
            }
            this.transform.position = this.transform.rotation * original + targetObj.transform.position;

            // 画面の動きを減衰
            zoompow *= CameraController.ATTENUATION_RATE;

            // カメラのニアクリップ、ファークリップを設定
            this.cameraComponent.nearClipPlane = this.initCameraNear - this.original.z + LENGTH_Z_MAX;
            this.cameraComponent.farClipPlane = this.initCameraFar - this.original.z + LENGTH_Z_MAX;
        }

        if (udpow != 0)
        {
            float ms = mvLimit(udpow, CameraController.MAX_UPDOWN_SPEED);

            // カメラ位置の上下座標を求める
            this.addcenter_y -= ms;

            // 調整
            if (this.addcenter_y < LENGTH_Y_MIN)
            {
                this.addcenter_y = LENGTH_Y_MIN;
            }
            if (this.addcenter_y > LENGTH_Y_MAX)
            {
                this.addcenter_y = LENGTH_Y_MAX;
            }

            // 位置確定
            Vector3 curPos = this.transform.position;
            Vector3 curTargetPos = targetObj.transform.position;

            curPos.y = this.transform.position.y - this.initThisPos.y + this.initThisPos.y + this.addcenter_y;
            // The target is set to its initial height plus the clamped offset, so it stays within
            // -9..2.7 of where InitPosition found it.
            curTargetPos.y = this.initTargetPos.y + this.addcenter_y;

            this.transform.position = curPos;
            targetObj.transform.position = curTargetPos;

            // チクチク移動止める
            this.udpow *= CameraController.ATTENUATION_RATE;
        }

        // zの値が変わったらキックする
        if (this.old_original_z != this.original.z)
        {
            this.old_original_z = this.original.z;
            // Forcing a small rotation pass re-clamps the pitch against ANGLE_Y_MIN_CAlC, which
            // depends on both zoom and target height; -1 raises angle_y by 1, since it is
            // subtracted.
            if (this.rotateYpow == 0)
            {
                this.rotateYpow = -1.0f;
            }
        }

        if (this.old_tgt_pos_y != this.targetObj.transform.position.y)
        {
            // Same for target height changes, whether made by the pinch above or elsewhere.
            this.old_tgt_pos_y = this.targetObj.transform.position.y;
            if (this.rotateYpow == 0)
            {
                this.rotateYpow = -1.0f;
            }
        }

        if (this.rotateXpow != 0 || this.rotateYpow != 0)
        {
            // 移動速度を制限
            float ms_x = mvLimit(rotateXpow, CameraController.MAX_ROTATION_SPEED_X);
            float ms_y = mvLimit(rotateYpow, CameraController.MAX_ROTATION_SPEED_Y);

            this.angle_x += ms_x;
            // angle_y falls when dragging upward and is clamped to ANGLE_Y_MIN_CAlC..30 before the
            // rotation is rebuilt.
            this.angle_y -= ms_y;

            // Angle_yの値を制限
            if (this.angle_y > CameraController.ANGLE_Y_MAX)
            {
                this.angle_y = CameraController.ANGLE_Y_MAX;
            }
            if (this.angle_y < ANGLE_Y_MIN_CAlC)
            {
                this.angle_y = ANGLE_Y_MIN_CAlC;
            }
            this.transform.rotation = Quaternion.Euler(this.angle_y, this.angle_x, 0);
            // Position is recomputed from the new rotation, so the camera orbits at the same
            // offset.
            this.transform.position = this.transform.rotation * this.original + targetObj.transform.position;
            
            // 画面の動きを減衰
            this.rotateXpow *= CameraController.ATTENUATION_RATE;
            this.rotateYpow *= CameraController.ATTENUATION_RATE;

        }
    }

    private void Tap(Vector3 point)
    {
        return;
    }
}
