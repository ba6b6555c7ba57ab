using UnityEngine;

/// <summary>
/// Scales its transform from the rest scale to endScale times it with the Mathfx.Hermite ease and
/// removes itself, leaving the end scale: it is used on objects that are destroyed as it ends.
/// </summary>
public class ScaleOut : Tween {
	public float endScale = 2f;
	
	private Vector3 restScale;
	
	public static ScaleOut ScaleOutTransform(Transform t, float length, float endScale) {
		ScaleOut scale = t.gameObject.AddComponent<ScaleOut>();
		scale.length = length;
		scale.endScale = endScale;
		scale.Begin();
		return scale;
	}
	
	protected override void OnBegin() {
		restScale = transform.localScale;
	}
	
	protected override void Step(float t) {
		transform.localScale = restScale * Mathfx.Hermite(1f, endScale, t);
	}
	
	protected override void Finish() {
		transform.localScale = restScale * endScale;
	}
}
