// Stands in for the Unity engine: RenderSettings (fog and ambient light kept as data), FogMode.
namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public sealed class RenderSettings : Object
	{
		public static bool fog;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static float fogDensity = 0.01f;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float haloStrength = 0.5f;
		public static float flareStrength = 1f;
		public static Material skybox;

		/// <summary>Back to the defaults (for the engine's reset).</summary>
		internal static void Reset()
		{
			fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogMode = FogMode.ExponentialSquared; fogDensity = 0.01f;
			fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); skybox = null;
		}
	}
}
