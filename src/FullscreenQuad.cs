/*
 * Scales this quad in Awake from the aspect of the camera tagged UICamera.
 */
using UnityEngine;

public class FullscreenQuad : SingletonScript<FullscreenQuad>{
	
	void Awake() {
		Camera cam = GameObject.FindWithTag("UICamera").camera;
		// An aspect of 1.77 gives a scale of (1.77, 1, 1).
		float newScale = cam.aspect/1.77f;
		transform.localScale = new Vector3(1.77f*newScale, newScale,1f);
	}
}
