/*
 * Sets each axis of the local position between minus and plus its range with Mathfx.Hermite. All
 * three axes are driven by one Mathfx.PingPong of level time times speed, so they move in step.
 */
using UnityEngine;

public class SwayPosition : MonoBehaviour {
	public float yRange = 0;
	public float zRange = 0;
	public float xRange = 0.3f;
	public float speed = 1;
	void Start() {	
	}
	
	void Update() {
		transform.localPosition = new Vector3(Mathfx.Hermite(-xRange, xRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)),
			Mathfx.Hermite(-yRange, yRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)),
			Mathfx.Hermite(-zRange, zRange, Mathfx.PingPong(0, 1, Time.timeSinceLevelLoad * speed)));
	}
}
