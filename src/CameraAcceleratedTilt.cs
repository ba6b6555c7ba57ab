using UnityEngine;

/// <summary>
/// Tilts the camera a little as the device tilts: the accelerometer's sideways and forward parts
/// turn the local rotation by up to maxAngle degrees, eased in. The title turns it off in the store.
/// </summary>
public class CameraAcceleratedTilt : MonoBehaviour {
	public float maxAngle = 3.0f;
	public float smoothing = 2.0f;
	
	private Vector3 angles = Vector3.zero;
	private Quaternion appliedOffset = Quaternion.identity;
	
	void LateUpdate() {
		Vector3 a = Input.acceleration;
		Vector3 target = new Vector3(Mathf.Clamp(a.y, -1f, 1f) * -maxAngle, Mathf.Clamp(a.x, -1f, 1f) * maxAngle, 0f);
		angles = Vector3.Lerp(angles, target, smoothing * Time.deltaTime);
		
		transform.localRotation = transform.localRotation * Quaternion.Inverse(appliedOffset);
		appliedOffset = Quaternion.Euler(angles);
		transform.localRotation = transform.localRotation * appliedOffset;
	}
	
	/// <summary>
	/// Turned off, the tilt is taken off the camera.
	/// </summary>
	void OnDisable() {
		transform.localRotation = transform.localRotation * Quaternion.Inverse(appliedOffset);
		appliedOffset = Quaternion.identity;
		angles = Vector3.zero;
	}
}
