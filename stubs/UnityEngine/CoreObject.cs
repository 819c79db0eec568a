// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
// A real object tree with components; messages and coroutines are run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		internal void Renew() {
			id = ++nextId;
			destroyed = false;
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }

		public override int GetHashCode() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { PlayerLoop.Destroy(obj, t); }

		public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Applied to the root of whatever object is given; Unity only keeps root objects and
			// warns for a child.
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)PlayerLoop.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object o = PlayerLoop.Clone(original);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}

		public static Object FindObjectOfType(Type type) { return PlayerLoop.FindComponent(type); }

		public static T FindObjectOfType<T>() where T : Object { return (T)PlayerLoop.FindComponent(typeof(T)); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		// a live object of the loaded scenes (prefab assets from Resources are not)
		internal bool live;
		internal bool persistent;
		// stands for scene or prefab content that has no file here: it gives the components and children asked of it
		internal bool placeholder;
		// a copy made by Instantiate (a list item made from its template)
		internal bool clone;
		// a placeholder made for a serialized field of a component of this parent, in a copy (until its parent is asked or changed)
		internal Transform fieldOwner;

		public int layer;
		/// <summary>
		/// Any string is accepted; Unity throws on setting a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool live) {
			this.name = name;
			this.live = live;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (live) PlayerLoop.AddObject(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) PlayerLoop.ActiveChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) { return PlayerLoop.AddComponent(this, type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			// A placeholder adds and returns a missing component instead of giving null as Unity
			// does.
			if (placeholder && PlayerLoop.CanAdd(type)) return PlayerLoop.AddFilled(this, type);
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (!c.destroyed && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] found = GetComponentsInChildren<T>(includeInactive);
			if (found.Length > 0) return found[0];
			// On a placeholder with nothing found, falls back to GetComponent, which adds one.
			return placeholder ? GetComponent<T>() : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) {
				if (!c.destroyed && c is T t) list.Add(t);
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parentTransform) {
				foreach (Component c in t.gameObject.components) {
					if (!c.destroyed && c is T found) return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>
		/// A message no behaviour answers is silently dropped, whereas Unity's default logs an
		/// error that it has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb && !c.destroyed) PlayerLoop.Invoke(mb, methodName, value);
			}
		}

		/// <summary>
		/// Matches the whole name only; Unity also takes a path of names split by slashes.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in PlayerLoop.Objects()) {
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && gameObject != null) PlayerLoop.EnabledChanged(mb);
			}
		}

	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, enabledCalled;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) {
			Coroutine co = PlayerLoop.StartCoroutine(this, (IEnumerator)PlayerLoop.Invoke(this, methodName, null));
			co.method = methodName;
			return co;
		}

		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, routine); }

		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, routine); }

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}
