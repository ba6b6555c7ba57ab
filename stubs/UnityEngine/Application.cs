// Stands in for the Unity engine: Application (levels through Engine's scene builders, quit, URLs).
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		internal static string s_LoadedLevelName = "";

		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static int loadedLevel { get { return Engine.LevelIndex(s_LoadedLevelName); } }
		public static string persistentDataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
		public static string dataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene, at the end of this frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.LevelName(index)); }

		public static void Quit() { Engine.QuitRequested = true; }

		public static void OpenURL(string url)
		{
			Engine.LastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}
	}
}
