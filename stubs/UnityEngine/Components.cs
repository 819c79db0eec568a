// Stand-in for part of the Unity engine: the built-in components that the game adds and reads
// (Animator, audio, Camera, Light, renderers, colliders, NetworkView, GUILayer). They keep the
// values set on them; nothing is drawn, played or simulated.
//
// The Animator has no controller asset to read, so it keeps a small state machine of its own:
// each layer rests in the state "Base Layer.Wait" (tag "Wait"; an Animator made while the scene runs
// first plays "Entry"); a trigger, or a parameter whose value changes, plays on the base layer a state
// named and tagged after that parameter; once that state has been seen and has run its length, the
// layer is back in Wait. normalizedTime grows with animator time (game time times speed), so code that
// waits for a state to end, or for the Wait state, goes on. The controller's own tags ("Count", "Close",
// "ScenePlay"...) are the names the game hashes (StringToHash), but for those of waiting and off states:
// a playing state shows them in turn, one a frame, and lasts ClipLength or, if longer, long enough to
// show each once. The host may name one more part of a controller: restTag, the tag of the state an
// animator rests in before a parameter turns something on, and again once the bool that turned it on
// turns off.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {

	public enum AnimatorCullingMode {
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public class RuntimeAnimatorController : Object {
	}

	public struct AnimatorStateInfo {
		internal int pathHash;
		internal int tag;
		internal float time;
		internal float clipLength;

		public int fullPathHash { get { return pathHash; } }

		public int tagHash { get { return tag; } }

		public float normalizedTime { get { return time; } }

		public float length { get { return clipLength; } }
	}

	public class Animator : Behaviour {
		// how long every state's clip lasts, in seconds of animator time
		internal const float ClipLength = 1f;

		class Layer {
			public int pathHash;
			public int tagHash;
			public bool waiting;
			public float enteredAt;
			public int enteredFrame;
			public bool seen;
		}

		// the state lives in one object, so that a copy made by Instantiate sees it is not its own
		class State {
			public Animator owner;
			public Dictionary<int, bool> bools = new Dictionary<int, bool>();
			public Dictionary<int, int> ints = new Dictionary<int, int>();
			public Dictionary<int, float> floats = new Dictionary<int, float>();
			public Dictionary<int, float> weights = new Dictionary<int, float>();
			public readonly List<Layer> layers = new List<Layer>();
			public float clock;
			public float clockAt;
			public bool offRest = true;
			// the bool that turned the animator out of its resting state
			public int restLeftBy;
		}

		State state;
		float speedValue = 1f;
		// made while the scene runs (a window or part the code shows): it plays its controller's entry before it waits
		readonly bool entry = PlayerLoop.SceneRunning;
		RuntimeAnimatorController controller;

		/// <summary>The host's part (what the scene's controller holds): the tag of the state this animator rests in
		/// before a parameter turns something on, and again once the bool that turned it on turns off; none: "Wait".
		/// A property: a field would be filled by the scene builder with "", a tag no state has.</summary>
		public string restTag { get; set; }

		public bool applyRootMotion { get; set; }

		public AnimatorCullingMode cullingMode { get; set; } = AnimatorCullingMode.AlwaysAnimate;

		// the names the game's code hashes are its states' tags: a playing state shows its own tag and, frame by frame,
		// each of those that does not name a waiting or off state, so that code waiting for a state's tag goes on
		static readonly List<int> gameTags = new List<int>();

		public static int StringToHash(string name) {
			int hash = Hash(name);
			if (!name.Contains("Wait") && !name.Contains("WAIT") && name != "OFF" && !gameTags.Contains(hash)) gameTags.Add(hash);
			return hash;
		}

		// Unity's hash: the CRC-32 of the name
		static int Hash(string name) {
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) {
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		State S {
			get {
				if (state == null || !ReferenceEquals(state.owner, this)) {
					State s = new State { owner = this, clockAt = Time.time };
					if (state != null) {
						s.bools = new Dictionary<int, bool>(state.bools);
						s.ints = new Dictionary<int, int>(state.ints);
						s.floats = new Dictionary<int, float>(state.floats);
						s.weights = new Dictionary<int, float>(state.weights);
						s.offRest = state.offRest;
						s.restLeftBy = state.restLeftBy;
					}
					state = s;
				}
				return state;
			}
		}

		// animator time: game time scaled by speed
		float Clock() {
			State s = S;
			s.clock += (Time.time - s.clockAt) * speedValue;
			s.clockAt = Time.time;
			return s.clock;
		}

		Layer LayerAt(int index) {
			State s = S;
			while (s.layers.Count <= index) {
				Layer l = new Layer();
				s.layers.Add(l);
				Enter(l, s.layers.Count - 1, entry && s.layers.Count == 1 ? "Entry" : null, s.clock);
			}
			return s.layers[index];
		}

		static void Enter(Layer l, int index, string stateName, float now) {
			l.waiting = stateName == null;
			if (l.waiting) stateName = "Wait";
			l.pathHash = Hash((index == 0 ? "Base Layer" : "Layer " + index) + "." + stateName);
			l.tagHash = Hash(stateName);
			l.enteredAt = now;
			l.enteredFrame = Time.frameCount;
			l.seen = false;
		}

		void Play(string stateName, bool toOffRest = false) {
			S.offRest = toOffRest;
			float now = Clock();
			Enter(LayerAt(0), 0, stateName, now);
		}

		public int layerCount { get { return 1; } }

		public float speed {
			get { return speedValue; }
			set {
				Clock();
				speedValue = value;
			}
		}

		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set {
				if (ReferenceEquals(controller, value)) return;
				controller = value;
				// a new controller starts over: its first motion plays, then it waits
				S.bools.Clear();
				S.ints.Clear();
				S.floats.Clear();
				if (value == null) Enter(LayerAt(0), 0, null, Clock());
				else Play(value.name, true);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			float now = Clock();
			Layer l = LayerAt(layerIndex);
			// a played state lasts long enough to show each of the game's tags once, frame by frame from its start;
			// once it has been looked at and has run its length, it gives way to Wait
			float length = Math.Max(ClipLength, (gameTags.Count + 1) * PlayerLoop.frameStep);
			if (!l.waiting && l.seen && now - l.enteredAt >= length) Enter(l, layerIndex, null, l.enteredAt + length);
			l.seen = true;
			int tag = l.waiting && restTag != null && S.offRest ? Hash(restTag) : l.tagHash;
			int shown = (Time.frameCount - l.enteredFrame) % (gameTags.Count + 1);
			if (!l.waiting && shown < gameTags.Count) tag = gameTags[shown];
			return new AnimatorStateInfo { pathHash = l.pathHash, tag = tag, time = (now - l.enteredAt) / length, clipLength = length };
		}

		public void SetLayerWeight(int layerIndex, float weight) { S.weights[layerIndex] = weight; }

		public void SetTrigger(string name) { Play(name); }

		public void SetBool(string name, bool value) {
			int id = Hash(name);
			S.bools.TryGetValue(id, out bool old);
			S.bools[id] = value;
			if (old != value) {
				if (value && S.offRest) S.restLeftBy = id;
				Play(name, !value && (S.offRest || id == S.restLeftBy));
			}
		}

		public bool GetBool(string name) {
			S.bools.TryGetValue(Hash(name), out bool value);
			return value;
		}

		public void SetInteger(string name, int value) {
			int id = Hash(name);
			S.ints.TryGetValue(id, out int old);
			S.ints[id] = value;
			if (old != value) Play(name);
		}

		public int GetInteger(string name) {
			S.ints.TryGetValue(Hash(name), out int value);
			return value;
		}

		public void SetFloat(string name, float value) {
			int id = Hash(name);
			S.floats.TryGetValue(id, out float old);
			S.floats[id] = value;
			if (old != value) Play(name);
		}

		public float GetFloat(string name) {
			S.floats.TryGetValue(Hash(name), out float value);
			return value;
		}
	}

	public class AudioClip : Object {
		internal float clipLength = 1f;

		internal AudioClip() {}

		/// <summary>Seconds; a clip here is silence, one second long unless made otherwise.</summary>
		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public void Play() {}

		public void PlayOneShot(AudioClip clip) {}

		public void PlayScheduled(double time) {}

		public void Pause() {}

		public void Stop() {}
	}

	public class AudioListener : Behaviour {
	}

	public static class AudioSettings {
		/// <summary>The audio clock, in seconds: here the game time.</summary>
		public static double dspTime { get { return Time.time; } }
	}

	public enum CameraClearFlags {
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour {
		public float depth { get; set; }

		public int cullingMask { get; set; } = -1;

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		// screen pixels (origin bottom left) and a distance from the camera, to world space
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float aspect = (float)Screen.width / Screen.height;
			float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * position.z;
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfHeight * aspect,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		// the other way: a world point to screen pixels and its distance from the camera
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * local.z;
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(
				(local.x / (halfHeight * aspect) + 1f) / 2f * Screen.width,
				(local.y / halfHeight + 1f) / 2f * Screen.height,
				local.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public class Light : Behaviour {
		public float intensity { get; set; } = 1f;
	}

	public class Renderer : Component {
		Material[] shared = new Material[0];

		public bool enabled { get; set; } = true;

		// missing art: a renderer without a material is given a blank one
		void EnsureMaterial() {
			if (shared.Length == 0) shared = new Material[1];
			if (ReferenceEquals(shared[0], null)) shared[0] = new Material();
		}

		public Material material {
			get {
				EnsureMaterial();
				return shared[0];
			}
			set {
				if (shared.Length == 0) shared = new Material[1];
				shared[0] = value;
			}
		}

		public Material[] materials {
			get {
				EnsureMaterial();
				return (Material[])shared.Clone();
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class SpriteRenderer : Renderer {
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider {
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;
	}

	public enum NetworkStateSynchronization {
		Off = 0,
		ReliableDeltaCompressed = 1,
		Unreliable = 2
	}

	public struct NetworkViewID {
	}

	public class NetworkView : Behaviour {
		public NetworkViewID viewID { get; set; }

		public NetworkStateSynchronization stateSynchronization { get; set; } = NetworkStateSynchronization.ReliableDeltaCompressed;

		// no network: every view is this player's own
		public bool isMine { get { return true; } }
	}

	public class GUILayer : Behaviour {
	}
}
