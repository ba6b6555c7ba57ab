using UnityEngine;

/// <summary>
/// Slides its transform from rest + startOffset (local space) back to rest with the Mathfx.Hermite
/// ease, then removes itself.
/// </summary>
public class SlideIn : Tween {
	public Vector3 startOffset = Vector3.zero;
	
	private Vector3 restPosition;
	
	public static SlideIn SlideInTransform(Transform t, float length, Vector3 startOffset) {
		SlideIn slide = t.gameObject.AddComponent<SlideIn>();
		slide.length = length;
		slide.startOffset = startOffset;
		slide.Begin();
		return slide;
	}
	
	internal Vector3 RestPosition { get { return restPosition; } }
	
	/// <summary>
	/// Takes the rest position and jumps to the offset. A slide already running here is stopped
	/// and its rest position kept, so repeats always come back to the same spot.
	/// </summary>
	protected override void OnBegin() {
		restPosition = transform.localPosition;
		StopOthers<SlideIn>(other => restPosition = other.restPosition);
		StopOthers<SlideOut>(other => restPosition = other.RestPosition);
		transform.localPosition = restPosition + startOffset;
	}
	
	protected override void Step(float t) {
		transform.localPosition = Vector3x.Hermite(restPosition + startOffset, restPosition, t);
	}
	
	protected override void Finish() {
		transform.localPosition = restPosition;
	}
}
