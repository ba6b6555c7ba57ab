using UnityEngine;

/// <summary>
/// Easing helpers. Each takes a start, an end and a value t that runs from 0 to 1.
/// </summary>
public static class Mathfx
{
	/// <summary>
	/// Eases in and out (smoothstep): 0.5 gives the midpoint, and the ends are flat.
	/// </summary>
	public static float Hermite(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}
	
	/// <summary>
	/// A "boing" ease: passes the end, swings back and settles on it at t = 1.
	/// </summary>
	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}
	
	/// <summary>
	/// Eases in along a quarter cosine: slow at the start, fastest at the end.
	/// </summary>
	public static float Coserp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}
	
	/// <summary>
	/// Bounces t back and forth between min and max: (0, 1, 1.25) gives 0.75.
	/// </summary>
	public static float PingPong(float min, float max, float t)
	{
		if (max == min) return min;
		return min + Mathf.PingPong(t, max - min);
	}
	
	/// <summary>
	/// Wraps v into min..max, both ends included, from either side: (-1, 0, 3) gives 3 and (4, 0,
	/// 3) gives 0. An empty range (max below min) gives min.
	/// </summary>
	public static int RepeatRange(int v, int min, int max)
	{
		int range = max - min + 1;
		if (range <= 0) return min;
		int offset = (v - min) % range;
		if (offset < 0) offset += range;
		return min + offset;
	}
	
	/// <summary>
	/// True when x lies between a and b, ends included, whichever of the two is larger.
	/// </summary>
	public static bool Between(float x, float a, float b)
	{
		return x >= Mathf.Min(a, b) && x <= Mathf.Max(a, b);
	}
}
