/*
 * On each physics step, moves the camera toward standardPos's position and forward direction by
 * deltaTime times smooth of the remaining gap, so it slows as it nears the target.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour {
	public Transform standardPos;
	public Transform lookAtPos;
	public float smooth = 3f;
	void Start() {
	}

	void FixedUpdate() {
		transform.position = Vector3.Lerp(transform.position, standardPos.position, Time.deltaTime * smooth);
		transform.forward = Vector3.Lerp(transform.forward, standardPos.forward, Time.deltaTime * smooth);
	}
}
