/*
 * Item marker that finds its Lock and Logo children on wake, can hide the lock's renderer, and
 * turns a pulsing Pulse component on and off.
 */
using UnityEngine;

public class FloatingItem : MonoBehaviour {
	[HideInInspector]
	public Transform		lockTransform;
	
	[HideInInspector]
	public Transform		logoTransform;
	
	[HideInInspector]
	public int 				id = -1;
	
	/// <summary>
	/// The children must be named exactly Lock and Logo, or the fields stay null.
	/// </summary>
	void Awake() {
		lockTransform = transform.Find("Lock");
		logoTransform = transform.Find("Logo");
	}
	
	public void DisableSpinning() {
		Pulse p = transform.GetComponent<Pulse>();
		if (p != null)
			GameObject.Destroy(p);
	}
	
	public void EnableSpinning() {
		Pulse p = gameObject.AddComponent<Pulse>();
		p.maxScale = 1.16f;
		p.length = 2f;
	}
	
	public void Unlock() {
		lockTransform.renderer.enabled = false;
	}
}
