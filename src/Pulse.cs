using UnityEngine;

/// <summary>
/// Pulses its transform's scale from the rest scale up to maxScale times it and back, once every
/// length seconds, until removed; removing it puts the rest scale back. Set the fields right after
/// AddComponent; they are read from Start on.
/// </summary>
public class Pulse : MonoBehaviour {
	public float maxScale = 1.16f;
	public float length = 2f;
	
	private Vector3 restScale;
	private float timer;
	private bool started;
	
	void Start() {
		started = true;
		restScale = transform.localScale;
		// A second Pulse on the same object takes the first one's rest scale, not a pulsed one.
		foreach (Pulse other in GetComponents<Pulse>()) {
			if (other != this && other.started) {
				restScale = other.restScale;
			}
		}
	}
	
	void Update() {
		if (!started || length <= 0f) return;
		
		timer += Utilityx.DeltaTime();
		// 0 at rest, 1 at the top halfway through each cycle.
		float t = Mathfx.PingPong(0f, 1f, timer * 2f / length);
		transform.localScale = restScale * Mathfx.Hermite(1f, maxScale, t);
	}
	
	void OnDestroy() {
		if (started && transform != null) {
			transform.localScale = restScale;
		}
	}
}
