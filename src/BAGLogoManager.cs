/*
 * Shows a splash logo and then moves to the hangar scene. Start launches two coroutines: one hides
 * the battery, plays the logo sound and slides the battery into place, and the other holds the
 * shared animating flag true for four seconds. Start waits until that flag clears or input
 * arrives, then pauses, fades to black and loads "Hangar".
 */
using UnityEngine;
using System.Collections;

public class BAGLogoManager : MonoBehaviour 
{
	public Transform batteryTransform;
	public AudioClip logoClip;
	bool animating = false;

	void OnEnable()
	{
	}
	
	void OnDisable(  )
	{
	}
	
	void playerAuthenticated()
	{
	}
	
	void playerFailedToAuthenticate( string err )
	{
	}
	IEnumerator Start () {

		StartCoroutine(AnimateLogoIn());

		// AnimateHelper sets animating before its first yield, so the flag is already true when
		// the loop below checks it.
		StartCoroutine(AnimateHelper());
		while(animating && !Inputx.InputDown())
			yield return null;

		if(RewardScreen.i.Visible)
			yield return new WaitForSeconds(0.1f); //Reward Screen is handling input, wait a bit for its devastation
		yield return new WaitForSeconds(0.5f);
		yield return Fader.i.FadeToBlack(1.5f);
		Application.LoadLevel("Hangar");
	}

	IEnumerator AnimateLogoIn()
	{
		batteryTransform.renderer.enabled = false;
		yield return new WaitForSeconds(0.95f);
		AudioManager.PlayClipAtPosition(logoClip, GameObject.FindWithTag("UICamera").transform.position , 1.0f, 1.0f); 
		yield return new WaitForSeconds(.45f);
		batteryTransform.renderer.enabled = true;
		
		float length = 0.25f;
		float timer = 0.0f;
		Vector3 startPosition = batteryTransform.transform.localPosition;
		// The battery begins 0.05 units below its resting spot.
		Vector3 targetPos = startPosition + Vector3.up*-.05f;
		while(timer < length)
		{
			// Berp runs from the lowered point back to the start as timer/length goes from 0 to 1.
			Vector3 newPos = Vector3x.Berp(targetPos, startPosition, timer/length);
			batteryTransform.localPosition = newPos;
			// Dividing by timeScale makes the slide last about 0.25 unscaled seconds.
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
		// Snaps to the exact resting spot, since the loop stops on the last frame before timer
		// reaches length.
		batteryTransform.localPosition = startPosition;
	}
		
	IEnumerator AnimateHelper()
	{
		float timer = 0.0f;
		float length = 4.0f;

		animating = true;

		while(timer < length)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		animating = false;
	}
}
