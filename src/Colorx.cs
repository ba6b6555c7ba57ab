using System.Globalization;
using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class Colorx
{
	/// <summary>
	/// White with zero alpha, the end colour of fades to invisible.
	/// </summary>
	public static readonly Color transparentWhite = new Color(1f, 1f, 1f, 0f);
	
	/// <summary>
	/// "RRGGBB" (an optional leading '#' is skipped) as an opaque colour: "FF8000" gives (1, 0.5,
	/// 0, 1).
	/// </summary>
	public static Color Hex(string hex)
	{
		return Hex(hex, 1f);
	}
	
	/// <summary>
	/// "RRGGBB" with the given alpha from 0 to 1. A string that is not six hex digits logs and gives
	/// white.
	/// </summary>
	public static Color Hex(string hex, float alpha)
	{
		if (hex != null && hex.StartsWith("#")) hex = hex.Substring(1);
		int rgb;
		if (hex == null || hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb)) {
			Debug.Log("Colorx: bad hex colour " + hex);
			return new Color(1f, 1f, 1f, alpha);
		}
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, alpha);
	}
}
