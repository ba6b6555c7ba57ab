using UnityEngine;
using System.Collections;

/// <summary>
/// Add this to a game object to create a swipe trail in the UI space.
/// </summary>
public class SwipeUI : SingletonScript<SwipeUI> {

	// This just checks if a swipe was over a certain distance.
	public static event System.Action<Vector2, Vector2, float> swipeHitDistanceEvent;
	public static event System.Action<Vector2, Vector2, float> swipeFinishedEvent;

	Rangef xRange;
	Rangef yRange;

	SwipeRenderer trail;
	void Awake() {
		trail = GetComponent<SwipeRenderer>();

		// Screen pixels map to a space 2 units tall and 2 × aspect wide, e.g. 1920×1080 gives x
		// from about -1.78 to 1.78. Read once, so later resolution changes are ignored.
		float ratio = (float)Screen.width / (float)Screen.height;
		xRange = new Rangef(-ratio, ratio);
		yRange = new Rangef(-1, 1);

		// No trail until a press starts a swipe.
		trail.emit = false;
	}

	IEnumerator InputHelper() {
		// Input is ignored until the court reports the game is on.
		while(!CourtManager.i.GameOn) {
			yield return null;
		}

		while(true) {
			while(!Inputx.InputDown()) {
				yield return null;
			}

			Vector3 startPos = Vector3.zero;
			Vector3 endPos = Vector3.zero;
			
			float timer = 0;

			//We've triggered this input, figure out where we are and create the first effect.
			{
				Vector3 touchPos = Inputx.InputPosition(0);
				touchPos.x = touchPos.x / Screen.width;
				touchPos.y = touchPos.y / Screen.height;
				// Mathf.Lerp clamps, so positions beyond the screen edge map to the edge.
				touchPos.x = Mathf.Lerp(xRange.min, xRange.max, touchPos.x);
				touchPos.y = Mathf.Lerp(yRange.min, yRange.max, touchPos.y);
				touchPos.z = 5;
				startPos = touchPos;
			}
			trail.emit = true;
			
			//We now know where the first swipe was, but we need to keep checking until they're done with their first swipe.
			while(Inputx.InputDown()) {
				Vector3 touchPos = Inputx.InputPosition(0);
				touchPos.x = touchPos.x / Screen.width;
				touchPos.y = touchPos.y / Screen.height;
				touchPos.x = Mathf.Lerp(xRange.min, xRange.max, touchPos.x);
				touchPos.y = Mathf.Lerp(yRange.min, yRange.max, touchPos.y);
				touchPos.z = 5;
				
				timer += Time.deltaTime;

				// Moving this object feeds the SwipeRenderer, which samples its position each
				// LateUpdate.
				transform.position = touchPos;
				endPos = touchPos;

				yield return null;
			}

			trail.emit = false;

			if(swipeFinishedEvent != null) {
				// Positions are in the mapped space; timer is scaled seconds held. If the hold
				// loop never runs, endPos and timer stay zero.
				swipeFinishedEvent(new Vector2(startPos.x,  startPos.y), new Vector2(endPos.x, endPos.y), timer);
			}

			yield return null;
		}
	}

	public void Show() {
		// StopCoroutine by name only stops coroutines started by name, so both calls keep the
		// string form; a restart waits for GameOn again.
		StopCoroutine("InputHelper");
		StartCoroutine("InputHelper");
	}

	public void Hide() {
		StopCoroutine("InputHelper");
		// A swipe held at this point would otherwise leave the trail emitting.
		trail.emit = false;
	}
}
