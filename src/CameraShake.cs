using UnityEngine;

/// <summary>
/// Camera shake: Add raises the shake, which then dies away. Each frame the camera's local
/// position is offset at random by up to the shake times magnitude; the last offset is taken off
/// before the next is put on, so the camera comes back to where it was.
/// </summary>
public class CameraShake : MonoBehaviour {
	/// <summary>
	/// Offset in units for a shake of 1.
	/// </summary>
	public float magnitude = 0.1f;
	
	/// <summary>
	/// How fast the shake dies away: the share of it lost per second, roughly.
	/// </summary>
	public float decay = 4.0f;
	
	private float amount = 0f;
	private Vector3 appliedOffset = Vector3.zero;
	
	/// <summary>
	/// Adds to the current shake, e.g. 0.1 for a shot and 1.5 for a dunk.
	/// </summary>
	public void Add(float shake) {
		amount += shake;
	}
	
	void LateUpdate() {
		transform.localPosition -= appliedOffset;
		appliedOffset = Vector3.zero;
		
		if (amount <= 0.001f) {
			amount = 0f;
			return;
		}
		
		float size = amount * magnitude;
		appliedOffset = new Vector3(Random.Range(-size, size), Random.Range(-size, size), Random.Range(-size, size));
		transform.localPosition += appliedOffset;
		
		amount = Mathf.Lerp(amount, 0f, decay * Time.deltaTime);
	}
	
	void OnDisable() {
		transform.localPosition -= appliedOffset;
		appliedOffset = Vector3.zero;
		amount = 0f;
	}
}
