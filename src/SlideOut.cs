using UnityEngine;

/// <summary>
/// Slides its transform from rest to rest + endOffset (local space) with the Mathfx.Hermite ease,
/// then puts it back at rest and removes itself, so the next show starts from the usual spot. Runs
/// on unscaled time.
/// </summary>
public class SlideOut : MonoBehaviour {
	public float length = 0.4f;
	public Vector3 endOffset = Vector3.zero;
	
	private Vector3 restPosition;
	private float timer;
	private bool started;
	private bool finished;
	
	public static SlideOut SlideOutTransform(Transform t, float length, Vector3 endOffset) {
		SlideOut slide = t.gameObject.AddComponent<SlideOut>();
		slide.length = length;
		slide.endOffset = endOffset;
		slide.Begin();
		return slide;
	}
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!started || finished) return;
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			transform.localPosition = restPosition;
			Destroy(this);
			return;
		}
		transform.localPosition = Vector3x.Hermite(restPosition, restPosition + endOffset, timer / length);
	}
	
	/// <summary>
	/// A slide in or out already running here is stopped and its rest position kept.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		restPosition = transform.localPosition;
		foreach (SlideOut other in GetComponents<SlideOut>()) {
			if (other != this && other.Running) {
				restPosition = other.restPosition;
				other.Stop();
			}
		}
		foreach (SlideIn other in GetComponents<SlideIn>()) {
			if (other.Running) {
				restPosition = other.RestPosition;
				other.Stop();
			}
		}
	}
	
	internal bool Running { get { return started && !finished; } }
	
	internal Vector3 RestPosition { get { return restPosition; } }
	
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
}
