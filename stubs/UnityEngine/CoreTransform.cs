// Stand-in for the Unity engine: Transform, the parent/children tree with local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		internal Transform parentTransform;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			// Reading parent can change the tree here, unlike Unity, where it has no side effect:
			// a placeholder still directly under its field owner first gets a new frame with the
			// same name, inserted at its own sibling index between the two, and that frame is
			// returned.
			get {
				// in a prefab, an object a field refers to sat somewhere inside the component's object:
				// asked for its parent, a field's placeholder in a copy gets a frame of its own (same name, same place)
				if (gameObject.fieldOwner != null && parentTransform == gameObject.fieldOwner) {
					GameObject frame = PlayerLoop.NewPlaceholder(gameObject.name, gameObject.live);
					frame.transform.SetParent(parentTransform, false);
					parentTransform.children.Remove(frame.transform);
					parentTransform.children.Insert(parentTransform.children.IndexOf(this), frame.transform);
					SetParent(frame.transform, false);
				}
				return parentTransform;
			}
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			if (parentTransform == newParent) return;
			gameObject.fieldOwner = null;
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool before = gameObject.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			// Only world position and rotation are kept here, and localScale is left unchanged,
			// whereas Unity also adjusts the local scale to keep the world scale.
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			if (before != gameObject.activeInHierarchy) PlayerLoop.ActiveChanged(gameObject, !before);
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// a path of child names split by '/'
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) {
					if (c.gameObject.name == part) { next = c; break; }
				}
				if (next == null) {
					// Under a placeholder, a missing child is created on the fly here, while
					// Unity's Find returns null for any missing child.
					if (!t.gameObject.placeholder) return null;
					next = PlayerLoop.NewPlaceholder(part, t.gameObject.live).transform;
					next.SetParent(t, false);
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 s = lossyScale;
			Vector3 q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
		}
	}
}
