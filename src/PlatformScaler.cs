/*
 * When platformName contains "Android", Awake multiplies the local scale by scale per axis, then
 * removes this component.
 */
using UnityEngine;

public class PlatformScaler : MonoBehaviour {
	public string platformName;
	public Vector3 scale = Vector3.one;
	
	void Awake() {
		if (platformName.Contains("Android")) {
			transform.localScale = new Vector3(transform.localScale.x * scale.x, transform.localScale.y * scale.y, transform.localScale.z * scale.z);
		}
		Destroy(this);
	}
}
