// Stand-in for the Unity engine's log (UnityEngine.Debug). The game's own global Debug class
// shadows it in the scripts; plug-in stand-ins log here. A host may set the sink.
namespace UnityEngine
{
	public static class Debug
	{
		public static System.Action<string> logger;
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { logger?.Invoke(message + ""); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void LogException(System.Exception exception) { Player.Fail(exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void Break() { }
	}
}
