/*
 * Rocks the object about its local Y axis by up to maxAngle degrees either way, following a sine
 * of level time times speed around the rotation captured on enable.
 */
using UnityEngine;

public class SwayRotation : MonoBehaviour {
	public float speed = 1;
	public float maxAngle = 10;
	
	Vector3 eulerAngles;
	void OnEnable() {
		eulerAngles = transform.localRotation.eulerAngles;
	}
	
	void Update() {
		transform.localRotation = Quaternion.Euler(eulerAngles.x,
			eulerAngles.y + Mathf.Sin(Time.timeSinceLevelLoad * speed) * maxAngle, eulerAngles.z);
	}
}
