using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades its renderer's material alpha to 0, then puts the colour back and turns the renderer off,
/// so a later show finds the object as it was. Runs on unscaled time.
/// </summary>
public class FadeOut : MonoBehaviour {
	public float length = 0.4f;
	
	private Color startColor;
	private float delay;
	private float timer;
	private bool started;
	private bool finished;
	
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
	
	#region MonoBehaviour Methods
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!started || finished) return;
		if (renderer == null) {
			finished = true;
			Destroy(this);
			return;
		}
		
		if (delay > 0f) {
			delay -= Utilityx.DeltaTime();
			return;
		}
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			renderer.material.color = startColor;
			renderer.enabled = false;
			Destroy(this);
			return;
		}
		renderer.material.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.Lerp(startColor.a, 0f, timer / length));
	}
	
	#endregion
	
	/// <summary>
	/// Takes the colour to put back. A FadeOut or FadeIn already running here is stopped and the
	/// colour it would have ended on is kept, so a repeat never takes a half-faded colour.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		if (renderer != null) startColor = renderer.material.color;
		foreach (FadeOut other in GetComponents<FadeOut>()) {
			if (other != this && other.started && !other.finished) {
				startColor = other.startColor;
				other.Stop();
			}
		}
		// A fade in that is cut short would have ended opaque, so that is the colour to put back.
		foreach (FadeIn other in GetComponents<FadeIn>()) {
			if (other.Running) {
				startColor = other.TargetColor;
				other.Stop();
			}
		}
	}
	
	/// <summary>
	/// Ends the fade where it is and removes it.
	/// </summary>
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
}
