// Stand-in for NGUI: touch handling (UICamera.Notify) and the controls that answer it (UIButton, UIInput, UISlider, UIPopupList).
using System.Collections.Generic;
using UnityEngine;

/// <summary>NGUI's event camera. Nothing is touched here: the host sends an object a touch's messages with Notify (OnPress, OnDrag, OnClick).</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour {
	static int mNotifying;

	/// <summary>Receives the touches that hit no object.</summary>
	public static GameObject fallThrough;

	/// <summary>Sends the message to every script on the object, when the object is active, as NGUI does for a touch.</summary>
	public static void Notify(GameObject go, string funcName, object obj) {
		if (mNotifying > 10) return;
		if (!NGUITools.GetActive(go)) return;
		++mNotifying;
		try {
			go.SendMessage(funcName, obj);
		} finally {
			--mNotifying;
		}
	}
}

public class UIButton : MonoBehaviour {
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	/// <summary>Enabled, and its collider (when it has one) too: a button without them ignores touches.</summary>
	public bool isEnabled {
		get {
			if (!enabled) return false;
			Collider col = gameObject.GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set {
			if (isEnabled == value) return;
			Collider col = gameObject.GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	/// <summary>The sprite shown in the normal state; setting it changes the object's sprite while the button is enabled.</summary>
	public string normalSprite {
		get {
			if (mNormalSprite == null) {
				UISprite sp = gameObject.GetComponent<UISprite>();
				mNormalSprite = sp != null ? sp.spriteName : "";
			}
			return mNormalSprite;
		}
		set {
			mNormalSprite = value;
			UISprite sp = gameObject.GetComponent<UISprite>();
			if (sp != null && isEnabled) sp.spriteName = value;
		}
	}

	protected virtual void OnClick() {
		if (current == null && isEnabled) {
			current = this;
			try {
				EventDelegate.Execute(onClick);
			} finally {
				current = null;
			}
		}
	}
}

public class UIInput : MonoBehaviour {
	/// <summary>The input whose onSubmit list is running.</summary>
	public static UIInput current;

	/// <summary>The input being typed in.</summary>
	public static UIInput selection;

	/// <summary>Shows the value.</summary>
	public UILabel label;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	string mValue = "";

	public string value {
		get { return mValue; }
		set {
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	public bool isSelected {
		get { return selection == this; }
		set {
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	/// <summary>What the Enter key does: runs onSubmit.</summary>
	public void Submit() {
		if (!NGUITools.GetActive(this) || current != null) return;
		current = this;
		try {
			EventDelegate.Execute(onSubmit);
		} finally {
			current = null;
		}
	}
}

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	/// <summary>0 to 1; a change runs onChange.</summary>
	public float value {
		get { return mValue; }
		set {
			float v = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>A drop-down list: a click opens or closes it; picking an item (setting value) closes it, then runs onChange.</summary>
public class UIPopupList : MonoBehaviour {
	/// <summary>The list whose onChange list is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;
	bool mOpen;

	public bool isOpen { get { return mOpen; } }

	public string value {
		get { return mSelectedItem; }
		set {
			mOpen = false;
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (value == null) return;
			UIPopupList old = current;
			current = this;
			try {
				EventDelegate.Execute(onChange);
			} finally {
				current = old;
			}
		}
	}

	// as NGUI: a list that the scene left without a choice takes its first item
	void Start() {
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) value = items[0];
	}

	void OnClick() { mOpen = !mOpen && NGUITools.GetActive(this); }
}
