/*
 * Counts down from five seconds and raises timerExpiredEvent once when the countdown reaches zero.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public GameObject body;

	public CCText text;
	public static event System.Action timerExpiredEvent;
	private float timeLeft = 5.0f;

	void Update () {
	
		if (timeLeft > 0.0f)
		{
			timeLeft -= Time.deltaTime;

			// "n0" rounds to whole seconds, so 4.6 shows as "5".
			text.Text = timeLeft.ToString("n0");

			if (timeLeft <= 0.0f)
			{
				if (timerExpiredEvent != null)
					timerExpiredEvent();
			}
		}
	}
}
