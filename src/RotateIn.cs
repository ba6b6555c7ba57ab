using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns its transform from rest rotated by startEulerOffset (local euler degrees) back to rest
/// with the Mathfx.Berp overshoot, then removes itself.
/// </summary>
public class RotateIn : Tween {
	public Vector3 startEulerOffset = Vector3.zero;
	
	private Quaternion restRotation;
	
	#region Static Methods
	
	public static RotateIn RotateInTransform(Transform t, float length, Vector3 startEulerOffset) {
		return RotateInTransform(t, length, startEulerOffset, 0f);
	}
	
	/// <summary>
	/// Rotates in each child of t in turn, starting stagger seconds apart.
	/// </summary>
	public static void RotateInChildren(Transform t, float length, Vector3 startEulerOffset, float stagger) {
		List<Transform> children = Children(t);
		for (int n = 0; n < children.Count; n++) {
			RotateInTransform(children[n], length, startEulerOffset, n * stagger);
		}
	}
	
	static RotateIn RotateInTransform(Transform t, float length, Vector3 startEulerOffset, float delay) {
		RotateIn rotate = t.gameObject.AddComponent<RotateIn>();
		rotate.length = length;
		rotate.startEulerOffset = startEulerOffset;
		rotate.delay = delay;
		rotate.Begin();
		return rotate;
	}
	
	#endregion
	
	protected override void OnBegin() {
		restRotation = transform.localRotation;
		StopOthers<RotateIn>(other => restRotation = other.restRotation);
		Apply(1f);
	}
	
	protected override void Step(float t) {
		Apply(Mathfx.Berp(1f, 0f, t));
	}
	
	protected override void Finish() {
		transform.localRotation = restRotation;
	}
	
	void Apply(float amount) {
		transform.localRotation = restRotation * Quaternion.Euler(startEulerOffset * amount);
	}
}
