/*
 * Drives a character's Unity Animator by swapping RuntimeAnimatorController assets, which are
 * loaded asynchronously by resource name and cached per name. SetAnimator must be called first: it
 * stores the Animator, starts loading the initial controller and queues it. playMotion only queues
 * a name, and Update applies it once that controller has loaded. Update then watches the base
 * layer and switches any other controller back to the initial one when the state "Base Layer.Wait"
 * is reached. playMotionBase fires "<name>_trg" triggers, with an optional "<name>_int" integer,
 * and marks playback as running so Update can detect when it settles back into Wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class KotodamaAnimator : MonoBehaviour
{
	// 巷に溢れたものから抜粋
	public enum BaseAnimationList
	{
		Wait,

		// 楽曲開始
		AuditionStart,
		// アピールターン
		AppealStart,

		// ターン終了時
		TurnEnd,

		// ダメージ
		Damage,

		// 自身発光
		AppealVictory,
		// 対象が喜ぶ
		AppealDefeat,

		// 結果画面クリア時
		AuditionClear,
		// 結果画面敗北
		AuditionFailure,

		// AP用指示
		AppealStartNPC,

		// ステージのターン切替え時に実行
		TurnChange,

		// 爆弾回避成功
		BombAction,
		// 曲開始演出
		BurstStart,
		// 曲終了演出
		BurstEnd,

		// 爆弾成功演出
		FinishingDraw,

		ChangeCosIn,
		ChangeCosIn02,
		ChangeCosOut,
	};

	/// <summary>
	/// Names come back in declaration order and the enum has no explicit values, so indexing this
	/// array with (int)b_motion yields that member's name.
	/// </summary>
	string[] baseMotionName = System.Enum.GetNames(typeof(BaseAnimationList));

	private Animator animComponent;
	// 自動でPlayInitMotionに戻らないか
	public bool IsNotAutoReposit { set; get; }

	/// <summary>
	/// Refreshed only in Update while scenePlay is true, so NowFrame, TotalFrame and NormalizedTime
	/// report the last sampled frame.
	/// </summary>
	private AnimatorStateInfo currentBaseState;

	/// <summary>
	/// One entry per resource name; the first request creates the entry and starts its load, and
	/// later requests reuse it.
	/// </summary>
	private Dictionary<string, AnimatorInfo> animatorData = new Dictionary<string, AnimatorInfo>();
	private string initMotionName = string.Empty;
	private string nowMotionName = string.Empty;
	private string requestMotionName = string.Empty;

	private bool scenePlay = false;
	// シーンの再生速度が0だとTriggerが遷移しなくなるので底上げする
	private bool scenePlayBaseFlag = false;
	// 100%再生終了通知[曲中は入らない]
	private int scenePlayOldHash = -1;

	public bool IsScenePlay
	{
		get { return this.scenePlay; }
	}

	public float NowFrame
	{
		get
		{
			// Seconds into the current state, loops included: a 2 s state at normalizedTime 1.5
			// gives 3.0.
			return (!this.IsScenePlay) ? 0f : (this.currentBaseState.normalizedTime * this.currentBaseState.length);
		}
	}

	public float TotalFrame
	{
		get
		{
			return (!this.IsScenePlay) ? 0f : this.currentBaseState.length;
		}
	}

	public float NormalizedTime
	{
		get
		{
			return (!this.IsScenePlay) ? 0f : this.currentBaseState.normalizedTime;
		}
	}

	int idleState = Animator.StringToHash("Base Layer.Wait");
	bool is_start = false;

	public bool IsStart
	{
		get
		{
			// Once true it is cached and never rechecked; a failed load also counts, since the
			// load callback sets isLoadingFinish either way.
			if (is_start)
			{
				return true;
			}
			if (animatorData.Count == 0)
			{
				return false;
			}
			if (!animatorData.ContainsKey(initMotionName))
			{
				return false;
			}
			is_start = animatorData[initMotionName].isLoadingFinish;
			return is_start;
		}
	}
	void Awake()
    {
    }

	// Use this for initialization
	void Start()
	{

	}

	// 初期モーフを設定
	public void SetAnimator(Animator set_animator, string init_motion_name)
	{
		this.animComponent = set_animator;

		// 表示されていないもので動かす為に
		this.animComponent.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		this.animComponent.applyRootMotion = false;
		this.initMotionName = init_motion_name;
		this.nowMotionName = this.initMotionName;
		this.LoadAnimation(this.nowMotionName);
		this.playMotion(this.nowMotionName);
	}

	// 再生
	public bool playMotionBase(BaseAnimationList b_motion)
	{
		return playMotionBase(b_motion, -1);
	}

	public bool playMotionBase(BaseAnimationList b_motion, int param)
	{
		// E.g. AppealStart with param 3 sets trigger "AppealStart_trg" and integer
		// "AppealStart_int" to 3; a negative param sets only the trigger.
		return playMotionBase(this.baseMotionName[(int)b_motion] + "_trg", param);
	}

	public bool playMotionBase(string trg, int param)
	{
		this.animComponent.SetTrigger(trg);
		if (param >= 0)
		{
			string param_name = trg.Replace("_trg", "_int");
			this.animComponent.SetInteger(param_name, param);
		}

		this.scenePlay = true;
		this.scenePlayBaseFlag = false;
		// The trigger is consumed only on a later Animator update, so the hash from before it is
		// kept; Update treats a change from this hash as the motion having started.
		this.scenePlayOldHash = this.animComponent.GetCurrentAnimatorStateInfo(0).fullPathHash;
		return true;
	}

	public bool playMotionBool(string trg, bool flag)
	{
		// Sets the parameter only; scenePlay and the return-to-Wait tracking are left as they are.
		this.animComponent.SetBool(trg, flag);
		return true;
	}
	public bool playInitMotion()
	{
		return playMotion(this.initMotionName);
	}

	public bool playMotion(string file_name)
	{
		this.requestMotionName = file_name;
		return true;
	}

	public void LoadAnimation(string file_name)
	{
		this.GetAnimatorInfo(file_name);
	}

	private AnimatorInfo GetAnimatorInfo(string file_name)
	{
		if (!this.animatorData.ContainsKey(file_name))
		{
			this.animatorData.Add(file_name, new AnimatorInfo(file_name));
		}
		return this.animatorData[file_name];
	}

	private bool playMotionUpdate(string file_name)
	{
		AnimatorInfo motion_info = this.GetAnimatorInfo(file_name);

		// 読み込んだかどうか
		if (!motion_info.isLoadingFinish)
		{
			return false;
		}

		// 正常に読み込めたか
		if (!motion_info.isSuccess)
		{
			return false;
		}

		if (this.animComponent == null)
		{
			return false;
		}

		this.animComponent.runtimeAnimatorController = motion_info.animatorController;
		this.nowMotionName = file_name;

		// Any controller other than the initial one counts as playing, so Update will watch for
		// Wait and switch back; switching to the initial controller ends playback.
		if (nowMotionName.CompareTo(this.initMotionName) != 0)
		{
			this.scenePlay = true;
		}
		else
		{
			this.scenePlay = false;
		}

		return true;
	}

	// Update is called once per frame
	void Update()
	{
		if (!requestMotionName.CompareTo(string.Empty).Equals(0))
		{
			// While the requested controller is still loading, or its load failed, the request
			// stays queued and the rest of Update is skipped this frame.
			if (!this.playMotionUpdate(this.requestMotionName))
			{
				return;
			}
			requestMotionName = string.Empty;
		}

		if (this.scenePlay)
		{
			// 姿勢に変化があるか
			this.currentBaseState = this.animComponent.GetCurrentAnimatorStateInfo(0);

			// 自動で戻らないなら戻さない
			if (nowMotionName.CompareTo(this.initMotionName).Equals(0))
			{
				if (!this.scenePlayBaseFlag)
				{
					// The state must first leave the one recorded when the trigger fired, or run
					// past its own length; only then is reaching Wait taken as the end, so a
					// trigger fired while already in Wait does not end at once.
					if (this.scenePlayOldHash != this.currentBaseState.fullPathHash)
					{
						this.scenePlayBaseFlag = true;
					}
					if (this.NowFrame > this.TotalFrame)
					{
						this.scenePlayBaseFlag = true;
					}
				}
				else
				{
					if (this.idleState != this.currentBaseState.fullPathHash)
					{
						return;
					}
					this.scenePlay = false;
				}
			}
			else
			{
				// A substituted controller plays until its base layer reaches Wait; then the
				// initial controller is restored and playMotionUpdate clears scenePlay.
				if (this.idleState != this.currentBaseState.fullPathHash)
				{
					return;
				}
  
      // 自動で戻ると面倒なケースがあるので追加
				if (this.IsNotAutoReposit)
				{
          Debug.Log("IsNotAutoReposit");
					return;
				}
          
				this.playMotionUpdate(this.initMotionName);
			}
		}
	}

	public void debugAnimatorControllerChange(RuntimeAnimatorController ac)
	{

		if (this.animComponent)
		{
			// Replaces the controller directly, leaving the cache, nowMotionName and scenePlay
			// untouched.
			this.animComponent.runtimeAnimatorController = ac;
		}
		else
		{
			Debug.Log("this.animComponent");
		}
	}

	public void SetSpeed(float spd)
	{
		animComponent.speed = spd;
	}

	public float GetSpeed()
	{
		return animComponent.speed;
	}

	public float CaptureDebugNormalizedTime(int idx)
	{
		return this.animComponent.GetCurrentAnimatorStateInfo(idx).normalizedTime;
	}

	class AnimatorInfo
	{
		public bool isLoadingFinish;
		public bool isSuccess;
		public string resourceName;
		public RuntimeAnimatorController animatorController;

		public AnimatorInfo(string file_name)
		{
			this.isLoadingFinish = false;
			this.resourceName = file_name;
			// Until LoadFinishDelegate runs, isLoadingFinish stays false and playMotionUpdate
			// keeps refusing this entry.
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
				file_name,
				LoadFinishDelegate,
				CacheLevel.Normal
			);
		}

		void LoadFinishDelegate(ResourceData resData)
		{
			if (!resData.obj)
			{
				Debug.LogError("this.animatorController Faield:" + this.resourceName);
				this.isLoadingFinish = true;
				this.isSuccess = false;
				return;
			}
			Debug.Log("this.animatorController" + this.resourceName);
			this.animatorController = resData.obj as RuntimeAnimatorController;
			this.isLoadingFinish = true;
			this.isSuccess = true;
		}
	}

}
