/*
 * Team marker with lock and logo transforms set in the inspector. It sets full logo saturation on
 * wake, can hide its lock, and turns a pulsing Pulse effect on and off.
 */
using UnityEngine;

public class FloatingTeam : MonoBehaviour {
	public Transform	lockTransform;
	public Transform	logoTransform;

	public UIButton		button;
	
	public int			teamNum = -1;
	
	void Awake() {
		// Replaces any inspector value with the UIButton on this same object.
		button = gameObject.GetComponent<UIButton>();
		logoTransform.renderer.material.SetFloat("_Saturation", 1f);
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
