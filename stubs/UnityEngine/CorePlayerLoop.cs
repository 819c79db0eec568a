// Stand-in for the Unity player's loop: components added and messaged in Unity's order
// (Awake, OnEnable, Start, Update, coroutines, LateUpdate, OnDisable, OnDestroy), coroutines,
// destroying and cloning objects, and loading scenes from a table of builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class PlayerLoop {
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly MethodInfo MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", AllInstance);
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		// Awake/OnEnable wait while a scene is being built, as Unity calls them after the scene is read
		static List<MonoBehaviour> pendingAwake;
		static int fillDepth = -1;
		static readonly List<Type> fillStack = new List<Type>();

		internal static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();

		/// <summary>Game time that one frame advances.</summary>
		public static float frameStep = 1f / 30f;

		/// <summary>Exceptions thrown by the game's messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		/// <summary>The lists that scenes and prefabs fill in the inspector, by "ComponentType.field": the number of objects,
		/// and the name before each one's number (default: the field's name); set by the host.</summary>
		public static readonly Dictionary<string, string> sceneLists = new Dictionary<string, string>();

		/// <summary>The values that scenes give in the inspector to the object made for a field, by "ComponentType.field.member"; set by the host.</summary>
		public static readonly Dictionary<string, string> sceneValues = new Dictionary<string, string>();

		/// <summary>The fields, by "ComponentType.field", whose object the scene shares: "" the one it holds once (the first made of that type),
		/// or the name of another field of the component, on whose object this one is too; set by the host.</summary>
		public static readonly Dictionary<string, string> sceneShared = new Dictionary<string, string>();

		/// <summary>Where the scenes put the object made for a field, by "ComponentType.field": "x y" from its owner, in pixels;
		/// the items of a list stand that far apart, the first at the owner's place; set by the host.</summary>
		public static readonly Dictionary<string, string> scenePlaces = new Dictionary<string, string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;

		// ---- the host's part ----

		/// <summary>Adds a scene to the build list; its builder creates the scene's root objects.</summary>
		public static void RegisterScene(string name, Action builder) {
			sceneNames.Add(name);
			sceneBuilders[name] = builder;
		}

		public static IList<string> scenes { get { return sceneNames; } }

		/// <summary>Adds a component as a scene gives it: its unassigned reference fields get objects.</summary>
		public static Component AddSceneComponent(GameObject go, Type type) { return AddFilled(go, type); }

		internal static Component AddFilled(GameObject go, Type type) {
			if (fillDepth >= 0) return AddComponent(go, type);
			fillDepth = 0;
			try {
				return AddComponent(go, type);
			} finally {
				fillDepth = -1;
			}
		}

		/// <summary>Destroys every object, forgets the build list and the time: a fresh player.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parentTransform == null) DestroyNow(go);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			errors.Clear();
			pendingLoads.Clear();
			pendingAwake = null;
			quitRequested = false;
			Time.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			WWW.pending.Clear();
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame() {
			while (pendingLoads.Count > 0) {
				AsyncOperation op = pendingLoads[0];
				if (!op.allowSceneActivation) {
					op.progress = 0.9f;
					break;
				}
				pendingLoads.RemoveAt(0);
				LoadNow(op.sceneIndex, op.additive);
				op.isDone = true;
				op.progress = 1f;
			}
			Time.Advance(frameStep);
			WWW.WaitPending();

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.started && mb.awoken && Runs(mb)) {
					mb.started = true;
					object r = Invoke(mb, "Start", null);
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && Runs(mb)) Invoke(mb, "Update", null);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.stepFrame != Time.frameCount) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && Runs(mb)) Invoke(mb, "LateUpdate", null);
			}
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value <= Time.time) {
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
		}

		public static IEnumerable<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToArray(); }

		// ---- scenes ----

		internal static int SceneIndex(string name) {
			int i = sceneNames.IndexOf(name);
			if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list");
			return i;
		}

		// the frame a scene was last loaded in
		static int sceneFrame;

		/// <summary>A scene has been built and has run its first frame (what appears now was not in the scene file).</summary>
		internal static bool SceneRunning { get { return pendingAwake == null && Time.frameCount > sceneFrame + 1; } }

		internal static void LoadNow(int index, bool additive) {
			string name = sceneNames[index];
			sceneFrame = Time.frameCount;
			if (!additive) {
				foreach (GameObject go in objects.ToArray()) {
					if (go.transform.parentTransform == null && !go.persistent && !go.destroyed) DestroyNow(go);
				}
				destroyQueue.RemoveAll(d => d.Key.destroyed);
				Application.loadedLevel = index;
				Application.loadedLevelName = name;
			}
			List<MonoBehaviour> outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			try {
				sceneBuilders[name]();
			} finally {
				List<MonoBehaviour> awake = pendingAwake;
				pendingAwake = outer;
				foreach (MonoBehaviour mb in awake) {
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
				}
			}
		}

		// ---- components and messages ----

		internal static void AddObject(GameObject go) { objects.Add(go); }

		internal static bool CanAdd(Type type) {
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform) && !type.ContainsGenericParameters;
		}

		// the new component is on the object before the ones it requires are added (and awoken), so that they find it
		internal static Component AddComponent(GameObject go, Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
					if (t != null && go.components.All(x => x.destroyed || !t.IsInstanceOfType(x)) && CanAdd(t)) AddComponent(go, t);
				}
			}
			if (fillDepth >= 0) Fill(c);
			if (c is MonoBehaviour mb) {
				behaviours.Add(mb);
				if (go.live && go.activeInHierarchy) {
					if (pendingAwake != null) pendingAwake.Add(mb);
					else Awaken(mb);
				}
			}
			return c;
		}

		static void Awaken(MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (!mb.destroyed && mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) {
				mb.enabledCalled = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.live && mb.gameObject.activeInHierarchy; }

		internal static void ActiveChanged(GameObject go, bool nowActive) {
			if (!go.live) return;
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) {
				if (mb.gameObject.activeInHierarchy != nowActive) continue;
				if (nowActive) {
					if (pendingAwake != null && !mb.awoken) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); }
					else Awaken(mb);
				} else {
					StopCoroutines(mb, null);
					if (mb.enabledCalled) {
						mb.enabledCalled = false;
						Invoke(mb, "OnDisable", null);
					}
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb) {
			if (!mb.gameObject.live || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled) Awaken(mb);
			else if (mb.enabledCalled) {
				mb.enabledCalled = false;
				Invoke(mb, "OnDisable", null);
			}
		}

		/// <summary>Calls a message method by name if the behaviour has one; exceptions are logged and kept, as Unity does.</summary>
		public static object Invoke(MonoBehaviour mb, string method, object arg) {
			MethodInfo m = Message(mb.GetType(), method, arg);
			if (m == null) return null;
			try {
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
				return null;
			}
		}

		static MethodInfo Message(Type type, string method, object arg) {
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, method + (arg == null ? "" : ":" + arg.GetType().Name));
			if (messages.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(AllInstance | BindingFlags.DeclaredOnly)) {
					if (m.Name != method || m.IsGenericMethod) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1 || (ps.Length == 1 && (arg == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(arg)))) continue;
					found = m;
					break;
				}
			}
			messages[key] = found;
			return found;
		}

		static void Report(Exception e) {
			errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		// ---- serialized references ----

		/// <summary>An object standing for scene or prefab content that has no file here (the Player fills a scene's lists with them).</summary>
		public static GameObject NewPlaceholder(string name, bool live) {
			GameObject go = new GameObject(name, live);
			go.placeholder = true;
			return go;
		}

		static bool Serialized(FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (f.IsDefined(typeof(HideInInspector), true)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// gives each unassigned serialized field what a scene would: objects, empty strings, arrays and lists
		static void Fill(Component c) {
			if (fillDepth > 6 || fillStack.Contains(c.GetType())) return;
			fillStack.Add(c.GetType());
			fillDepth++;
			try {
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly)) {
						object now = f.GetValue(c);
						// a list that the scene fills may start empty
						if (!Serialized(f) || unassigned.Contains(t.Name + "." + f.Name) || (now != null && !(now is ICollection l && l.Count == 0 && sceneLists.ContainsKey(c.GetType().Name + "." + f.Name)))) continue;
						object v = FillValue(c, f.FieldType, f.Name);
						if (v != null) f.SetValue(c, v);
					}
				}
			} finally {
				fillDepth--;
				fillStack.RemoveAt(fillStack.Count - 1);
			}
		}

		static object FillValue(Component owner, Type type, string name) {
			if (type == typeof(string)) return "";
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) {
				// empty, or the objects the scene fills it with
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				string[] size = sceneLists.TryGetValue(owner.GetType().Name + "." + name, out string entry) ? entry.Split(' ') : new[] { "0" };
				Array items = Array.CreateInstance(element, int.Parse(size[0]));
				for (int i = 0; i < items.Length; i++) {
					GameObject item = NewPlaceholder((size.Length > 1 ? size[1] : name) + (i + 1), owner.gameObject.live);
					item.transform.SetParent(owner.transform, false);
					item.transform.localPosition = Place(owner, name) * i;
					items.SetValue(element == typeof(GameObject) ? (object)item : SceneValues(owner, name, AddComponent(item, element)), i);
				}
				if (type.IsArray) return items;
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			if (type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null) {
				return Activator.CreateInstance(type);
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
				sceneShared.TryGetValue(owner.GetType().Name + "." + name, out string shared);
				if (typeof(Component).IsAssignableFrom(type)) {
					// a reference to a part of the same scene object, or to the one the scene shares
					Component existing = owner.gameObject.GetComponents<Component>().FirstOrDefault(x => type.IsInstanceOfType(x) && x != owner)
						?? FindInParents(owner, type) ?? (shared == "" ? FindInScene(type) : null);
					if (existing != null) return existing;
					if (!CanAdd(type) || fillStack.Contains(type)) return null;
				}
				// on the object made for the other field it shares, or its own
				GameObject child = owner.transform.children.Select(t => t.gameObject).FirstOrDefault(go => !string.IsNullOrEmpty(shared) && go.name == shared);
				if (child == null) {
					child = NewPlaceholder(name, owner.gameObject.live);
					child.transform.SetParent(owner.transform, false);
					child.transform.localPosition = Place(owner, name);
					if (owner.gameObject.clone) child.fieldOwner = owner.transform;
				}
				// an object the scene holds hidden until the code shows it
				if (sceneValues.TryGetValue(owner.GetType().Name + "." + name + ".active", out string active)) child.SetActive(bool.Parse(active));
				if (type == typeof(GameObject)) return child;
				if (type == typeof(Transform)) return child.transform;
				return SceneValues(owner, name, AddComponent(child, type));
			}
			return null;
		}

		static Vector3 Place(Component owner, string name) {
			if (!scenePlaces.TryGetValue(owner.GetType().Name + "." + name, out string place)) return Vector3.zero;
			string[] xy = place.Split(' ');
			return new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
		}

		// the values the scene gives to the component made for a field (or for each item of a list)
		static Component SceneValues(Component owner, string name, Component made) {
			foreach (KeyValuePair<string, string> value in sceneValues.Where(p => p.Key.StartsWith(owner.GetType().Name + "." + name + "."))) {
				FieldInfo vf = made.GetType().GetField(value.Key.Substring(owner.GetType().Name.Length + name.Length + 2), AllInstance);
				vf.SetValue(made, vf.FieldType.IsEnum ? Enum.Parse(vf.FieldType, value.Value) : Convert.ChangeType(value.Value, vf.FieldType, System.Globalization.CultureInfo.InvariantCulture));
			}
			return made;
		}

		/// <summary>The fields that the scenes leave unassigned, by "Type.field" (the host fills it).</summary>
		public static readonly HashSet<string> unassigned = new HashSet<string>();

		// the first of that type in the loaded scene (not in the objects kept from earlier scenes)
		static Component FindInScene(Type type) {
			return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.persistent).SelectMany(o => o.components).FirstOrDefault(x => !x.destroyed && type.IsInstanceOfType(x));
		}

		static Component FindInParents(Component c, Type type) {
			for (Transform t = c.transform.parentTransform; t != null; t = t.parentTransform) {
				foreach (Component x in t.gameObject.components) {
					if (!x.destroyed && type.IsInstanceOfType(x)) return x;
				}
			}
			return null;
		}

		// ---- finding ----

		internal static Object FindComponent(Type type) {
			foreach (GameObject go in objects) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				foreach (Component c in go.components) {
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}

		// ---- destroying ----

		internal static void Destroy(Object obj, float delay) {
			if (Object.IsNull(obj)) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj) {
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool wasActive = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
				go.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Transform t) {
				DestroyNow(t.gameObject);
			} else if (obj is Component c) {
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c, bool active) {
			if (c is MonoBehaviour mb) {
				StopCoroutines(mb, null);
				if (active && mb.enabledCalled) {
					mb.enabledCalled = false;
					Invoke(mb, "OnDisable", null);
				}
				if (mb.awoken) Invoke(mb, "OnDestroy", null);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- cloning (Instantiate) ----

		internal static Object Clone(Object original) {
			if (original is GameObject go) return CloneTree(go);
			if (original is Component c) {
				GameObject copy = CloneTree(c.gameObject);
				int i = c.gameObject.components.IndexOf(c);
				return copy.components[i];
			}
			Object o = (Object)MemberwiseClone.Invoke(original, null);
			o.Renew();
			return o;
		}

		static GameObject CloneTree(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<MonoBehaviour> made = new List<MonoBehaviour>();
			GameObject copy = CopyObjects(original, null, map, made);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.localPosition;
			foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
				if (pair.Value is Component c) Remap(c, map);
			}
			foreach (MonoBehaviour mb in made) {
				behaviours.Add(mb);
			}
			foreach (MonoBehaviour mb in made) {
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
			}
			return copy;
		}

		static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> made) {
			GameObject dst = new GameObject(src.name, true);
			dst.placeholder = src.placeholder;
			dst.clone = true;
			dst.layer = src.layer;
			dst.tag = src.tag;
			if (!src.activeSelf) dst.SetActive(false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)MemberwiseClone.Invoke(c, null);
				n.Renew();
				n.gameObject = dst;
				if (n is MonoBehaviour mb) {
					mb.awoken = mb.started = mb.enabledCalled = false;
					made.Add(mb);
				}
				dst.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyObjects(child.gameObject, dst.transform, map, made);
			return dst;
		}

		// references into the copied tree point at the copies; lists and arrays are the copy's own
		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly)) {
					if (f.IsStatic || f.IsInitOnly) continue;
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
					else if (v is Array a && !(v is string)) {
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++) {
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
						}
						f.SetValue(c, copy);
					} else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						IList copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
						f.SetValue(c, copy);
					}
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine(owner, routine);
			if (routine == null) {
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which) {
			foreach (Coroutine co in coroutines) {
				if (co.owner == owner && (which == null || which == co || co.routines.Contains(which) || Equals(co.method, which))) co.done = true;
			}
		}

		static void Step(Coroutine co) {
			co.stepFrame = Time.frameCount;
			while (!co.done) {
				if (!Ready(co)) return;
				co.waitFor = null;
				IEnumerator top = co.routines[co.routines.Count - 1];
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Report(e);
					co.done = true;
					return;
				}
				if (co.done) return;
				if (!moved) {
					co.routines.RemoveAt(co.routines.Count - 1);
					if (co.routines.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) {
					co.routines.Add(nested);
					continue;
				}
				co.waitFor = y;
				co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				if (!(y is Coroutine) && !(y is WWW) && !(y is AsyncOperation)) return;
			}
		}

		static bool Ready(Coroutine co) {
			object w = co.waitFor;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is Coroutine c) return c.done;
			if (w is WWW www) return www.isDone;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly List<IEnumerator> routines = new List<IEnumerator>();
		internal bool done;
		internal object waitFor;
		internal float waitUntil;
		internal int stepFrame = -1;
		internal string method;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			if (routine != null) routines.Add(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
		internal int sceneIndex;
		internal bool additive;

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Time {
		public static float deltaTime { get; private set; }

		public static float time { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Advance(float step) {
			deltaTime = step;
			time += step;
			frameCount++;
		}

		internal static void Reset() {
			deltaTime = 0;
			time = 0;
			frameCount = 0;
		}
	}
}
