using UnityEngine;

/// <summary>
/// Fades its renderer's material colour from one colour to another. At the end it can put the
/// colour it had before back (revertColor) and turn the renderer off (disableRenderer); both are
/// off unless set. Runs on unscaled time.
/// </summary>
public class FadeColor : MonoBehaviour {
	public float length = 0.4f;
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
	private float delay;
	private float timer;
	private bool started;
	private bool finished;
	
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
			renderer.material.color = revertColor ? originalColor : to;
			if (disableRenderer) renderer.enabled = false;
			Destroy(this);
			return;
		}
		renderer.material.color = Color.Lerp(from, to, timer / length);
	}
	
	#endregion
	
	/// <summary>
	/// Takes the colour to revert to and shows the from colour. A FadeColor or FadeIn already
	/// running here is stopped, and the colour from before it is kept.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		if (renderer == null) return;
		originalColor = renderer.material.color;
		foreach (FadeColor other in GetComponents<FadeColor>()) {
			if (other != this && other.started && !other.finished) {
				originalColor = other.originalColor;
				other.Stop();
			}
		}
		foreach (FadeIn other in GetComponents<FadeIn>()) {
			if (other.Running) {
				originalColor = other.TargetColor;
				other.Stop();
			}
		}
		renderer.material.color = from;
	}
	
	/// <summary>
	/// Ends the fade where it is and removes it.
	/// </summary>
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
}
