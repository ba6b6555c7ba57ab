using UnityEngine;

/// <summary>
/// Spins its transform about spinAxis (local space) at speed degrees per second while enabled.
/// Runs on unscaled time, so it also turns while the game is paused.
/// </summary>
public class Spinner : MonoBehaviour {
	public Vector3 spinAxis = Vector3.up;
	public float speed = 60f;
	
	void Update() {
		transform.localRotation = transform.localRotation * Quaternion.AngleAxis(speed * Utilityx.DeltaTime(), spinAxis);
	}
}
