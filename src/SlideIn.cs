using UnityEngine;

/// <summary>
/// Slides its transform from rest + startOffset (local space) back to rest with the Mathfx.Hermite
/// ease, then removes itself. Runs on unscaled time.
/// </summary>
public class SlideIn : MonoBehaviour {
	public float length = 0.4f;
	public Vector3 startOffset = Vector3.zero;
	
	private Vector3 restPosition;
	private float timer;
	private bool started;
	private bool finished;
	
	public static SlideIn SlideInTransform(Transform t, float length, Vector3 startOffset) {
		SlideIn slide = t.gameObject.AddComponent<SlideIn>();
		slide.length = length;
		slide.startOffset = startOffset;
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
		transform.localPosition = Vector3x.Hermite(restPosition + startOffset, restPosition, timer / length);
	}
	
	/// <summary>
	/// Takes the rest position and jumps to the offset. A slide already running on this object is
	/// stopped and its rest position kept, so repeats always come back to the same spot.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		restPosition = transform.localPosition;
		foreach (SlideIn other in GetComponents<SlideIn>()) {
			if (other != this && other.started && !other.finished) {
				restPosition = other.restPosition;
				other.finished = true;
				Destroy(other);
			}
		}
		foreach (SlideOut other in GetComponents<SlideOut>()) {
			if (other.Running) {
				restPosition = other.RestPosition;
				other.Stop();
			}
		}
		transform.localPosition = restPosition + startOffset;
	}
	
	/// <summary>
	/// True between the start and the end of the slide.
	/// </summary>
	internal bool Running { get { return started && !finished; } }
	
	internal Vector3 RestPosition { get { return restPosition; } }
	
	/// <summary>
	/// Ends the slide where it is and removes it.
	/// </summary>
	internal void Stop() {
		finished = true;
		Destroy(this);
	}
}
