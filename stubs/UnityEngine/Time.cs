// Stand-in for the Unity engine's clock: each frame lasts a fixed 1/30 s times timeScale, so
// frame-counted timeouts behave the same on every machine.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 30f;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return FrameLength * timeScale; } }
		public static float unscaledDeltaTime { get { return FrameLength; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time - s_levelStart; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		static float s_levelStart;

		internal static void Advance() { time += deltaTime; unscaledTime += FrameLength; frameCount++; }
		internal static void LevelLoaded() { s_levelStart = time; }
		internal static void Reset() { time = unscaledTime = s_levelStart = 0f; frameCount = 0; timeScale = 1f; }
	}
}
