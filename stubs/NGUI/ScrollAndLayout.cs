// Stand-in for NGUI: scrolling and layout (UIScrollView, UIDragScrollView, UICenterOnChild, UIGrid, SpringPanel, SpringPosition).
using System;
using UnityEngine;

/// <summary>
/// A scroll view moves its panel: the panel's position goes one way and its clipOffset the other.
/// No widget bounds are measured here, so the start of the content is where the panel stood when the view woke.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour {
	public enum DragEffect {
		None,
		Momentum,
		MomentumAndSpring,
	}

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public float momentumAmount = 35f;
	public float scrollWheelFactor = 0.25f;
	// this game's copy of NGUI names the two constants of the momentum step (0.01 and 0.67 in stock NGUI)
	public float momentumFactor1 = 0.01f;
	public float momentumFactor2 = 0.67f;

	bool mStartKept;
	Vector3 mStartPosition;
	Vector2 mStartOffset;

	void Awake() { KeepStart(); }

	void KeepStart() {
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
		UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
		mStartOffset = panel != null ? panel.clipOffset : Vector2.zero;
	}

	/// <summary>Scrolls back to the start of the content and stops a running spring.</summary>
	public void ResetPosition() {
		if (!NGUITools.GetActive(this)) return;
		KeepStart();
		SpringPanel sp = NGUITools.Existing<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStartPosition;
		UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = mStartOffset;
	}

	/// <summary>Pulls the content back inside the panel; true if it moved. Without measured bounds it never has to.</summary>
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical) { return false; }

	/// <summary>Places the content after the scroll bars moved; there are no scroll bars here.</summary>
	public void UpdatePosition() {}

	/// <summary>Places the scroll bars after the content moved; there are no scroll bars here.</summary>
	public void UpdateScrollbars() {}
}

public class UIDragScrollView : MonoBehaviour {
	UIScrollView mScroll;

	/// <summary>The scroll view that drags on this object move; the nearest one above it unless set.</summary>
	public UIScrollView scrollView {
		get { return mScroll; }
		set { mScroll = value; }
	}

	void Start() {
		if (mScroll == null) mScroll = GetComponentInParent<UIScrollView>();
	}
}

public class UICenterOnChild : MonoBehaviour {
	GameObject mCenteredObject;

	public float springStrength = 8f;

	/// <summary>Called when the panel has arrived.</summary>
	public SpringPanel.OnFinished onFinished;

	public GameObject centeredObject { get { return mCenteredObject; } }

	bool mStarted;

	void Start() {
		mStarted = true;
		Recenter();
	}

	void OnEnable() {
		if (mStarted) Recenter();
	}

	// centres the child nearest the middle of the panel, as NGUI does when it starts and when it is enabled again
	void Recenter() {
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		Transform closest = null;
		float min = float.MaxValue;
		foreach (Transform t in transform) {
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 d = panel.transform.InverseTransformPoint(t.position) - panel.LocalCenter();
			float distance = d.x * d.x + d.y * d.y;
			if (distance < min) {
				min = distance;
				closest = t;
			}
		}
		CenterOn(closest);
	}

	/// <summary>Springs the panel so that the target comes to the centre of its visible region.</summary>
	public void CenterOn(Transform target) {
		if (target == null) return;
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel == null) return;
		Transform pt = panel.transform;
		Vector3 offset = pt.InverseTransformPoint(target.position) - panel.LocalCenter();
		offset.z = 0f;
		mCenteredObject = target.gameObject;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}

/// <summary>Lays its children out in a row, cellWidth apart, when it starts and when it is enabled again.</summary>
public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;

	public void Reposition() {
		int x = 0;
		foreach (Transform t in transform) {
			t.localPosition = new Vector3(cellWidth * x, 0f, t.localPosition.z);
			++x;
		}
	}

	void Start() {
		Reposition();
		enabled = false;
	}

	void Update() {
		Reposition();
		enabled = false;
	}
}

/// <summary>Moves a panel to a target position with a spring, frame by frame, shifting its clipOffset the other way.</summary>
public class SpringPanel : MonoBehaviour {
	public delegate void OnFinished();

	/// <summary>The spring whose onFinished is running.</summary>
	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = NGUITools.Existing<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update() {
		Vector3 before = transform.localPosition;
		Vector3 after = before + (target - before) * SpringLerp(strength, Time.deltaTime);
		Vector3 left = after - target;
		bool arrived = left.x * left.x + left.y * left.y + left.z * left.z < 0.01f;
		if (arrived) {
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = NGUITools.Existing<UIPanel>(gameObject);
		if (panel != null) {
			Vector2 cr = panel.clipOffset;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipOffset = cr;
		}
		if (arrived && onFinished != null) {
			current = this;
			try {
				onFinished();
			} finally {
				current = null;
			}
		}
	}

	// the share of the way covered in deltaTime, as NGUIMath.SpringLerp steps it by milliseconds
	static float SpringLerp(float strength, float deltaTime) {
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = (int)Math.Round(deltaTime * 1000f);
		double step = Math.Min(1.0, Math.Max(0.0, 0.001 * strength));
		return (float)(1.0 - Math.Pow(1.0 - step, ms));
	}
}

/// <summary>NGUI's spring for one object; nothing here starts one, so current stays null.</summary>
public class SpringPosition : MonoBehaviour {
	/// <summary>The spring whose onFinished is running.</summary>
	public static SpringPosition current;
}
