// Stand-in for NGUI: tweens (UITweener, TweenPosition). A tween plays once over duration seconds of game time, then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	/// <summary>The tween whose onFinished list is running.</summary>
	public static UITweener current;

	public float duration = 1f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	void Start() { Update(); }

	void Update() {
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor < 1f) {
			OnUpdate(mFactor);
			return;
		}
		mFactor = 1f;
		OnUpdate(1f);
		enabled = false;
		if (current != null) return;
		current = this;
		try {
			EventDelegate.Execute(onFinished);
		} finally {
			current = null;
		}
	}

	/// <summary>Puts the tweened value at this share (0 to 1) of the way.</summary>
	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}
