using UnityEngine;

/// <summary>
/// Fades its renderer's material alpha to 0, then puts the colour back and turns the renderer off,
/// so a later show finds the object as it was.
/// </summary>
public class FadeOut : Tween {
	private Color startColor;
	
	#region Static Methods
	
	/// <summary>
	/// Fades the renderer of t itself (not its children).
	/// </summary>
	public static FadeOut FadeOutTransform(Transform t, float length) {
		return FadeOutTransform(t, length, 0f);
	}
	
	/// <summary>
	/// Fades every renderer under t's children (t's own renderer is left alone). Each child of t
	/// starts stagger seconds after the one before it.
	/// </summary>
	public static void FadeOutChildren(Transform t, float length, float stagger) {
		int n = 0;
		foreach (Transform child in t) {
			foreach (Renderer r in child.GetComponentsInChildren<Renderer>()) {
				FadeOutTransform(r.transform, length, n * stagger);
			}
			n++;
		}
	}
	
	static FadeOut FadeOutTransform(Transform t, float length, float delay) {
		FadeOut fade = t.gameObject.AddComponent<FadeOut>();
		fade.length = length;
		fade.delay = delay;
		fade.Begin();
		return fade;
	}
	
	#endregion
	
	/// <summary>
	/// Takes the colour to put back. A FadeOut or FadeIn already running here is stopped and the
	/// colour it would have ended on is kept, so a repeat never takes a half-faded colour.
	/// </summary>
	protected override void OnBegin() {
		if (renderer != null) startColor = renderer.material.color;
		StopOthers<FadeOut>(other => startColor = other.startColor);
		// A fade in that is cut short would have ended opaque, so that is the colour to put back.
		StopOthers<FadeIn>(other => startColor = other.TargetColor);
	}
	
	protected override bool CanRun() {
		return renderer != null;
	}
	
	protected override void Step(float t) {
		renderer.material.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.Lerp(startColor.a, 0f, t));
	}
	
	protected override void Finish() {
		renderer.material.color = startColor;
		renderer.enabled = false;
	}
}
