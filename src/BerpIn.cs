using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scales its transform from startScale times the rest scale back to the rest scale with the
/// Mathfx.Berp overshoot, then removes itself. Runs on unscaled time, so it also plays while the
/// game is paused. Set the fields right after AddComponent; they are read on Start.
/// </summary>
public class BerpIn : MonoBehaviour {
	public float length = 0.4f;
	public float startScale = 0.02f;
	
	/// <summary>
	/// When false, the y scale stays at rest and only x and z animate.
	/// </summary>
	public bool scaleY = true;
	
	private Vector3 restScale;
	private float delay;
	private float timer;
	private bool started;
	private bool finished;
	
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
	
	static List<Transform> Children(Transform t) {
		List<Transform> children = new List<Transform>();
		foreach (Transform child in t) {
			children.Add(child);
		}
		return children;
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
			Finish();
			return;
		}
		Apply(Mathfx.Berp(startScale, 1f, timer / length));
	}
	
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Takes the rest scale and shows the start pose. A BerpIn already running on this object is
	/// stopped and its rest scale is kept, so a repeat never takes a half-grown scale as rest.
	/// </summary>
	void Begin() {
		if (started) return;
		started = true;
		restScale = transform.localScale;
		foreach (BerpIn other in GetComponents<BerpIn>()) {
			if (other != this && other.started && !other.finished) {
				restScale = other.restScale;
				other.finished = true;
				Destroy(other);
			}
		}
		Apply(startScale);
	}
	
	void Apply(float scale) {
		transform.localScale = new Vector3(restScale.x * scale, scaleY ? restScale.y * scale : restScale.y, restScale.z * scale);
	}
	
	void Finish() {
		finished = true;
		transform.localScale = restScale;
		Destroy(this);
	}
	
	#endregion
}
