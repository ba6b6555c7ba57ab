using UnityEngine;

/// <summary>
/// Vector versions of the Mathfx eases, applied to each axis.
/// </summary>
public static class Vector3x
{
	/// <summary>
	/// The "no target" value. Its parts are finite, so Infinity == Infinity holds under Vector3's
	/// approximate equality, while any real position compares unequal.
	/// </summary>
	public static readonly Vector3 Infinity = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
	
	public static Vector3 Berp(Vector3 start, Vector3 end, float value)
	{
		return new Vector3(Mathfx.Berp(start.x, end.x, value), Mathfx.Berp(start.y, end.y, value), Mathfx.Berp(start.z, end.z, value));
	}
	
	public static Vector3 Hermite(Vector3 start, Vector3 end, float value)
	{
		return new Vector3(Mathfx.Hermite(start.x, end.x, value), Mathfx.Hermite(start.y, end.y, value), Mathfx.Hermite(start.z, end.z, value));
	}
}
