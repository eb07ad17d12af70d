// Stand-in for the Unity engine: Time (the clock is advanced by EngineHost.Frame).
namespace UnityEngine {
	public static class Time {
		internal const float FrameTime = 1f / 60f;
		internal static bool inFixed;
		static float scaledDelta;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
		public static float unscaledDeltaTime { get { return FrameTime; } }
		/// <summary>
		/// This is fixed at 0.02 and read-only, unlike Unity's settable value.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float unscaledTime { get; internal set; }
		internal static int frameCount;
		internal static void Advance() {
			frameCount++;
			scaledDelta = FrameTime * timeScale;
			time += scaledDelta;
			unscaledTime += FrameTime;
		}
	}
}
