/*
 * Runs a one-time horizontal stretch at start: the x scale follows Mathfx.Berp from startWidth
 * times the original back to the original over length seconds, then resets exactly and removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Stretcher : MonoBehaviour {
	Vector3 startScale;
	public float startWidth = 1.25f;
	public float length = 0.6f;
	
	IEnumerator Start () {
		startScale = transform.localScale;
		
		float timer = 0;
		
		while (timer < length) {
			float scale = Mathfx.Berp(startWidth, 1, timer/length);
			transform.localScale = new Vector3(startScale.x * scale, startScale.y, startScale.z);
			timer += Time.deltaTime;
			yield return null;
		}
		
		transform.localScale = startScale;
		Destroy(this);
	}
}
