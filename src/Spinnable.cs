/*
 * Lets the player turn the object about its vertical axis by dragging. A coroutine waits for a
 * press and starts a drag when the new press's ray hits this object, then ends the drag on
 * release. Meanwhile Update sets the rotation from the horizontal distance dragged.
 */
using UnityEngine;
using System.Collections;

// Can be spun by swiping on the object.
public class Spinnable : MonoBehaviour {
	void OnEnable() {
		StartCoroutine("HandleInput");
	}

	IEnumerator HandleInput() {
		Camera mainCamera = GameObject.FindWithTag("MainCamera").camera;
		while (true) {
			while (!Inputx.InputDown()) {
				yield return null;
			}
			Ray touchRay = mainCamera.ScreenPointToRay(Inputx.InputPosition(0));
			// The raycast only tests colliders on this object's own layer.
			LayerMask layerMask = 1 << gameObject.layer;
			RaycastHit hitDetails;
			// Does the ray intersect anything
			if (Physics.Raycast(touchRay, out hitDetails, Mathf.Infinity, layerMask)) {
				if (Inputx.InputDownStart(0)) {
					if (hitDetails.transform.gameObject == gameObject) {
						InputDown();
					} else if (clicking) {
						InputUp(false);
					}
				}
			}
			while (Inputx.InputDown()) {
				yield return null;
			}
			if (clicking)
				InputUp(true);
		}
	}

	private bool clicking;
	
	Vector3 inputStartPos;
	Vector3 startRot;
	
	void Update() {
		if (clicking && Inputx.InputDown()) {
			// Each screen unit dragged to the right turns the object 0.4 degrees the other way, so
			// a 100-unit drag to the right takes 40 degrees off the starting yaw.
			float rotation = (Inputx.InputPosition(0).x - inputStartPos.x) * -0.4f;
			transform.rotation = Quaternion.Euler(0, startRot.y + rotation, 0);
		}
	}
	
	public virtual void InputDown() {
		clicking = true;

		inputStartPos = Inputx.InputPosition(0);
		startRot = transform.rotation.eulerAngles;
	}
	
	public virtual void InputUp(bool finished) {
		clicking = false;

		gameObject.BroadcastMessage("ClickedButton", SendMessageOptions.DontRequireReceiver);
	}
}
