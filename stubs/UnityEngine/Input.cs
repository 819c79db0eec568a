// Stand-in for part of the Unity engine: input and the device (Input, Touch, KeyCode, Screen,
// SystemInfo, Event, GUI), and physics queries (Physics, Ray, RaycastHit, LayerMask). There is no
// touch screen or keyboard here: the Player drives the game through NGUI, so no key is down; a finger
// is on the screen only while the Player drags, and leaves it in the frame after a tap or a drag.
// A ray hits the box colliders of the active objects, where their transforms put them.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {

	public enum KeyCode {
		None = 0,
		Escape = 27,
		P = 112
	}

	public enum TouchPhase {
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch {

		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }
	}

	public static class Input {
		public static Touch[] touches { get { return new Touch[0]; } }

		public static int touchCount { get { return 0; } }

		/// <summary>Where the finger is, in screen pixels (origin bottom left); the Player's drags move it.</summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) { return false; }

		public static bool GetKey(string name) { return false; }

		public static bool GetKeyDown(KeyCode key) { return false; }

		public static bool GetMouseButton(int button) { return button == 0 && touching; }

		public static bool GetMouseButtonDown(int button) { return false; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && releaseFrame == Time.frameCount; }

		/// <summary>The frame in which a finger leaves the screen (the Player's taps touch the screen too); -1: none.</summary>
		public static int releaseFrame = -1;

		/// <summary>A finger is on the screen (during the Player's drags).</summary>
		public static bool touching;
	}

	public static class Screen {
		/// <summary>A portrait phone screen, in pixels.</summary>
		public static int width { get { return 640; } }

		public static int height { get { return 1136; } }

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// the host machine, as plain strings
	public static class SystemInfo {
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.OSVersion.Platform; } }

		public static string deviceName { get { return Environment.MachineName; } }

		// the same on every run on this machine
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}

		public static string graphicsDeviceName { get { return "Null Device"; } }

		public static string graphicsDeviceVendor { get { return "None"; } }

		public static int graphicsMemorySize { get { return 0; } }

		public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }

		/// <summary>In megabytes.</summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public enum EventType {
		MouseDown = 0,
		MouseUp = 1,
		Ignore = 11
	}

	public sealed class Event {
		static readonly Event none = new Event { type = EventType.Ignore };

		public EventType type { get; private set; }

		/// <summary>No GUI events come: the current one is always to be ignored.</summary>
		public static Event current { get { return none; } }
	}

	public static class GUI {
		public static string TextArea(Rect position, string text) { return text; }
	}

	public struct Ray {
		public Vector3 origin { get; set; }

		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Collider collider { get; set; }

		public Vector3 normal { get; set; }
	}

	public static class Physics {
		// the nearest enabled box collider of an active object that the ray enters (layer 2: Ignore Raycast)
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject go in PlayerLoop.Objects()) {
				if (!go.activeInHierarchy || go.layer == 2) continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					float d = box.enabled ? Enter(box, ray) : -1f;
					if (d < 0f || d >= nearest) continue;
					nearest = d;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}

		// the distance along the ray to where it enters the box (in the box's own space, centred on its object), or -1: missed, or starts inside
		static float Enter(BoxCollider box, Ray ray) {
			Vector3 o = box.transform.InverseTransformPoint(ray.origin);
			Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (ds[i] == 0f) {
					if (Math.Abs(os[i]) > half[i]) return -1f;
					continue;
				}
				float a = (-half[i] - os[i]) / ds[i], b = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near >= 0f && near <= far ? near : -1f;
		}
	}

	public struct LayerMask {
		// Unity's built-in layers and the project's own (UserModel: the user's 3D model)
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "UserModel" };

		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			return Array.IndexOf(names, layerName);
		}
	}
}
