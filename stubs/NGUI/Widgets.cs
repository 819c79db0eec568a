// Stand-in for NGUI: the widgets (UIRect, UIWidget, UILabel, UISprite, UITexture) and UIPanel. They keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() {}

		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>Anchors the four sides to the target's sides, at these pixel offsets.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) {
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = t;
		rightAnchor.target = t;
		bottomAnchor.target = t;
		topAnchor.target = t;
		leftAnchor.relative = 0f;
		rightAnchor.relative = 1f;
		bottomAnchor.relative = 0f;
		topAnchor.relative = 1f;
		leftAnchor.absolute = left;
		rightAnchor.absolute = right;
		bottomAnchor.absolute = bottom;
		topAnchor.absolute = top;
	}
}

public class UIWidget : UIRect {
	float mAlpha = 1f;
	int mWidth = 100;
	int mHeight = 100;

	public float alpha {
		get { return mAlpha; }
		set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public int width {
		get { return mWidth; }
		set { mWidth = value < 2 ? 2 : value; }
	}

	public int height {
		get { return mHeight; }
		set { mHeight = value < 2 ? 2 : value; }
	}

	public void SetDimensions(int w, int h) {
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget {
	public enum Overflow {
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	string mText = "";

	public Overflow overflowMethod = Overflow.ShrinkContent;

	public string text {
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget {
	float mFillAmount = 1f;

	public string spriteName = "";

	public float fillAmount {
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

/// <summary>A clipping panel. Its clip region is centred on the panel, screen-sized (640x1136) as no scene sets it here.</summary>
public class UIPanel : UIRect {
	Vector2 mClipOffset = Vector2.zero;
	Vector2 mClipCenter = Vector2.zero;
	Vector2 mClipSize = new Vector2(640f, 1136f);

	public Vector2 clipOffset {
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>Bottom-left, top-left, top-right, bottom-right of the visible region, in the panel's local space.</summary>
	public Vector3[] localCorners {
		get {
			float x0 = mClipOffset.x + mClipCenter.x - 0.5f * mClipSize.x;
			float y0 = mClipOffset.y + mClipCenter.y - 0.5f * mClipSize.y;
			float x1 = x0 + mClipSize.x;
			float y1 = y0 + mClipSize.y;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public Vector2 GetViewSize() { return mClipSize; }

	// the centre of the visible region, in the panel's local space
	internal Vector3 LocalCenter() { return new Vector3(mClipOffset.x + mClipCenter.x, mClipOffset.y + mClipCenter.y, 0f); }
}
