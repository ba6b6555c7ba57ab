// Stands in for the Unity engine: Time, advanced by the loop in fixed frames.
namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_DeltaTime, s_Unscaled, s_UnscaledDelta, s_FixedTime;
		static int s_FrameCount;
		internal static float s_LevelLoadTime;
		internal static bool s_InFixed;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float captureFramerate;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
		/// <summary>
		/// Unsmoothed here, unlike Unity, which smooths deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return s_Unscaled; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
		public static float fixedTime { get { return s_FixedTime; } }
		/// <summary>
		/// Summed unscaled frame time here, unlike Unity, which reads a real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_Unscaled; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void BeginFrame(float unscaled)
		{
			s_FrameCount++;
			s_UnscaledDelta = unscaled;
			s_Unscaled += unscaled;
			s_DeltaTime = unscaled * timeScale;
			s_Time += s_DeltaTime;
			s_FixedTime = s_Time;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = s_Unscaled = s_UnscaledDelta = s_FixedTime = s_LevelLoadTime = 0f;
			s_FrameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
