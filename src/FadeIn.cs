using UnityEngine;

/// <summary>
/// Turns its renderer on and fades the material alpha from 0 to 1, keeping the colour. Runs on
/// unscaled time.
/// </summary>
public class FadeIn : MonoBehaviour {
	public float length = 0.4f;
	
	private Color color;
	private float delay;
	private float timer;
	private bool started;
	private bool finished;
	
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
			renderer.material.color = new Color(color.r, color.g, color.b, 1f);
			Destroy(this);
			return;
		}
		renderer.material.color = new Color(color.r, color.g, color.b, Mathf.Lerp(0f, 1f, timer / length));
	}
	
	/// <summary>
	/// The colour this fade ends on.
	/// </summary>
	internal Color TargetColor { get { return new Color(color.r, color.g, color.b, 1f); } }
	
	internal bool Running { get { return started && !finished; } }
	
	/// <summary>
	/// Ends the fade where it is and removes it.
	/// </summary>
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
	
	/// <summary>
	/// Stops any other fade already running here (in, out or colour), so they don't fight over
	/// the colour.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		foreach (FadeIn other in GetComponents<FadeIn>()) {
			if (other != this && other.started && !other.finished) {
				other.finished = true;
				Destroy(other);
			}
		}
		foreach (FadeOut other in GetComponents<FadeOut>()) {
			other.Stop();
		}
		foreach (FadeColor other in GetComponents<FadeColor>()) {
			other.Stop();
		}
		if (renderer == null) return;
		color = renderer.material.color;
		renderer.material.color = new Color(color.r, color.g, color.b, 0f);
		renderer.enabled = true;
	}
}
