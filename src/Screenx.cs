using UnityEngine;

/// <summary>
/// Display helpers. They forward to Utilityx, and are extension methods so scripts can write
/// transform.SetVisibility(true), transform.SetColor(c) and gameObject.ReplaceComponent&lt;T&gt;().
/// </summary>
public static class Screenx
{
	/// <summary>
	/// Turns every renderer in t's subtree on or off (Utilityx.SetVisibility).
	/// </summary>
	public static void SetVisibility(this Transform t, bool visible)
	{
		Utilityx.SetVisibility(t, visible);
	}
	
	/// <summary>
	/// Sets the material colour of every renderer in t's subtree (Utilityx.SetColor).
	/// </summary>
	public static void SetColor(this Transform t, Color color)
	{
		Utilityx.SetColor(t, color);
	}
	
	/// <summary>
	/// Destroys g's T, if any, and adds a fresh one (Utilityx.ReplaceComponent).
	/// </summary>
	public static T ReplaceComponent<T>(this GameObject g) where T : Component
	{
		return Utilityx.ReplaceComponent<T>(g);
	}
}
