// Stands in for the Unity engine: Screen (a 1280x720 landscape screen unless the start sets other).
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields here; Unity's width and height are read-only, reporting the real screen.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static bool fullScreen = true;
		public static bool showCursor;
	}
}
