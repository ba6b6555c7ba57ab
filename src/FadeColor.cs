using UnityEngine;

/// <summary>
/// Fades its renderer's material colour from one colour to another. At the end it can put the
/// colour it had before back (revertColor) and turn the renderer off (disableRenderer); both are
/// off unless set.
/// </summary>
public class FadeColor : Tween {
	public Color from = Color.white;
	public Color to = Color.white;
	
	/// <summary>
	/// At the end, put back the colour the material had before the fade.
	/// </summary>
	public bool revertColor = false;
	
	/// <summary>
	/// At the end, turn the renderer off.
	/// </summary>
	public bool disableRenderer = false;
	
	private Color originalColor;
	
	#region Static Methods
	
	/// <summary>
	/// Fades the renderer of t itself (not its children).
	/// </summary>
	public static FadeColor FadeTransform(Transform t, float length, Color from, Color to) {
		return FadeTransform(t, length, from, to, 0f);
	}
	
	/// <summary>
	/// Fades every renderer under t's children (t's own renderer is left alone). Each child of t
	/// starts stagger seconds after the one before it.
	/// </summary>
	public static void FadeChildren(Transform t, float length, Color from, Color to, float stagger) {
		int n = 0;
		foreach (Transform child in t) {
			foreach (Renderer r in child.GetComponentsInChildren<Renderer>()) {
				FadeTransform(r.transform, length, from, to, n * stagger);
			}
			n++;
		}
	}
	
	static FadeColor FadeTransform(Transform t, float length, Color from, Color to, float delay) {
		FadeColor fade = t.gameObject.AddComponent<FadeColor>();
		fade.length = length;
		fade.from = from;
		fade.to = to;
		fade.delay = delay;
		fade.Begin();
		return fade;
	}
	
	#endregion
	
	/// <summary>
	/// Takes the colour to revert to and shows the from colour. A FadeColor or FadeIn already
	/// running here is stopped, and the colour from before it is kept.
	/// </summary>
	protected override void OnBegin() {
		if (renderer == null) return;
		originalColor = renderer.material.color;
		StopOthers<FadeColor>(other => originalColor = other.originalColor);
		StopOthers<FadeIn>(other => originalColor = other.TargetColor);
		renderer.material.color = from;
	}
	
	protected override bool CanRun() {
		return renderer != null;
	}
	
	protected override void Step(float t) {
		renderer.material.color = Color.Lerp(from, to, t);
	}
	
	protected override void Finish() {
		renderer.material.color = revertColor ? originalColor : to;
		if (disableRenderer) renderer.enabled = false;
	}
}
