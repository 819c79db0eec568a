// Stand-in for part of the Unity engine: UnityEngine.Debug. Plain logs and warnings are dropped;
// errors and exceptions go to stderr; the editor's pause and gizmo lines do nothing.
using System;

namespace UnityEngine {

	public static class Debug {
		public static void Log(object message) {}

		public static void Log(object message, Object context) {}

		public static void LogWarning(object message) {}

		public static void LogWarning(object message, Object context) {}

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void LogError(object message, Object context) { Console.Error.WriteLine("Error: " + message + Context(context)); }

		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

		public static void LogException(Exception exception, Object context) { Console.Error.WriteLine("Exception: " + exception + Context(context)); }

		public static void Break() {}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}

		static string Context(Object context) { return ReferenceEquals(context, null) ? "" : " (" + context.name + ")"; }
	}
}
