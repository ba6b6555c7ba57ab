/*
 * Animates a pooled popup text. It floats up, stays visible, then either flies toward a point near
 * the top-left of the screen or fades in place, and finally asks FlyingTextManager to despawn it.
 * OnSpawned and OnDespawned reset scale, visibility and parenting so the object can be reused.
 * Animate plays the show clip and starts AnimateHelper, which runs the float, fly and fade
 * coroutines in that order.
 */
using UnityEngine;
using System.Collections;

public class FlyingText : MonoBehaviour {
	public CCText text;
	public CCText text2;
	public Transform backgroundTransform;
	public Transform particlesTransform;
	public int teamNum;
	public int points;
	public bool isPowerup;
	
	public Transform[] fadeTransforms;
	public Transform[] fadeToBlackTransforms;
	
	public bool shouldFloatUp = true;
	public float visibleTime = 0.8f;
	public float fadeTime = 0.8f;
	public bool berpOut = true;
	
	private Vector2 flyTarget;
	
	public bool shouldFly;
	public float flyTime;
	
	[HideInInspector]
	public AudioClip showClip;
	public AudioClip flyClip;
	
	private Color backgroundCol;
	
	void Awake() {
		// Screen coordinates with origin bottom-left; on a 1000x600 screen this is (180, 540).
		flyTarget = new Vector2(Screen.width * 0.18f, Screen.height * 0.9f);
		
		// At quality levels 0 and 1 the Dunk variant loses its background. The later truth checks
		// on backgroundTransform then skip it.
		if(gameObject.name.Contains("FlyingText Dunk") && QualitySettings.GetQualityLevel() <= 1) {
			Destroy(backgroundTransform.gameObject);
		}
	}
	
	void OnSpawned() {
		// Flying happens only outside practice and tutorial games; otherwise the text fades in
		// place.
		shouldFly = SingletonScript<GameManager>.i.GameType != GameType.Practice && SingletonScript<GameManager>.i.GameType != GameType.Tutorial;
		
		if(backgroundTransform) {
			// Resets to the 1.5 start value of ScaleUpBackground, which ends near 2.2.
			backgroundTransform.localScale = Vector3.one * 1.5f;
		}
		
		Utilityx.SetVisibility(transform, true);
		Utilityx.EmitRecursively(transform, true);
	}
	
	void OnDespawned() {
		// Returns the object under the manager, undoing the unparenting done in AnimateHelper.
		transform.parent = SingletonScript<FlyingTextManager>.i.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		
		if(particlesTransform) {
			// The particles were detached when the animation started; reattaching them lets them
			// travel with the pooled object.
			particlesTransform.parent = transform;
			particlesTransform.localPosition = Vector3.zero;
			particlesTransform.localRotation = Quaternion.identity;
		}
	}
	
	public void Animate() {
		if(showClip != null) {
			audio.clip = showClip;
			audio.Play();
		}
		StartCoroutine(AnimateHelper());
	}
	
	IEnumerator AnimateHelper() {
		if(particlesTransform != null) {
			// Detached, the particles stay where they were emitted while the text moves away.
			particlesTransform.parent = null;
		}
		if(backgroundTransform) {
			// Not awaited, so the 4 s scale-up runs alongside the float and fly.
			StartCoroutine(ScaleUpBackground(backgroundTransform, 4f));
		}
		if(shouldFloatUp) {
			yield return StartCoroutine(FloatUpHelper(0.4f));
		}
		yield return new WaitForSeconds(visibleTime);
		
		transform.parent = null;
		
		// Scores refresh after the flight lands, or immediately before the fade when there is no
		// flight.
		if(shouldFly) {
			audio.clip = flyClip;
			audio.Play();
			yield return StartCoroutine(FlyHelper());
			if(points > 0) { SingletonScript<ScoreUI>.i.UpdateScores(); }
		} else {
			if(points > 0) { SingletonScript<ScoreUI>.i.UpdateScores(); }
		}
		if(!shouldFly) {
			yield return StartCoroutine(FadeOutHelper(fadeTime));
		}
		
		SingletonScript<FlyingTextManager>.i.Despawn(transform);
	}
	
