/*
 * Rocks the object back and forth around its starting local rotation on the chosen axes. It
 * reverses the sign of speed whenever the signed angle from the start passes maxAngle in either
 * direction.
 */
using UnityEngine;

/// <summary>
/// Simple Rotator
/// </summary>
public class Rotator : MonoBehaviour {
	public float maxAngle = 1.0f;
	
	public float speed = 1.0f;
	
	public bool rotateXAxis = false;
	public bool rotateYAxis = false;
	public bool rotateZAxis = true;
	
	Vector3 startRot;
	
	void Awake() {
		startRot = transform.localEulerAngles;
	}
	
	void Update() {
		if (rotateXAxis) {
			// DeltaAngle returns the shortest signed difference, so a wrap of localEulerAngles
			// (359 read as -1) doesn't count as passing the limit. All enabled axes share one
			// speed, so any axis past its limit flips every axis.
			if (Mathf.DeltaAngle(startRot.x, transform.localEulerAngles.x) > maxAngle) {
				speed = -Mathf.Abs(speed);		
			} else if (rotateXAxis) {
				if (Mathf.DeltaAngle(startRot.x, transform.localEulerAngles.x) < -maxAngle) {
					speed = Mathf.Abs(speed);
				}
			}
		}
		if (rotateYAxis) {
			if (Mathf.DeltaAngle(startRot.y, transform.localEulerAngles.y) > maxAngle) {
				speed = -Mathf.Abs(speed);		
			} else if (rotateYAxis) {
				if (Mathf.DeltaAngle(startRot.y, transform.localEulerAngles.y) < -maxAngle) {
					speed = Mathf.Abs(speed);
				}
			}
		}
		if (rotateZAxis) {
			if (Mathf.DeltaAngle(startRot.z, transform.localEulerAngles.z) > maxAngle) {
				speed = -Mathf.Abs(speed);		
			} else if (rotateZAxis) {
				if (Mathf.DeltaAngle(startRot.z, transform.localEulerAngles.z) < -maxAngle) {
					speed = Mathf.Abs(speed);
				}
			}
		}
		
		// speed is in degrees per second and is applied about the local axes on top of the current
		// rotation.
		transform.localRotation *= Quaternion.Euler(rotateXAxis ? (speed * Time.deltaTime) : 0.0f, rotateYAxis ? (speed * Time.deltaTime) : 0.0f, rotateZAxis ? (speed * Time.deltaTime) : 0.0f);
	}
}
