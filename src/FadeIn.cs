using UnityEngine;

/// <summary>
/// Turns its renderer on and fades the material alpha from 0 to 1, keeping the colour.
/// </summary>
public class FadeIn : Tween {
	private Color color;
	
	/// <summary>
	/// Fades in every renderer under t's children (t's own renderer is left alone). Each child of
	/// t starts stagger seconds after the one before it, and stays clear until then.
	/// </summary>
	public static void FadeInChildren(Transform t, float length, float stagger) {
		int n = 0;
		foreach (Transform child in t) {
			foreach (Renderer r in child.GetComponentsInChildren<Renderer>()) {
				FadeIn fade = r.gameObject.AddComponent<FadeIn>();
				fade.length = length;
				fade.delay = n * stagger;
				fade.Begin();
			}
			n++;
		}
	}
	
	/// <summary>
	/// The colour this fade ends on.
	/// </summary>
	internal Color TargetColor { get { return new Color(color.r, color.g, color.b, 1f); } }
	
	/// <summary>
	/// Stops any other fade already running here (in, out or colour), so they don't fight over
	/// the colour.
	/// </summary>
	protected override void OnBegin() {
		StopOthers<FadeIn>(other => { });
		StopOthers<FadeOut>(other => { });
		StopOthers<FadeColor>(other => { });
		if (renderer == null) return;
		color = renderer.material.color;
		SetAlpha(0f);
		renderer.enabled = true;
	}
	
	protected override bool CanRun() {
		return renderer != null;
	}
	
	protected override void Step(float t) {
		SetAlpha(Mathf.Lerp(0f, 1f, t));
	}
	
	protected override void Finish() {
		SetAlpha(1f);
	}
	
	void SetAlpha(float alpha) {
		renderer.material.color = new Color(color.r, color.g, color.b, alpha);
	}
}
