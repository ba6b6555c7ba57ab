using UnityEngine;

/// <summary>
/// Grows (or shrinks) its transform from the rest scale to endScale times it with the Mathfx.Berp
/// overshoot, then puts the rest scale back and removes itself, so the object can be shown again
/// as it was.
/// </summary>
public class BerpOut : Tween {
	public float endScale = 1.5f;
	
	private Vector3 restScale;
	
	public static BerpOut BerpOutTransform(Transform t, float length, float endScale) {
		BerpOut berp = t.gameObject.AddComponent<BerpOut>();
		berp.length = length;
		berp.endScale = endScale;
		berp.Begin();
		return berp;
	}
	
	protected override void OnBegin() {
		restScale = transform.localScale;
		StopOthers<BerpOut>(other => restScale = other.restScale);
	}
	
	protected override void Step(float t) {
		transform.localScale = restScale * Mathfx.Berp(1f, endScale, t);
	}
	
	protected override void Finish() {
		transform.localScale = restScale;
	}
}
