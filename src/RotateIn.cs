using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns its transform from rest rotated by startEulerOffset (local euler degrees) back to rest
/// with the Mathfx.Berp overshoot, then removes itself. Runs on unscaled time.
/// </summary>
public class RotateIn : MonoBehaviour {
	public float length = 0.4f;
	public Vector3 startEulerOffset = Vector3.zero;
	
	private Quaternion restRotation;
	private float delay;
	private float timer;
	private bool started;
	private bool finished;
	
	#region Static Methods
	
	public static RotateIn RotateInTransform(Transform t, float length, Vector3 startEulerOffset) {
		return RotateInTransform(t, length, startEulerOffset, 0f);
	}
	
	/// <summary>
	/// Rotates in each child of t in turn, starting stagger seconds apart.
	/// </summary>
	public static void RotateInChildren(Transform t, float length, Vector3 startEulerOffset, float stagger) {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) {
			children.Add(child);
		}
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
	
	#region MonoBehaviour Methods
	
	void Start() {
		Begin();
	}
	
	void Update() {
		if (!started || finished) return;
		
		if (delay > 0f) {
			delay -= Utilityx.DeltaTime();
			return;
		}
		
		timer += Utilityx.DeltaTime();
		if (timer >= length) {
			finished = true;
			transform.localRotation = restRotation;
			Destroy(this);
			return;
		}
		Apply(Mathfx.Berp(1f, 0f, timer / length));
	}
	
	#endregion
	
	/// <summary>
	/// Takes the rest rotation and shows the start pose. A RotateIn already running here is stopped
	/// and its rest rotation kept.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		restRotation = transform.localRotation;
		foreach (RotateIn other in GetComponents<RotateIn>()) {
			if (other != this && other.started && !other.finished) {
				restRotation = other.restRotation;
				other.finished = true;
				Destroy(other);
			}
		}
		Apply(1f);
	}
	
	void Apply(float amount) {
		transform.localRotation = restRotation * Quaternion.Euler(startEulerOffset * amount);
	}
}
