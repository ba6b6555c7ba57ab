using UnityEngine;

/// <summary>
/// Grows (or shrinks) its transform from the rest scale to endScale times it with the Mathfx.Berp
/// overshoot, then puts the rest scale back and removes itself, so the object can be shown again
/// as it was. Runs on unscaled time.
/// </summary>
public class BerpOut : MonoBehaviour {
	public float length = 0.4f;
	public float endScale = 1.5f;
	
	private Vector3 restScale;
	private float timer;
	private bool started;
	private bool finished;
	
	public static BerpOut BerpOutTransform(Transform t, float length, float endScale) {
		BerpOut berp = t.gameObject.AddComponent<BerpOut>();
		berp.length = length;
		berp.endScale = endScale;
		berp.Begin();
		return berp;
	}
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!started || finished) return;
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			transform.localScale = restScale;
			Destroy(this);
			return;
		}
		transform.localScale = restScale * Mathfx.Berp(1f, endScale, timer / length);
	}
	
	/// <summary>
	/// A BerpOut already running here is stopped and its rest scale kept.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		restScale = transform.localScale;
		foreach (BerpOut other in GetComponents<BerpOut>()) {
			if (other != this && other.started && !other.finished) {
				restScale = other.restScale;
				other.finished = true;
				Destroy(other);
			}
		}
	}
}
