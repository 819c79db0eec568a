/*
 * Runs an open/close state machine for a child scene element on top of an animator controller.
 * StartSceneChild and EndSceneChild only post a request. Each frame, UpdateSceneChild turns a
 * request into an End_bool animator value and a play state. It then moves to Open once the
 * animation is no longer active, or to None once IsWaitCheck reports the close is done.
 * scChangeTrg is true for exactly one update after any state change.
 */
using UnityEngine;

public class SceneChildControll : AnimatorPlayController
{
	const string END_BOOL = "End_bool";

	public enum SceneChildState
	{
		None = 0,
		OpenRequest,		// 0x01
		OpenPlay,
		Open,
		CloseRequest,		// 0x04
		ClosePlay,
	}
	
	public SceneChildState scState = SceneChildState.None;
	SceneChildState oldState = SceneChildState.None;

	public bool scChangeTrg = false;

	public UIButton endBtn;

	public System.Action endBtnAction = null;

	public bool IsSceneChildActive
	{
		get
		{
			// Any state other than None counts as active; in None it still reports active until
			// IsWaitCheck becomes true.
			if(scState != SceneChildState.None)
			{
				return true;
			}

			return !IsWaitCheck;
		}
	}
	public bool IsSceneChildActive2
	{
		get
		{
			// True only during transitions, meaning the request and play states; false when
			// inactive, None or Open.
			if(gameObject.activeInHierarchy == false) return false;

			if(scState == SceneChildState.None) return false;
			if(scState == SceneChildState.Open) return false;
			return true;
		}
	}

	bool isInitSceneChildControll = false;

	public void InitSceneChildControll()
	{
		if(isInitSceneChildControll)
		{
			return;
		}

		isInitSceneChildControll = true;

		InitAnimatorPlayController();

		// endBtn is optional; without it no click handler is added.
		if(endBtn)
		{
			EventDelegate.Add(endBtn.onClick, new EventDelegate.Callback(OnClickEndDelegate));
		}
	}

	private void Awake()
	{
		InitSceneChildControll();
	}

	protected void UpdateSceneChild()
	{
		// An inactive object logs an error and returns without advancing the state or clearing
		// scChangeTrg.
		if(gameObject.activeInHierarchy == false)
		{
			Debug.LogError("gameObject.activeInHierarchy=false");
			return;
		}

		UpdateAnimatorPlayController();

		// A request becomes its play state in one update, and the play state resolves on a later
		// one, so opening takes at least two updates to reach Open.
		if(scState == SceneChildState.OpenRequest)
		{
			Debug.Log("scState == SceneChildState.OpenRequest");
			SetBool(END_BOOL, false);
			scState = SceneChildState.OpenPlay;
		}
		else if(scState == SceneChildState.CloseRequest)
		{
			Debug.Log("scState == SceneChildState.CloseRequest");
			SetBool(END_BOOL, true);
			scState = SceneChildState.ClosePlay;
		}
		else if(scState == SceneChildState.OpenPlay)
		{
			if(IsActive == false)
			{
				scState = SceneChildState.Open;
			}
		}
		else if(scState == SceneChildState.ClosePlay)
		{
			if(IsWaitCheck)
			{
				scState = SceneChildState.None;
			}
		}

		// Reset before the comparison so the trigger lasts only one call.
		scChangeTrg = false;
		if(oldState != scState)
		{
			oldState = scState;
			scChangeTrg = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		UpdateSceneChild();
	}

	public virtual void StartSceneChild()
	{
		scState = SceneChildState.OpenRequest;
	}
	public virtual void EndSceneChild()
	{
		scState = SceneChildState.CloseRequest;
	}

	public void OnClickEndDelegate()
	{
		// A custom end action replaces the default close only when endBtn is assigned and the
		// action is set.
		if(endBtn && endBtnAction != null)
		{
			endBtnAction();
		}
		else
		{
			EndSceneChild();
		}
	}
}
