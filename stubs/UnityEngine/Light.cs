// Stands in for the Unity engine: Light (colour, intensity, range as data; nothing is lit), LightType.
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public sealed class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = new Color(1, 1, 1, 1);
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public LightShadows shadows = LightShadows.None;
		public float shadowStrength = 1f;
		public int cullingMask = -1;
	}
}