	IEnumerator FloatUpHelper(float length) {
		float timer = 0f;
		
		bool shouldFadeColor = QualitySettings.GetQualityLevel() >= 2;
		
		Vector3 startPos = transform.localPosition;
		
		Color startColor = Colorx.Hex("FFC500", 0f);
		Color endColor = Colorx.Hex("FFC500", 1f);
		
		while(timer < length) {
			// Runs from 0 toward 1, so the text rises about 2.5 units while its colour fades in.
			float alpha = timer/length;
			Vector3 pos = transform.localPosition;
			pos.y = Mathfx.Berp(startPos.y, startPos.y + 2.5f, alpha);
			transform.localPosition = pos;
			
			if(shouldFadeColor) {
				text.renderer.material.color = Color.Lerp(Colorx.transparentWhite, Color.white, alpha);
				if(text2)
					text2.renderer.material.color = Color.Lerp(startColor, endColor, alpha);
			}
			
			// Dividing by timeScale keeps the duration in real seconds when the game is slowed.
			timer += Time.deltaTime / Time.timeScale;
			
			yield return null;
		}
	}
	
	IEnumerator FlyHelper() {
		float timer = 0f;
		
		Vector3 startPos = transform.position;
		
		Camera mainCamera = GameObject.FindWithTag("MainCamera").camera;
		
		float dist = Vector3.Distance(transform.position,mainCamera.transform.position);
		Vector3 targetPosition = mainCamera.ScreenToWorldPoint(new Vector3(flyTarget.x, flyTarget.y, dist));
		
		float length = flyTime;
		if(length == 0f) {
			// With no preset flyTime, duration grows with distance: 0 units gives 0.05 s, 5 units
			// gives 0.325 s, and 10 or more gives 0.6 s.
			length = Mathf.Lerp(0.05f, 0.6f, Mathf.InverseLerp(0f,10f, (transform.position - targetPosition).magnitude));
		}
		
		
		while(timer < length) {
			
			// Recomputed each frame so the target tracks a moving camera; the depth dist stays as
			// measured at start.
			targetPosition = mainCamera.ScreenToWorldPoint(new Vector3(flyTarget.x, flyTarget.y, dist));
			transform.position = Vector3.Lerp(startPos, targetPosition, timer/length);
			timer += Time.deltaTime / Time.timeScale;
			yield return null;
		}
	}
	
	IEnumerator FadeOutHelper(float length) {
		if(berpOut) {
			// Runs 0.3 s longer than the colour fades.
			BerpOut.BerpOutTransform(text.transform, length + 0.3f, 1.4f);
		}
		
		foreach(Transform t in fadeTransforms) {
			Color baseColor = t.renderer.material.color;
			FadeColor c = FadeColor.FadeTransform(t, length, baseColor, new Color(baseColor.r,baseColor.g,baseColor.b, 0f));
			c.revertColor = true;
			c.disableRenderer = true;
		}
		foreach(Transform t in fadeToBlackTransforms) {
			if(t == null) { continue; }
			FadeColor c = FadeColor.FadeTransform(t, length, t.renderer.material.color, Color.black);
			c.revertColor = true;
			c.disableRenderer = true;
		}
		
		// The extra 0.2 s lets the fades finish before AnimateHelper despawns the object.
		yield return new WaitForSeconds(length + 0.2f);
	}
	
	IEnumerator ScaleUpBackground(Transform t, float length) {
		float timer = 0f;
		
		while(timer < length) {
			t.localScale = Vector3.one * Mathfx.Berp(1.5f, 2.2f, timer/length);
			// Uses scaled deltaTime, unlike the other timers, so it slows with timeScale.
			timer += Time.deltaTime;
			yield return null;
		}
	}
}
