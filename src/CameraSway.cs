using UnityEngine;

/// <summary>
/// A slow hand-held sway of the camera: every swayLength seconds it picks a new angle within
/// maxAngleOffset degrees (pitch and yaw) and eases to it. The sway is an offset on the local
/// rotation, taken off again by Stop. Begin may be called before this component's own Awake.
/// </summary>
public class CameraSway : MonoBehaviour {
	public float maxAngleOffset = 1.0f;
	public float swayLength = 2.0f;
	
	private bool swaying = false;
	private float timer;
	private Vector3 fromAngles;
	private Vector3 toAngles;
	private Quaternion appliedOffset = Quaternion.identity;
	
	/// <summary>
	/// Starts swaying from the current offset toward a new random one.
	/// </summary>
	public void Begin() {
		swaying = true;
		timer = 0f;
		fromAngles = CurrentAngles();
		toAngles = RandomAngles();
	}
	
	/// <summary>
	/// Stops swaying and takes the offset off the camera.
	/// </summary>
	public void Stop() {
		swaying = false;
		RemoveOffset();
	}
	
	void LateUpdate() {
		if (!swaying) return;
		
		timer += Time.deltaTime;
		if (swayLength > 0f && timer >= swayLength) {
			timer = 0f;
			fromAngles = toAngles;
			toAngles = RandomAngles();
		}
		
		float t = swayLength > 0f ? timer / swayLength : 1f;
		Vector3 angles = Vector3x.Hermite(fromAngles, toAngles, t);
		
		RemoveOffset();
		appliedOffset = Quaternion.Euler(angles);
		transform.localRotation = transform.localRotation * appliedOffset;
	}
	
	void OnDisable() {
		RemoveOffset();
	}
	
	Vector3 RandomAngles() {
		return new Vector3(Random.Range(-maxAngleOffset, maxAngleOffset), Random.Range(-maxAngleOffset, maxAngleOffset), 0f);
	}
	
	Vector3 CurrentAngles() {
		Vector3 e = appliedOffset.eulerAngles;
		return new Vector3(Mathf.DeltaAngle(0f, e.x), Mathf.DeltaAngle(0f, e.y), 0f);
	}
	
	void RemoveOffset() {
		transform.localRotation = transform.localRotation * Quaternion.Inverse(appliedOffset);
		appliedOffset = Quaternion.identity;
	}
}
