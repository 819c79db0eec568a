// Stand-in for NGUI: NGUITools, the helper functions the game calls.
using UnityEngine;

public static class NGUITools {
	/// <summary>Tells the widgets under the object that its parent changed; the widgets here keep no cached parent, so there is nothing to redo.</summary>
	public static void MarkParentAsChanged(GameObject go) {}

	/// <summary>The camera that draws this layer: one with a UICamera first, then any enabled camera; null if none.</summary>
	public static Camera FindCameraForLayer(int layer) {
		int mask = 1 << layer;
		Camera other = null;
		foreach (GameObject go in PlayerLoop.Objects()) {
			if (!go.activeInHierarchy) continue;
			foreach (Camera cam in go.GetComponents<Camera>()) {
				if (!cam.enabled || (cam.cullingMask & mask) == 0) continue;
				if (go.GetComponents<UICamera>().Length > 0) return cam;
				if (other == null) other = cam;
			}
		}
		return other;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	/// <summary>Fits the object's box collider to its widget.</summary>
	public static void UpdateWidgetCollider(GameObject go) {
		if (go == null) return;
		UIWidget w = Existing<UIWidget>(go);
		BoxCollider box = Existing<BoxCollider>(go);
		if (w != null && box != null) box.size = new Vector3(w.width, w.height, 0f);
	}

	// a component the object has; unlike GetComponent, never adds one to a placeholder object
	internal static T Existing<T>(GameObject go) where T : Component {
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}
}
