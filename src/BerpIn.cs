using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scales its transform from startScale times the rest scale back to the rest scale with the
/// Mathfx.Berp overshoot, then removes itself.
/// </summary>
public class BerpIn : Tween {
	public float startScale = 0.02f;
	
	/// <summary>
	/// When false, the y scale stays at rest and only x and z animate.
	/// </summary>
	public bool scaleY = true;
	
	private Vector3 restScale;
	
	#region Static Methods
	
	public static BerpIn BerpInTransform(Transform t, float length, float startScale) {
		return BerpInTransform(t, length, startScale, 0f);
	}
	
	/// <summary>
	/// Berps in each child of t in turn, starting stagger seconds apart.
	/// </summary>
	public static void BerpInChildren(Transform t, float length, float startScale, float stagger) {
		List<Transform> children = Children(t);
		for (int n = 0; n < children.Count; n++) {
			BerpInTransform(children[n], length, startScale, n * stagger);
		}
	}
	
	/// <summary>
	/// As BerpInChildren, from the last child to the first.
	/// </summary>
	public static void ReverseBerpInChildren(Transform t, float length, float startScale, float stagger) {
		List<Transform> children = Children(t);
		children.Reverse();
		for (int n = 0; n < children.Count; n++) {
			BerpInTransform(children[n], length, startScale, n * stagger);
		}
	}
	
	static BerpIn BerpInTransform(Transform t, float length, float startScale, float delay) {
		BerpIn berp = t.gameObject.AddComponent<BerpIn>();
		berp.length = length;
		berp.startScale = startScale;
		berp.delay = delay;
		berp.Begin();
		return berp;
	}
	
	#endregion
	
	protected override void OnBegin() {
		restScale = transform.localScale;
		StopOthers<BerpIn>(other => restScale = other.restScale);
		Apply(startScale);
	}
	
	protected override void Step(float t) {
		Apply(Mathfx.Berp(startScale, 1f, t));
	}
	
	protected override void Finish() {
		transform.localScale = restScale;
	}
	
	void Apply(float scale) {
		transform.localScale = new Vector3(restScale.x * scale, scaleY ? restScale.y * scale : restScale.y, restScale.z * scale);
	}
}
