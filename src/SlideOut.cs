using UnityEngine;

/// <summary>
/// Slides its transform from rest to rest + endOffset (local space) with the Mathfx.Hermite ease,
/// then puts it back at rest and removes itself, so the next show starts from the usual spot.
/// </summary>
public class SlideOut : Tween {
	public Vector3 endOffset = Vector3.zero;
	
	private Vector3 restPosition;
	
	public static SlideOut SlideOutTransform(Transform t, float length, Vector3 endOffset) {
		SlideOut slide = t.gameObject.AddComponent<SlideOut>();
		slide.length = length;
		slide.endOffset = endOffset;
		slide.Begin();
		return slide;
	}
	
	internal Vector3 RestPosition { get { return restPosition; } }
	
	/// <summary>
	/// A slide in or out already running here is stopped and its rest position kept.
	/// </summary>
	protected override void OnBegin() {
		restPosition = transform.localPosition;
		StopOthers<SlideOut>(other => restPosition = other.restPosition);
		StopOthers<SlideIn>(other => restPosition = other.RestPosition);
	}
	
	protected override void Step(float t) {
		transform.localPosition = Vector3x.Hermite(restPosition, restPosition + endOffset, t);
	}
	
	protected override void Finish() {
		transform.localPosition = restPosition;
	}
}
