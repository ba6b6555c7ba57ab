using UnityEngine;

/// <summary>
/// Spins its transform about spinAxis in world space at speed degrees per second, whatever way its
/// parent faces. Runs on unscaled time.
/// </summary>
public class AbsoluteSpinner : MonoBehaviour {
	public Vector3 spinAxis = Vector3.up;
	public float speed = 20f;
	
	void Update() {
		transform.rotation = Quaternion.AngleAxis(speed * Utilityx.DeltaTime(), spinAxis) * transform.rotation;
	}
}
