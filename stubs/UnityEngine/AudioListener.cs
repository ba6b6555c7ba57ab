// Stands in for the Unity engine: AudioListener (the global volume and pause as data; nothing is heard).
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		/// <summary>Back to the defaults (for the engine's reset).</summary>
		internal static void Reset() { volume = 1f; pause = false; }
	}
}
